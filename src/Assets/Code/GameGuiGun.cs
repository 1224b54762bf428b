/*
 * Redraws the current weapon's view each frame. The view sways with walk bobbing, where speed is
 * capped at 0.1, so the sway is at most 20 pixels. It sinks by up to 480 pixels with
 * weaponSwitchTime.
 */
using UnityEngine;

public class GameGuiGun : GuiMesh {
	
	void Update () {
		Player player = Player.instance;
		float spd = Mathf.Min(player.moveSpeed, 0.1f);
		int xBob = (int)(Mathf.Cos(player.bobbing * 0.5f) * spd * 200);
		int yBob = (int)(Mathf.Abs(Mathf.Sin(player.bobbing * 0.5f)) * spd * 200);
		int lowered = player.weaponSwitchTime * 480 / Player.WEAPON_SWITCH_DURATION;
		player.weapon.renderGui(this, xBob, yBob + lowered, 0, 0, 512, 240);
		build();
	}
}
