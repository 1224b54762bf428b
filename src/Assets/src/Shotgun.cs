/*
 * A two-shell shotgun that runs on the base class's tick-counted animation state, where animation
 * 1 is the recoil after firing and animation 2 is the reload. attemptFire spends a shell, alerts
 * zombies through a Level it looks up once and then caches, and spawns seven bullets. reload
 * empties the clip and starts a 40-tick animation; tick plays sounds, ejects brass and refills the
 * clip at fixed ticks within it. renderGui picks sprite boxes from the animation id and its
 * progress `at`.
 */
using UnityEngine;

public class Shotgun : Weapon {
	private static Level level = null;

	public Shotgun() {
		this.clip = this.maxClip = 2;
		this.ammo = this.maxAmmo = 50;

		// The reserve starts empty, while maxAmmo still caps later pickups at 50.
		this.ammo = 0;
	}

	public override void tick() {
		base.tick();
		// With the 40-tick reload, the open sound plays at tick 10, brass drops at 12, shells load
		// at 20 and the close sound plays at 30.
		if (animation == 2 && animationTime == 10) {
			owner.audioSource.PlayOneShot(Resources.Load("sound/shotgun_open") as AudioClip);
		}
		if (animation == 2 && animationTime == animationDuration - 10) {
			owner.audioSource.PlayOneShot(Resources.Load("sound/shotgun_close") as AudioClip);
		}
		if (animation == 2 && animationTime == animationDuration * 3 / 10) {
			Brass.create().init(owner, side: 0, pow: 0.1f);
			Brass.create().init(owner, side: 0, pow: 0.1f);
		}
		if (animation == 2 && animationTime == animationDuration / 2) {
			// Example: clip 0 with ammo 1 gives canLoad 2, which is capped to 1.
			int canLoad = maxClip - clip;
			if (canLoad > ammo) {
				canLoad = ammo;
			}
			clip += canLoad;
			ammo -= canLoad;
		}
	}

	public override void renderGui(GameGuiGun ggg, int xBob, int yBob, int x0, int y0, int x1, int y1) {
		int xo = xBob;
		int yo = yBob;
		if (animation == 2) {
			// dd lies in 0..1 only while at is between 0.25 and about 0.58; outside that range the
			// plain reload sprite is drawn.
			float dd = at * 3 - 0.75f;
			if (dd < 0 || dd > 1) {
				ggg.addBox(xo + 28, yo + y1 - 256 + 64, 512, 256, 512, 512);
			} else {
				xo = -20 + xBob;
				yo = 40 + yBob;
				float dd2 = 1 - dd;
				ggg.addBox(xo + 28 + 23, yo + y1 - 256 + 64 + 18, 512, 256, 512, 256);
				ggg.addBox(
					xo + 28 + 27 + 180 + (int) (210 * dd2 * dd2),
					   yo + y1 - 256 + 64 + 18 - 120 + (int) (40 * dd * dd) + (int) (100 * dd2 * dd2 * dd2 * dd2),
					256, 256, 512, 0);
			}
		} else if (animation == 1 && at > 0.2f) {
			ggg.addBox(xo + 28 + 20, yo + y1 - 256 + 64 + 20, 512, 256, 0, 512);
		} else {
			ggg.addBox(xo + 28, yo + y1 - 256 + 64, 512, 256, 0, 512);
		}
	}


	public override void attemptFire(bool wasClicked) {
		if (clip == 0) {
			if (wasClicked) {
				owner.audioSource.PlayOneShot(Resources.Load("sound/noammo") as AudioClip);
			}
		}
		if (clip > 0) {
			// A shot fires when the weapon is idle, or on a fresh click during recoil; holding the
			// button does not refire during recoil.
			if (animation == 0 || (wasClicked && animation == 1)) {
				owner.audioSource.PlayOneShot(Resources.Load("sound/shotgun") as AudioClip);
				clip--;
				if (level == null) {
					level = GameObject.Find("Level").GetComponent<Level>();
				}
				level.maybeAlertZombies(owner, 1.0f);
				for (int i = 0; i < 7; i++) {
					Bullet b = Bullet.create();
					b.init(Player.instance, side: 1, pow: 0.5f, acc: 0.3f, acc2: 0.2f, lifeTime: 30);
				}
				startAnimation(1, 15);
			}
		}
	}

	public override void reload() {
		if (ammo > 0) {
			if (animation == 0 || animation == 1) {
				startAnimation(2, 40);
				// Setting clip to 0 means the halfway tick loads up to maxClip shells from ammo.
				clip = 0;
			}
		}
	}
}
