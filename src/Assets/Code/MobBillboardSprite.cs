/*
 * Sizes a mob's sprite to 2 units and tints it. Zombies get a random green, and others get a skin
 * tone, where a tone of 0.5 gives (0.5, 0.4, 0.3). rot picks the atlas column and pose picks the
 * row.
 */
using UnityEngine;

public class MobBillboardSprite : BillboardSprite {
	
	public Color skinColor;
	
	public void init(int type) {
		size = 2f;
		if(type == MobBase.TYPE_ZOMBIE) {
			makeZombie();
		} else {
			float tone = Random.Range(0.4f, 1f);
			skinColor = new Color(tone, tone * 0.8f, tone * 0.6f);
			setColor(skinColor);
		}
	}
	
	public void makeZombie() {
		skinColor = new Color(Random.Range(0.3f, 0.5f), Random.Range(0.6f, 0.8f), 0.3f);
		setColor(skinColor);
	}
	
	public void setPoseRotFrame(int pose, int rot) {
		setFrame(rot, pose);
	}
}
