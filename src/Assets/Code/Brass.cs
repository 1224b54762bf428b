using UnityEngine;

public class Brass : MonoBehaviour {
	
	public static Brass create() {
		return BillboardSprite.createFalling<Brass>(0.1f);
	}
	
	// A casing thrown out to the right of the owner's facing, pow in distance a fixed step.
	public void init(MobBase owner, int side, float pow) {
		Quaternion facing = Quaternion.Euler(0f, owner.xRot, 0f);
		transform.position = owner.transform.position + facing * new Vector3(side * 0.1f, 0.2f, 0.3f);
		rigidbody.velocity = facing * new Vector3(1f, 1.5f, Random.Range(-0.3f, 0.3f)) * pow * 50f;
		GetComponent<BillboardSprite>().setFrame(0, 2);
	}
}
