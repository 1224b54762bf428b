/*
 * Abstract base for weapons that holds clip and reserve counts and a tick-counted animation shared
 * with subclasses. Subclasses start animations with startAnimation and key effects off the
 * animation id and animationTime. tick advances that state and derives `at`, the 0..1 progress
 * used for rendering.
 */
using UnityEngine;

public abstract class Weapon : ScriptableObject {
	public int clip;
	public int ammo;

    public int maxClip;
    public int maxAmmo;

    public bool carried;
    public int animation;
    public int animationTime;
    public int animationDuration;
    public float at;

	public MobBase owner;

	public abstract void renderGui(GameGuiGun ggg, int xBob, int yBob, int x0, int y0, int x1, int y1);

	public abstract void attemptFire(bool wasClicked);

	public abstract void reload();

	public virtual bool canSwitch() {
		return animation == 0;
	}

	public virtual void tick() {
		if (animation > 0) {
			// When the count reaches the duration, all three fields return to 0. For a duration of
			// 15, the animation ends on the 15th tick and `at` drops to 0.
			if (++animationTime == animationDuration) {
				animation = animationTime = animationDuration = 0;
			}
		}

		if (animationDuration > 0) {
			at = (float) animationTime / animationDuration;
		} else {
			at = 0;
		}
	}

	public void addAmmo(int amount) {
		// The first pickup marks the weapon as carried and, when the owner is a Player, makes it
		// that player's target weapon.
		if (!carried) {
			carried = true;
            if (owner is Player) {
                ((Player)owner).targetWeapon = this;
            }
		}
		ammo += amount;
		if (ammo > maxAmmo) {
			ammo = maxAmmo;
		}
	}

	public void startAnimation(int animation, int duration) {
		this.animation = animation;
		this.animationDuration = duration;
		this.animationTime = 0;
	}

    public virtual void renderGui(GameGui gg, int x, int y) {
        gg.drawString(clip + "/" + ammo, x, y + 16);
    }
}
