/*
 * A falling sprite launched upward at 3, showing atlas column type in row 3. On a fixed step where
 * the player has health left and is within 1.5 units, it hands type to player.pickup and destroys
 * itself.
 */
using UnityEngine;

public class Pickup : MonoBehaviour {
	
	public int type;
	
	public static Pickup create() {
		return BillboardSprite.createFalling<Pickup>(0.5f);
	}
	
	public void init(MobBase mob, int type) {
		this.type = type;
		transform.position = mob.transform.position;
		rigidbody.velocity = new Vector3(0f, 3f, 0f);
		GetComponent<BillboardSprite>().setFrame(type, 3);
	}
	
	void FixedUpdate () {
		Player player = Player.instance;
		if(player.health > 0 && (player.transform.position - transform.position).sqrMagnitude < 1.5f * 1.5f) {
			player.pickup(type);
			Destroy(gameObject);
		}
	}
}
