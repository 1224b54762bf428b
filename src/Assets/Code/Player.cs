/*
 * Drives the first-person player: movement, mouse look, weapons, damage, death and restart, and
 * spawning mobs around the player. Start finds the child objects and calls restart, which resets
 * the score, the level's mobs, the position, the health and a fresh set of weapons. FixedUpdate
 * does nothing until the first click in Update sets gameStarted and locks the cursor. After that
 * it fades the screen tints, handles weapon switching and firing, moves the body, animates the
 * camera bob and the lagging torch, and tries three mob spawns each tick. Update handles keys and
 * mouse look, then publishes the static rotation, position and forward values.
 */
using UnityEngine;

public class Player : MobBase {
	
	/// <summary>
	/// Copied from this object at the end of every Update so other scripts can read them without a
	/// reference; TestAI reads POSITION for despawning and for sprite facing.
	/// </summary>
	public static float X_ROTATION = 0f;
	public static Vector3 POSITION = new Vector3();
	public static Vector3 FORWARD = new Vector3();
	
	public static Player instance;
	
	[SerializeField] private Camera viewCamera;
	[SerializeField] private GameObject cameraHolder;
	[SerializeField] private GameObject torch;
	[SerializeField] private Vector3 cameraBasePos;
	
	public Fists fists;
	public Pistol pistol;
	public Shotgun shotgun;
	public Rifle rifle;
	
	/// <summary>
	/// Counted in FixedUpdate ticks. The weapon swaps when weaponSwitchTime reaches half of this
	/// (10), then counts back down to 0 before the new weapon can fire or reload.
	/// </summary>
	public static int WEAPON_SWITCH_DURATION = 20;
	
	public float moveSpeed = 0f;
	public float bobbing;
	public float hurtEffect;
	
	public Weapon weapon;
	public Weapon targetWeapon;
	
	public int weaponSwitchTime;
	
	public float xTorchRot;
	public float xTorchRotA;
	public float yTorchRot;
	public float yTorchRotA;
	
	public int score = 0;
	public int zomKills = 0;
	public int solKills = 0;
	public int civKills = 0;
	
	public int deathTime = 0;
	
	public bool showFps = false;
	
	public bool gameStarted = false;
	
	public float tint_r = 0f;
	public float tint_g = 0f;
	public float tint_b = 0f;
	
	/// <summary>
	/// The mouse button state from the previous tick, so attemptFire can be told whether this press
	/// is new.
	/// </summary>
	private bool wasShooting = false;
	
	/// <summary>
	/// Phase of the low-health red pulse, kept within 0 to 2π.
	/// </summary>
	private float hurtFlash = 0f;
	
	public override void Start () {
		base.Start();
		restart();
		
		cameraHolder = transform.Find("CameraHolder").gameObject;
		torch = transform.Find("Torch").gameObject;
		
		viewCamera = GetComponentInChildren<Camera>();
		cameraBasePos = viewCamera.transform.localPosition;
		instance = this;
		type = TYPE_PLAYER;
		
		gameObject.layer = LayerMask.NameToLayer("Player");
	}

	/// <summary>
	/// Clears all mobs and rebuilds the weapons as new instances, so ammo and carried flags go back
	/// to the start: fists and pistol carried, pistol in hand.
	/// </summary>
	private void restart() {

	    tint_r = tint_g = tint_b = 0f;
		zomKills = civKills = solKills = 0;
		score = 0;
		if(level == null) {
			level = GameObject.Find("Level").GetComponent<Level>();
		}
		level.removeAllMobs();
		transform.position = new Vector3(34, 2f, 25);
		xRot = 0;
		health = 100;
		
		fists = ScriptableObject.CreateInstance<Fists>();
		pistol = ScriptableObject.CreateInstance<Pistol>();
		shotgun = ScriptableObject.CreateInstance<Shotgun>();
		rifle = ScriptableObject.CreateInstance<Rifle>();
		
		fists.owner = this;
		pistol.owner = this;
		shotgun.owner = this;
		rifle.owner = this;
		
		fists.carried = true;
		pistol.carried = true;
		shotgun.carried = false;
		rifle.carried = false;

		// Death shrinks the collider to zero height, so the standing shape is put back here.
		collider.height = 1.8f;
		collider.center = new Vector3(0, 0, 0);

		targetWeapon = weapon = pistol;
	}
	
	/// <summary>
	/// Type 0 heals 20 up to a cap of 100. Types 1 to 3 add 20, 10 or 60 ammo to the pistol,
	/// shotgun or rifle. Type 4 adds one point of score. Each type also adds a colour tint and
	/// plays a sound; any other value does nothing.
	/// </summary>
	public void pickup(int type) {
		if(type == 0) {
		    tint_g += 0.1f;
			health += 20;
			if(health > 100) health = 100;
			audioSource.PlayOneShot(Resources.Load("sound/healthpickup") as AudioClip);
		}
		if(type >=1 && type <= 3) {
		    tint_r += 0.1f;
		    tint_g += 0.1f;
		    tint_b += 0.1f;
			audioSource.PlayOneShot(Resources.Load("sound/rifle_close") as AudioClip);
		}
		if(type == 4) {
		    tint_r += 0.1f;
		    tint_g += 0.1f;
			audioSource.PlayOneShot(Resources.Load("sound/getpoint") as AudioClip);
		}
		if(type == 1) pistol.addAmmo(20);
		if(type == 2) shotgun.addAmmo(10);
		if(type == 3) rifle.addAmmo(60);
		if(type == 4) score++;
	}
	
	void FixedUpdate () {
		if(!gameStarted) return;
		
		// owTime keeps the pain sound from playing again for 20 ticks; deathTime blocks a restart
		// click until it reaches 0.
		if(owTime > 0) owTime--;
		if(deathTime > 0) deathTime--;
		
		// Each tint falls by 15% per tick, so a 0.2 flash drops to about 0.04 after ten ticks.
		tint_r *= 0.85f;
		tint_g *= 0.85f;
		tint_b *= 0.85f;
		
		
		// The pulse grows as health falls. At health 25, a is 0.5 and ia is 0.5, so the phase
		// moves 0.25 per tick and the red tint gains up to 0.0125 per tick. At health 50 or above
		// nothing is added.
		if(health <= 50) {
		    float a = health/50f;
		    float ia = 1f-a;
		    hurtFlash += ia*ia;
		    if(hurtFlash > 2f*Mathf.PI) hurtFlash -= 2f*Mathf.PI;
		    tint_r += (Mathf.Sin(hurtFlash*0.5f)*0.5f+0.5f)*ia*ia*0.05f;
		}
        
        
		// While dead, the body is still moved with zero input so it can settle, and mobs keep
		// spawning, but no input, weapon or camera code runs.
		if(health <= 0) {
			move(new Vector3(0f, 0f, 0f), 0f);
			for(int i = 0; i < 3; i++) {
				attemptSpawnMob();
			}
			return;
		}
		
		// The old weapon must allow switching before the counter advances, so a switch waits on
		// that weapon.
		if(targetWeapon != weapon) {
			if(weapon.canSwitch()) {
				if(++weaponSwitchTime >= WEAPON_SWITCH_DURATION/2) {
					weapon = targetWeapon;
				}
			}
		} else {
			if(weaponSwitchTime > 0) weaponSwitchTime--;
		}
		
		weapon.tick();
		
		
		
		Vector3 dir = new Vector3();
		float jump = 0f;
		
		if(Screen.lockCursor) {
			bool shooting = Input.GetMouseButton(0);
			
			// Firing is allowed only once a switch has fully finished. The flag passed to
			// attemptFire is true only on the first tick the button is held.
			if(weaponSwitchTime == 0 && weapon == targetWeapon) {
				if(shooting) {
					weapon.attemptFire(shooting && !wasShooting);
				}
			}
			wasShooting = shooting;

			if(Input.GetKey(KeyCode.W)) dir.z += 1f;
			if(Input.GetKey(KeyCode.A)) dir.x -= 1f;
			if(Input.GetKey(KeyCode.S)) dir.z -= 1f;
			if(Input.GetKey(KeyCode.D)) dir.x += 1f;
			
			if(onGround && Input.GetKey(KeyCode.Space)) jump = 0.1f;
		}
		
		// Keeps diagonal input (W plus D gives length √2) from moving faster than one key alone.
		if(dir.sqrMagnitude > 1f) dir.Normalize();
		
		// Each grounded tick adds 8% of the input strength, then keeps 70% of the total. With full
		// input this settles where m = (m + 0.08) × 0.7, about 0.187. In the air the speed only
		// decays.
		if(onGround) {
			float speed = dir.magnitude;
			if(speed > 1f) speed = 1f;
			float expectedMoveSpeed = moveSpeed + speed * 0.8f;
			moveSpeed += (expectedMoveSpeed - moveSpeed) * 0.1f;
			bobbing += moveSpeed;
			moveSpeed *= 0.7f;
		} else {
			moveSpeed *= 0.7f;
		}
		move(dir, jump);
		
		// The bob amplitude is capped at 0.1, so at the steady running speed the bob stays at full
		// size.
		float spd = moveSpeed;
		if(spd > 0.1f) spd = 0.1f;
		
		// The cosine sways the camera sideways and the absolute sine lifts it twice per sway
		// cycle. The same sway tilts the camera roll, and hurtEffect adds a roll kick when hit.
		Vector3 bobOffset = new Vector3(Mathf.Cos(bobbing*0.5f), Mathf.Abs(Mathf.Sin(bobbing*0.5f)), 0f);
		bobOffset *= spd;
		
		viewCamera.transform.localPosition = cameraBasePos + bobOffset;
		viewCamera.transform.localRotation = Quaternion.Euler(0f, 0f, -Mathf.Cos(bobbing*0.5f)*spd*3 + hurtEffect * 7);
		
		
		// Gives the signed shortest turn from the torch to the view, between -180 and 180. For
		// example, xRot 170 and xTorchRot -170 give 340/360, which stays 340 and becomes -20.
		float xrd = (xRot-xTorchRot)/360f;
		xrd = (xrd-Mathf.Floor(xrd))*360;
		if(xrd > 180) xrd -= 360;
		
		// A damped spring: half of the old turn speed is kept and 10% of the remaining gap is
		// added, so the torch trails behind the view and settles. Its angle is then wrapped into 0
		// to 360.
		xTorchRotA *= 0.5f;
		xTorchRotA += xrd*0.1f;
		xTorchRot += xTorchRotA;
		
		xrd = (xTorchRot)/360f;
		xTorchRot = (xrd-Mathf.Floor(xrd))*360;
		
		torch.transform.localRotation = Quaternion.Euler(new Vector3(bobOffset.y * 20, -bobOffset.x * 40 + xTorchRot, 0f));
		
		hurtEffect *= 0.9f;
		
		for(int i = 0; i < 3; i++) {
			attemptSpawnMob();
		}
	}
	
	[SerializeField] private float spawnDir;
	[SerializeField] private int spawnType;
	private static Level level;
	
	/// <summary>
	/// Picks a spawn point 28 units from the player on a heading that drifts by up to ±10° per
	/// call. Level.attemptSpawnAt decides whether anything appears there.
	/// </summary>
	private void attemptSpawnMob() {
		float di = 10f;
		spawnDir += Random.Range(-di, di);
		if(spawnDir > 360) {
			spawnDir -= 360;
		} else if(spawnDir < 0) {
			spawnDir += 360;
		}
		
		// About once in 80 calls the heading jumps and a new type is rolled. With score 0 the roll
		// is 0, 1 or 2 with equal chance and is mapped to 0, 2 or 1. Each point of score adds one
		// more roll value that maps to 1, so type 1 becomes more common as the score grows.
		if(Random.Range(0, 80) == 0) {
			spawnDir = Random.Range(0, 360);
			spawnType = Random.Range(0, 90+score)/30;
			if(spawnType >= 2) spawnType = 1;
			else if(spawnType == 1) spawnType = 2;
		}

		if(level == null) {
			level = GameObject.Find("Level").GetComponent<Level>();
		}
		// Once the level holds MAX_MOBS, no spawn is attempted, although the heading still drifts.
		if(level.allMobs.Count >= Level.MAX_MOBS) return;
		
		float dir = spawnDir * Mathf.PI / 180f;

		int x0 = Mathf.RoundToInt(transform.localPosition.x + Mathf.Sin(dir) * 28);
		int z0 = Mathf.RoundToInt(transform.localPosition.z + Mathf.Cos(dir) * 28);
		level.attemptSpawnAt(x0, z0, spawnType);
	}
	
	private void switchWeapon(Weapon target) {
		if(!target.carried) return;
		targetWeapon = target;
	}
	
    private int owTime = 0;
    
	/// <summary>
	/// Ignored once dead. Each hit takes between two and three times the bullet's damage and gives
	/// a random left or right camera roll.
	/// </summary>
	public override void hurtBy(Bullet bullet) {
		if(health <= 0) return;
		
		tint_r += 0.2f;
		if(owTime == 0) {
			AudioSource.PlayClipAtPoint(Resources.Load("sound/ow" + Random.Range(0, 5)) as AudioClip, transform.localPosition);
			owTime = 20;
		}
		health -= Random.Range(bullet.damage*2, bullet.damage*3);
		hurtEffect += Random.Range(0.2f, 0.6f) * (Random.Range(0, 2)*2-1);
		if(health <= 0) {
			AudioSource.PlayClipAtPoint(Resources.Load("sound/death") as AudioClip, transform.localPosition);
			health = 0;
			// Starts a 50-tick wait before a click can restart. The body is launched along the
			// bullet's motion with an upward push, scaled by 50.
			deathTime = 50;
			motion += (bullet.motion + new Vector3(0f, 0.2f, 0f))*50;
			rigidbody.velocity = motion;
			
			collider.height = 0f;
			collider.center = new Vector3(0f, 0.7f, 0f);
			
			for(int i = 0; i < 8; i++) {
				Gore.create().init(this, false, i/2);
			}
			
			for(int i = 0; i < 50; i++) {
				Gore.create().init(this, true, i/8);
			}
		} else {
			motion += bullet.motion*0.1f;
			for(int i = 0; i < 3; i++) {
				Gore.create().init(this, true, 0);
			}
		}
	}
	
	private void Update () {
		
		if(Input.GetKeyDown(KeyCode.F1)) {
			showFps = !showFps;
		}
		
		// A click after death and after the wait calls restart. wasShooting is set so the same
		// click does not count as a fresh shot.
		if(Input.GetMouseButtonDown(0) && health <= 0 && deathTime <= 0) {
			restart();
			wasShooting = true;
			return;
		}
		if(health <= 0) return;
		
		if(Screen.lockCursor) {
			if(Input.GetKeyDown(KeyCode.Alpha1)) switchWeapon(fists);
			if(Input.GetKeyDown(KeyCode.Alpha2)) switchWeapon(pistol);
			if(Input.GetKeyDown(KeyCode.Alpha3)) switchWeapon(shotgun);
			if(Input.GetKeyDown(KeyCode.Alpha4)) switchWeapon(rifle);
			if(weaponSwitchTime == 0 && weapon == targetWeapon) {
				if(Input.GetKeyDown(KeyCode.R)) {
					weapon.reload();
				}
			}
		}
		
		if(Screen.lockCursor && Input.GetKeyDown(KeyCode.Escape)) {
			Screen.lockCursor = false;
		}
		// While the cursor is free, a click only starts the game and captures the mouse; it is not
		// treated as a shot.
		if(!Screen.lockCursor && Input.GetMouseButtonDown(0)) {
			gameStarted = true;
			Screen.lockCursor = true;
			wasShooting = true;
			return;
		}
		// Horizontal mouse movement turns the view by 2° per unit of input, wrapped into -180 up
		// to but not including 180.
		if(Screen.lockCursor) {
			float mouseVelocity = 2f;
			xRot += Input.GetAxis("Mouse X")*mouseVelocity;
			if(xRot < -180f) xRot += 360f;
			if(xRot >= 180f) xRot -= 360f;
			
			cameraHolder.transform.localRotation = Quaternion.Euler(new Vector3(0f, xRot, 0f));
		}
		
		X_ROTATION = xRot;
		POSITION = transform.localPosition;
		FORWARD = cameraHolder.transform.localRotation * new Vector3(0f, 0f, 1f);
		
		instance = this;
	}
}
