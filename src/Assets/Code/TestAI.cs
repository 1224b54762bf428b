/*
 * Runs the AI for the non-player mobs, with the behaviour chosen by the type constant: zombies,
 * soldiers and civilians. Each mob adds itself to Level.allMobs in Start and removes itself in
 * OnDestroy. FixedUpdate handles moaning, despawning far from Player.POSITION, the stun after a
 * hit, attack timers, target searches, turning and walking. hurtBy applies damage according to
 * which types fight, turns non-zombies hit by zombies into zombies, and on death credits the
 * player, drops a pickup and spawns gore. Update picks the sprite pose and one of eight facings,
 * only within 24 units of the player.
 */
using UnityEngine;

public class TestAI : MobBase {
	
	[SerializeField] private MobBillboardSprite sprite;
	
	/// <summary>
	/// Filled from the body's horizontal velocity every tick.
	/// </summary>
	private Vector2 expectedMotion = new Vector2(0f, 0f);
	
	[SerializeField] private float targetRot = 0f;
	/// <summary>
	/// Advances by animSpeed on each walking tick; Update divides it by 8 to choose a walk frame.
	/// </summary>
	[SerializeField] private float animStep = 0f;
	
	[SerializeField] private float animSpeed;
	
	[SerializeField] private int walkSteps = 0;
	[SerializeField] private int hurtTime = 0;
	
	/// <summary>
	/// shootInterval counts down while a target is in range; when it goes below 0 an attack starts
	/// by setting shootTime, the number of ticks the attack lasts.
	/// </summary>
	[SerializeField] private int shootInterval = 0;
	[SerializeField] private int shootTime = 0;
	
	[SerializeField] private int retargetInterval = 0;
	
	[SerializeField] private bool angryWithPlayer = false;
	
	private static Level level;
	
	[SerializeField] private static AudioClip splatSound;
	[SerializeField] private static AudioClip punchSound;
	
	/// <summary>
	/// -1 means no moan is scheduled yet.
	/// </summary>
	private int moanTime = -1;
	
	public override void Start () {
		
		base.Start();
		if(level == null) {
			level = GameObject.Find("Level").GetComponent<Level>();
		}
		level.allMobs.Add(this);
		
		sprite = GetComponent<MobBillboardSprite>();
		sprite.init(type);
		
		animSpeed = Random.Range(0.8f, 1.2f);
		// Soldiers have twice the base health.
		if(type == TYPE_SOLDIER) health *= 2;
	}
	
	private void OnDestroy() {
		if(level == null) {
			level = GameObject.Find("Level").GetComponent<Level>();
		}
		level.allMobs.Remove(this);
	}
	
	/// <summary>
	/// Destroying the object also runs OnDestroy, which takes the mob out of allMobs.
	/// </summary>
	public void removeFromGame() {
		Destroy(this);
		Destroy(this.gameObject);
	}
	
	/// <summary>
	/// Measured on the horizontal plane only. More than 32 units from the player removes the mob.
	/// </summary>
	private bool checkDespawn() {
		Vector3 d = transform.localPosition - Player.POSITION;
		d.y = 0;
		if(d.sqrMagnitude > 32*32) {
			Destroy(this);
			Destroy(this.gameObject);
			return true;
		}
		return false;
	}
	
	private void FixedUpdate () {
		// Schedules a moan 250 to 1499 ticks ahead. After it plays, the counter goes to -1 on the
		// next tick and a new delay is chosen.
		if(moanTime < 0) {
			moanTime = Random.Range(250, 1500);
		}
		if(--moanTime == 0) {
			AudioSource.PlayClipAtPoint(Resources.Load("sound/zombie_moan") as AudioClip, transform.localPosition);
		}
		
		expectedMotion = new Vector2(rigidbody.velocity.x, rigidbody.velocity.z);
		
		if(checkDespawn()) return;
		
		// While hurtTime runs after a hit, the mob only settles in place and makes no other
		// decisions.
		if(hurtTime > 0) {
			move(new Vector3(0f, 0f, 0f), 0f);
			hurtTime--;
			return;
		}
		
		// Within 8 units the soldier starts a 20-tick burst, then waits 30 in-range ticks before
		// the next one.
		if(type == TYPE_SOLDIER && target != null && shootTime == 0) {
			Vector3 d = transform.localPosition - target.transform.position;
			if(d.sqrMagnitude < 8*8) {
				shootInterval--;
				if(shootInterval<0) {
					shootTime = 20;
					shootInterval = 30;
				}
			}
		}
		
		// Zombies drop other zombies as targets. Within 3 units they start a 10-tick strike, with
		// 10 in-range ticks between strikes.
		if(type == TYPE_ZOMBIE && target != null) {
			if(target is TestAI && target.type == TYPE_ZOMBIE) {
				target = null;
			} else if(shootTime == 0) {
				Vector3 d = transform.localPosition - target.transform.position;
				if(d.sqrMagnitude < 3*3) {
					shootInterval--;
					if(shootInterval<0) {
						shootTime = 10;
						shootInterval = 10;
					}
				}
			}
		}
		
		// Civilians never search for targets. The others cast one search ray every 2 to 9 ticks
		// until something is found.
		if(target == null && type != TYPE_CIVILIAN) {
			if(--retargetInterval <= 0) {
				findTarget();
				retargetInterval = Random.Range(2, 10);
			}
		}
		
		Vector3 moveDir = new Vector3(0f, 0f, 0f);
		
		// A heading is kept for walkSteps ticks. When it runs out, a living target gives a fresh
		// bearing for 1 to 9 ticks; otherwise a random heading is kept for 40 to 79 ticks.
		if(walkSteps > 0) {
			walkSteps--;
		} else {
			if(target != null && target.health <= 0) {
				target = null;
			}
			if(type != TYPE_CIVILIAN && target != null) {
				Vector3 diff = target.transform.localPosition-transform.localPosition;
				targetRot = Mathf.Atan2(diff.x, diff.z) * 180f / Mathf.PI;
				
				walkSteps = Random.Range(1, 10);
			} else {
				targetRot = Random.Range(0f, 360f);
				
				walkSteps = Random.Range(40, 80);
			}
		}
		
		// The turn is wrapped into -180 up to but not including 180, then capped at 8° per tick,
		// or 30° during an attack. For example, targetRot 350 and xRot 10 give -20, which is
		// capped to -8.
		float rotationDiff = (targetRot - xRot)/360f;
		rotationDiff = (rotationDiff - Mathf.Floor(rotationDiff))*360;
		if(rotationDiff >= 180) rotationDiff -= 360;
		
		float maxRot = 8f;
		
		if(shootTime > 0) maxRot = 30f;
		
		if(rotationDiff < -maxRot) rotationDiff = -maxRot;
		if(rotationDiff > maxRot) rotationDiff = maxRot;
		
		xRot += rotationDiff;

		
		if(shootTime > 0) {
			
			shootTime--;
			
			// A zombie strikes once, halfway through its 10-tick attack, with a bullet that lasts
			// only one tick.
			if(shootTime == 5 && type == TYPE_ZOMBIE) {
				Bullet b = Bullet.create();
				b.init(this, 2, 2f, 0.1f, 0f, 30);
				b.life = 1;
				AudioSource.PlayClipAtPoint(Resources.Load("sound/zombie_scratch") as AudioClip, transform.localPosition);
			}
			// Ticks 8, 5 and 2 satisfy the modulo test, so each soldier burst fires three shots.
			// Zombies are alerted first, at tick 9.
			if(shootTime == 9 && type == TYPE_SOLDIER) {
				if(level == null) {
					level = GameObject.Find("Level").GetComponent<Level>();
				}
				level.maybeAlertZombies(this, 0.8f);
			}
			if(shootTime <= 10 && shootTime % 3 == 2 && type == TYPE_SOLDIER) {
				audioSource.PlayOneShot(Resources.Load("sound/rifle") as AudioClip);
				Bullet b = Bullet.create();
				b.init(this, 2, 0.3f, 0.1f, 0.2f, 30);
			}
		}
		
		// Soldiers stand still while shooting. Zombies keep walking: 1.2 while striking, 0.5 with
		// a target, and 0.2 when wandering.
		if(shootTime == 0 || type == TYPE_ZOMBIE) {
			animStep += animSpeed;

			moveDir = new Vector3(0f, 0f, 0.5f);
			if(type == TYPE_ZOMBIE) {
				if(target != null) {
					if(shootTime > 0) {
						moveDir = new Vector3(0f, 0f, 1.2f);
					} else {
						moveDir = new Vector3(0f, 0f, 0.5f);
					}
				} else {
					moveDir = new Vector3(0f, 0f, 0.2f);
				}
			}
		}
		
		move(moveDir, 0f);
		// After hitting a wall late in a walk, a new random heading is chosen for 20 to 49 ticks,
		// unless a target is within 5 units. The flag is cleared so each tick checks it again.
		if(hitWall && walkSteps < 20) {
			if(target == null || (target.transform.position-transform.position).sqrMagnitude > 5*5) {
				targetRot = Random.Range(0f, 360f);
				walkSteps = Random.Range(20, 50);
			}
		}
		hitWall = false;
	}
	
	/// <summary>
	/// Casts one ray in a random direction inside a cone ahead of the mob, ±5 across and ±3 up over
	/// 10 forward, from 0.2 above the mob. Only a capsule hit on a MobBase counts. Zombies accept
	/// any non-zombie. Soldiers accept zombies, and accept the player once angryWithPlayer is set.
	/// </summary>
	private void findTarget() {
		float maxRange = 10f;
		float variationH = maxRange*0.5f;
		float variationV = maxRange*0.3f;
		Vector3 rayDir = Quaternion.Euler(new Vector3(0f, xRot, 0f)) * new Vector3(Random.Range(-variationH, variationH), Random.Range(-variationV, variationV), maxRange);
		RaycastHit hit;
		Physics.Raycast(transform.position + new Vector3(0f, 0.2f, 0f), rayDir, out hit);
		if(hit.collider is CapsuleCollider) {
			MobBase m = hit.collider.gameObject.GetComponent<MobBase>();
			if(m != null) {
				bool accept = false;
				if(type == TYPE_ZOMBIE) {
					accept = m.type != TYPE_ZOMBIE;
				} else if(type == TYPE_SOLDIER) {
					accept = m.type == TYPE_ZOMBIE;
					if(angryWithPlayer && m.type == TYPE_PLAYER) accept = true;
				}
				if(accept) {
					target = m;
				}
			}
		}
	}
	
	/// <summary>
	/// Own bullets and hits on an already dead mob are ignored. Any hit cancels an attack in
	/// progress.
	/// </summary>
	public override void hurtBy(Bullet bullet) {
		if(bullet.owner == this) return;
		if(health <= 0) return;
		
		shootTime = 0;
		
		if(bullet.owner is Player) {
			
			if(level == null) {
				level = GameObject.Find("Level").GetComponent<Level>();
			}
			if(type == TYPE_SOLDIER) level.maybeAlertSoldiers(bullet.owner, 0.8f);
			if(type == TYPE_CIVILIAN) level.maybeAlertSoldiers(bullet.owner, 0.4f);
		}
		
		// Zombies take no damage from zombies, and soldiers take half damage from soldiers without
		// changing target. Any other hit does full damage and makes the shooter the target.
		if(type == TYPE_ZOMBIE && bullet.owner.type == TYPE_ZOMBIE) {
		    
		} else if(type == TYPE_SOLDIER && bullet.owner.type == TYPE_SOLDIER) {
			
			health -= bullet.damage/2;
			
		} else {
		    health -= bullet.damage;
			target = bullet.owner;
		}
		
		// A non-zombie hit by a zombie becomes a zombie, and a soldier also drops pickup 1, 2 or
		// 3. If the same hit kills it, the death below is handled as a zombie death.
		if(type != TYPE_ZOMBIE && bullet.owner.type == TYPE_ZOMBIE) {
			if(type == TYPE_SOLDIER) {
				Pickup.create().init(this, Random.Range(1, 4));
			}
			
			type = TYPE_ZOMBIE;
			GetComponent<MobBillboardSprite>().makeZombie();
		}
		
		// On death the player is credited by type, a pickup is dropped (1 to 3 for a soldier, 0
		// for a civilian, 4 for a zombie), and the sprite's skin colour is applied to the large
		// gore pieces.
		if(health <= 0) {
			if(bullet.owner is Player) {
				Player player = (Player)bullet.owner;
				if(type == TYPE_SOLDIER) {
					player.solKills++;
				}
				if(type == TYPE_CIVILIAN) {
					player.civKills++;
				}
				if(type == TYPE_ZOMBIE) {
					player.zomKills++;
				}
			}
			
			if(type == TYPE_SOLDIER) {
				Pickup.create().init(this, Random.Range(1, 4));
			}
			if(type == TYPE_CIVILIAN) {
				Pickup.create().init(this, 0);
			}
			if(type == TYPE_ZOMBIE) {
				Pickup.create().init(this, 4);
			}
			
			if(splatSound == null) {
			    splatSound = Resources.Load("sound/splat") as AudioClip;
			}
			AudioSource.PlayClipAtPoint(splatSound, transform.localPosition);
			AudioSource.PlayClipAtPoint(splatSound, transform.localPosition);
			AudioSource.PlayClipAtPoint(splatSound, transform.localPosition);
			for(int i = 0; i < 8; i++) {
				Gore g = Gore.create();
				g.init(this, false, i/2);
				
				g.GetComponent<BillboardSprite>().setColor(GetComponent<MobBillboardSprite>().skinColor);
			}
			
			for(int i = 0; i < 20; i++) {
				Gore.create().init(this, true, i/8);
			}
			Destroy(this);
			Destroy(this.gameObject);
		} else {
			if(punchSound == null) {
				punchSound = Resources.Load("sound/punch") as AudioClip;
			}
			AudioSource.PlayClipAtPoint(punchSound, transform.localPosition);
			
			// A hit that does not kill stuns the mob for 10 ticks and pushes it by 10% of the
			// bullet's motion.
			hurtTime = 10;
			motion += bullet.motion*0.1f;
			for(int i = 0; i < 1; i++) {
				Gore.create().init(this, true, 0);
			}
		}
	}
	
	/// <summary>
	/// Hearing an alert always makes a soldier hostile to the player if the source is the player.
	/// It switches targets only if the source is within 6 + 8 × odds units (12.4 for odds 0.8) and
	/// a roll below odds passes. Half the time an existing target replaces that radius, so the
	/// source must be closer than the current target.
	/// </summary>
	public void maybeAlert(MobBase source, float odds) {
		if(type == TYPE_SOLDIER && source is Player) {
			angryWithPlayer = true;
		}
		float r = 6f + odds*8;
		float g = r*r;
		if(target != null && Random.Range(0, 2) == 0) {
			Vector3 d = transform.position - target.transform.position;
			g = d.sqrMagnitude;
		}
		if((transform.position - source.transform.position).sqrMagnitude < g && Random.Range(0f, 1f) < odds) {
			target = source;
		}
	}
	
	private void Update () {
		if((transform.localPosition-Player.POSITION).sqrMagnitude > 24*24) {
			return;
		}
		Vector3 c2p = Player.POSITION - transform.localPosition;
		float angle = Mathf.Atan2(c2p.z, c2p.x);
		
		// Combines the bearing to the player with the mob's own heading, in eighths of a turn,
		// minus 2. The result is masked to 0 to 7, which wraps negative values too. The player due
		// +x with xRot 0 gives -2, which becomes 6.
		int rot = (int)(Mathf.Round(angle*8f/(2*Mathf.PI) + xRot*8f/360f) -2f) & 7;
		
		// The walk cycle runs through frames 0, 1, 0, 2 as floor(animStep / 8) goes from 0 to 3.
		// Attack and hurt frames then override it, and civilians and zombies are shifted to their
		// own pose ranges by 6 and 10.
		int pose = (int)Mathf.Floor(animStep/8);
		pose &= 3;
		if(pose % 2 == 0) {
			pose = 0;
		} else {
			pose = pose/2+1;
		}
		
		if(type == TYPE_SOLDIER) {
			if(shootTime > 0) pose = 3;
			if(hurtTime > 0) pose = 5;
		}
		
		if(type == TYPE_CIVILIAN) {
			if(hurtTime > 0) pose = 3;
			pose += 6;
		} else if(type == TYPE_ZOMBIE) {
			if(shootTime > 0) pose = 4;
			if(shootTime > 5) pose = 3;
			if(hurtTime > 0) pose = 5;
			
			pose += 10;
		}
		sprite.setPoseRotFrame(pose, rot);
	}
}
