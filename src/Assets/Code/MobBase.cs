/*
 * Holds the state shared by mobs and the player: type, health, facing yaw xRot, velocity and
 * contact flags. move sets the body's velocity and clears onGround. OnCollisionStay then sets
 * onGround for a contact whose normal points mostly up, and sets hitWall for any other contact.
 */
using UnityEngine;

public abstract class MobBase : MonoBehaviour {
	
	public const int TYPE_CIVILIAN = 0;
	public const int TYPE_ZOMBIE = 1;
	public const int TYPE_SOLDIER = 2;
	public const int TYPE_PLAYER = 3;
	
	public int type;
	public int health = 10;
	public float xRot;
	public Vector3 motion;
	public bool onGround;
	public bool hitWall;
	public MobBase target;
	public AudioSource audioSource;
	public CapsuleCollider collider;
	
	public virtual void Start () {
		collider = GetComponent<CapsuleCollider>();
		audioSource = GetComponent<AudioSource>();
	}
	
	// motion is the mob's velocity: it steers towards the walk, so knock-back fades, and gravity comes from the body.
	public void move(Vector3 dir, float jump) {
		Vector3 walk = Quaternion.Euler(0f, xRot, 0f) * dir * 5f;
		// Each call closes 30% of the gap to the walk speed. For example, a knock-back of 10
		// against a walk of 0 becomes 7, then 4.9.
		motion.x += (walk.x - motion.x) * 0.3f;
		motion.z += (walk.z - motion.z) * 0.3f;
		motion.y = rigidbody.velocity.y + jump * 50f;
		rigidbody.velocity = motion;
		onGround = false;
	}
	
	private void OnCollisionStay(Collision collision) {
		foreach(ContactPoint contact in collision.contacts) {
			if(contact.normal.y > 0.7f) onGround = true;
			else hitWall = true;
		}
	}
	
	public abstract void hurtBy(Bullet bullet);
}
