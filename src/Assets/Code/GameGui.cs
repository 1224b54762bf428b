using UnityEngine;

public class GameGui : GuiMesh {
	
	public GameGui() {
		atlasSize = 128f;
	}
	
	void Update () {
		Player player = Player.instance;
		player.weapon.renderGui(this, 104, 200);
		drawString("HEALTH " + player.health, 104, 8);
		drawString("SCORE " + player.score, 104, 20);
		if(player.showFps) drawString("FPS " + Mathf.RoundToInt(1f / Time.deltaTime), 104, 32);
		if(player.health <= 0) {
			drawString("ZOMBIES KILLED " + player.zomKills, 160, 100);
			drawString("SOLDIERS KILLED " + player.solKills, 160, 112);
			drawString("CIVILIANS KILLED " + player.civKills, 160, 124);
		}
		build();
		
		// The tint colours the four corners of the view's quad that ViewportScaler builds on this object.
		Color tint = new Color(player.tint_r, player.tint_g, player.tint_b);
		GetComponent<MeshFilter>().sharedMesh.colors = new Color[] {tint, tint, tint, tint};
	}
	
	// Glyphs of 8 by 8 pixels, 16 to a row of the font atlas, by character code.
	public void drawString(string text, int x, int y) {
		for(int i = 0; i < text.Length; i++) {
			addBox(x + i * 8, y, 8, 8, text[i] % 16 * 8, text[i] / 16 * 8);
		}
	}
}
