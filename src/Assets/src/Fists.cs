/*
 * A melee weapon with no ammo. A fresh click while idle plays a swing and fires a short bullet.
 * The right fist then rises by up to 60 pixels over a punch animation of length 12.
 */
using UnityEngine;

public class Fists : Weapon {

	public override void renderGui(GameGuiGun ggg, int xBob, int yBob, int x0, int y0, int x1, int y1) {
		int punch = animation == 1 ? (int) (Mathf.Sin(at * Mathf.PI) * 60) : 0;
		ggg.addBox(xBob + 96, yBob + y1 - 128, 128, 128, 0, 768);
		ggg.addBox(xBob + 288, yBob + y1 - 128 - punch, 128, 128, 128, 768);
	}

	public override void renderGui(GameGui gg, int x, int y) {
	}

	public override void attemptFire(bool wasClicked) {
		if (wasClicked && animation == 0) {
			owner.audioSource.PlayOneShot(Resources.Load("sound/swing") as AudioClip);
			Bullet b = Bullet.create();
			b.init(owner, 1, 2f, 0.1f, 0f, 30);
			// life 1 overrides 30, so the bullet casts a single ray 2 units long and is then
			// destroyed, which gives a reach of 2.
			b.life = 1;
			startAnimation(1, 12);
		}
	}

	public override void reload() {
	}
}
