/*
 * An automatic Pistol with a 30-round clip, no starting reserve, fireDuration 5 and double spread.
 */
using UnityEngine;

public class Rifle : Pistol {

	public Rifle() {
		this.clip = this.maxClip = 30;
		this.ammo = this.maxAmmo = 300;

		this.ammo = 0;
		sound = "sound/rifle";
		automatic = true;
		fireDuration = 5;
		accuracy = 0.06f;
		atlasV = 256;
	}
}
