using UnityEngine;

public class Gore : MonoBehaviour {
	
	public static Gore create() {
		return BillboardSprite.createFalling<Gore>(0.3f);
	}
	
	// A chunk, or a drop of blood; frame picks which sprite of its row it shows.
	public void init(MobBase mob, bool blood, int frame) {
		transform.position = mob.transform.position + new Vector3(Random.Range(-0.3f, 0.3f), Random.Range(-0.5f, 0.5f), Random.Range(-0.3f, 0.3f));
		float speed = blood ? 2f : 4f;
		rigidbody.velocity = mob.rigidbody.velocity + new Vector3(Random.Range(-speed, speed), Random.Range(0f, speed * 1.5f), Random.Range(-speed, speed));
		BillboardSprite sprite = GetComponent<BillboardSprite>();
		sprite.setFrame(frame, blood ? 1 : 0);
		if(blood) sprite.setColor(new Color(0.6f, 0f, 0f));
	}
}
