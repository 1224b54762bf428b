/*
 * Keeps the list of mobs, places new ones and passes alerts to the mobs of one type. A spawn casts
 * a ray down from y 20 at the given x and z. It only goes ahead if the ray first hits the object
 * named "Floor", and it sets the mob one unit above the hit point.
 */
using UnityEngine;
using System.Collections.Generic;

public class Level : MonoBehaviour {
	
	public static int MAX_MOBS = 16;
	
	public List<TestAI> allMobs = new List<TestAI>();
	
	public void removeAllMobs() {
		foreach(TestAI mob in allMobs) {
			mob.removeFromGame();
		}
	}
	
	public void attemptSpawnAt(int x, int z, int type) {
		RaycastHit hit;
		if(!Physics.Raycast(new Vector3(x, 20f, z), Vector3.down, out hit) || hit.collider.gameObject.name != "Floor") return;
		
		GameObject mob = new GameObject("Mob");
		mob.transform.position = hit.point + new Vector3(0f, 1f, 0f);
		mob.AddComponent<CapsuleCollider>();
		mob.AddComponent<Rigidbody>();
		mob.AddComponent<AudioSource>();
		mob.AddComponent<MobBillboardSprite>();
		mob.AddComponent<TestAI>().type = type;
	}
	
	public void maybeAlertZombies(MobBase source, float odds) {
		maybeAlert(source, odds, MobBase.TYPE_ZOMBIE);
	}
	
	public void maybeAlertSoldiers(MobBase source, float odds) {
		maybeAlert(source, odds, MobBase.TYPE_SOLDIER);
	}
	
	private void maybeAlert(MobBase source, float odds, int type) {
		foreach(TestAI mob in allMobs) {
			if(mob.type == type) mob.maybeAlert(source, odds);
		}
	}
}
