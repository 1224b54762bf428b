/*
 * Flies in straight steps. On each fixed step it casts a ray over the length of motion, hurts any
 * MobBase it hits and stops, or else moves on until life runs out.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
	
	public MobBase owner;
	public Vector3 motion;
	public int life;
	public int damage = 5;
	
	public static Bullet create() {
		return new GameObject("Bullet").AddComponent<Bullet>();
	}
	
	public void init(MobBase owner, int side, float pow, float acc, float acc2, int lifeTime) {
		this.owner = owner;
		life = lifeTime;
		Quaternion facing = Quaternion.Euler(0f, owner.xRot, 0f);
		transform.position = owner.transform.position + facing * new Vector3(side * 0.1f, 0f, 0f);
		// pow is the distance per fixed step, so life 30 at pow 0.5 reaches 15 units. acc sets the
		// random sideways spread and acc2 the vertical spread.
		motion = facing * new Vector3(Random.Range(-acc, acc), Random.Range(-acc2, acc2), 1f).normalized * pow;
	}
	
	void FixedUpdate () {
		RaycastHit hit;
		if(Physics.Raycast(transform.position, motion, out hit, motion.magnitude)) {
			MobBase mob = hit.collider.GetComponent<MobBase>();
			if(mob != null) mob.hurtBy(this);
			life = 0;
		}
		transform.position += motion;
		if(--life <= 0) Destroy(gameObject);
	}
}
