/*
 * A magazine weapon: shots draw from clip, and a reload refills clip from ammo. A shot plays the
 * sound, calls maybeAlertZombies with odds 1, spawns a bullet and a casing, and starts animation 1
 * for fireDuration, which also spaces automatic fire. A reload starts animation 2 for 30, and tick
 * moves the rounds at its halfway point.
 */
using UnityEngine;

public class Pistol : Weapon {
	/// <summary>
	/// Shared by every Pistol and Rifle, and looked up by name on the first shot.
	/// </summary>
	private static Level level = null;

	public string sound = "sound/pistol";
	public bool automatic = false;
	public int fireDuration = 10;
	public float accuracy = 0.03f;
	public int atlasV = 0;

	public Pistol() {
		this.clip = this.maxClip = 12;
		this.ammo = this.maxAmmo = 120;

		// Replaces the starting reserve with 36 of a possible 120.
		this.ammo = 36;
	}

	public override void tick() {
		base.tick();
		if (animation == 2 && animationTime == 5) {
			owner.audioSource.PlayOneShot(Resources.Load("sound/clip_out") as AudioClip);
		}
		if (animation == 2 && animationTime == animationDuration / 2) {
			owner.audioSource.PlayOneShot(Resources.Load("sound/clip_in") as AudioClip);
			// Loads only what the reserve holds. Clip 4 with ammo 36 loads 8, giving 12 and 28.
			// Clip 4 with ammo 5 loads 5, giving 9 and 0.
			int canLoad = Mathf.Min(maxClip - clip, ammo);
			clip += canLoad;
			ammo -= canLoad;
		}
	}

	public override void renderGui(GameGuiGun ggg, int xBob, int yBob, int x0, int y0, int x1, int y1) {
		int yo = yBob + y1 - 192;
		if (animation == 2) {
			yo += (int) (Mathf.Sin(at * Mathf.PI) * 120);
		}
		ggg.addBox(xBob + 128, yo, 256, 256, animation == 1 && at < 0.5f ? 256 : 0, atlasV);
	}

	public override void attemptFire(bool wasClicked) {
		if (clip == 0) {
			if (wasClicked) {
				owner.audioSource.PlayOneShot(Resources.Load("sound/noammo") as AudioClip);
			}
		}
		if (clip > 0 && animation == 0 && (wasClicked || automatic)) {
			owner.audioSource.PlayOneShot(Resources.Load(sound) as AudioClip);
			clip--;
			if (level == null) {
				level = GameObject.Find("Level").GetComponent<Level>();
			}
			level.maybeAlertZombies(owner, 1.0f);
			Bullet.create().init(owner, side: 1, pow: 0.5f, acc: accuracy, acc2: accuracy, lifeTime: 30);
			Brass.create().init(owner, side: 1, pow: 0.05f);
			startAnimation(1, fireDuration);
		}
	}

	public override void reload() {
		if (ammo > 0 && clip < maxClip && animation == 0) {
			startAnimation(2, 30);
		}
	}
}
