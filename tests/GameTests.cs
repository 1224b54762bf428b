using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's scene; random spawns are off unless a test turns them on.
public class GameTests {
	private Level level;
	private Player player;

	private void start(int maxMobs = 0) {
		Level.MAX_MOBS = maxMobs;
		Scene.build();
		Scene.run("1 Mouse0");
		Scene.run("30");
		level = GameObject.Find("Level").GetComponent<Level>();
		player = Player.instance;
	}

	private TestAI spawn(int x, int z, int type) {
		level.attemptSpawnAt(x, z, type);
		Scene.run("1");
		return level.allMobs.Last();
	}

	private static int count<T>() { return Object.FindObjectsOfType(typeof(T)).Length; }

	private static string hudText() {
		Vector2[] uv = GameObject.Find("GuiCamera").GetComponent<GameGui>().mesh.uv;
		string text = "";
		for (int i = 0; i < uv.Length; i += 4) text += (char)(Mathf.RoundToInt((1f - uv[i].y) * 16f) * 16 + Mathf.RoundToInt(uv[i].x * 16f));
		return text;
	}

	[Fact]
	public void clickStartsTheGameAndEscapeFreesTheCursor() {
		Scene.build();
		Assert.Contains("started False locked False", Scene.run("5"));
		Assert.Contains("started True locked True", Scene.run("1 Mouse0"));
		Assert.Contains("started True locked False", Scene.run("1 Escape"));
	}

	[Fact]
	public void walkingFollowsTheView() {
		start();
		Scene.run("50 W");
		Assert.InRange(player.transform.position.z, 28f, 31f);
		Scene.run("1 mouse=45");
		Assert.Equal(90f, player.xRot);
		Scene.run("50 W");
		Assert.InRange(player.transform.position.x, 37f, 40f);
	}

	[Fact]
	public void spaceJumpsAndLands() {
		start();
		Scene.run("10 Space");
		Assert.True(player.transform.position.y > 1.5f);
		Scene.run("100");
		Assert.Equal(0.9f, player.transform.position.y, 2);
	}

	[Fact]
	public void switchingTakesOnlyCarriedWeaponsAfterTheDelay() {
		start();
		Scene.run("20 Alpha3");
		Assert.IsType<Pistol>(player.weapon);
		Scene.run("5 Alpha1");
		Assert.IsType<Pistol>(player.weapon);
		Scene.run("10");
		Assert.IsType<Fists>(player.weapon);
	}

	[Fact]
	public void aPistolShotHurtsTheMobItHits() {
		start();
		TestAI mob = spawn(34, 28, MobBase.TYPE_ZOMBIE);
		Scene.run("1 Mouse0");
		Scene.run("10");
		Assert.Equal(5, mob.health);
		Assert.Equal(11, player.weapon.clip);
	}

	[Fact]
	public void eachWeaponFiresItsOwnWay() {
		start();
		Scene.run("30 Mouse0");
		Assert.Equal(11, player.pistol.clip);
		player.pickup(3);
		Scene.run("20");
		Scene.run("20 Mouse0");
		Assert.Equal(26, player.rifle.clip);
		player.pickup(2);
		Scene.run("40");
		Scene.run("1 Mouse0");
		Assert.Equal(7, count<Bullet>());
		Scene.run("1 Alpha1");
		Scene.run("40");
		Scene.run("1 Mouse0");
		Assert.Equal(1, count<Bullet>());
	}

	[Fact]
	public void anEmptyClipOnlyClicks() {
		start();
		player.pistol.clip = 0;
		Scene.run("1 Mouse0");
		Assert.Equal(0, count<Bullet>());
	}

	[Fact]
	public void reloadFillsTheClipFromTheAmmo() {
		start();
		player.pistol.clip = 2;
		Scene.run("1 R");
		Scene.run("1 Mouse0");
		Scene.run("30");
		Assert.Equal(12, player.pistol.clip);
		Assert.Equal(26, player.pistol.ammo);
	}

	[Fact]
	public void aKilledCivilianDropsHealthThatIsPickedUp() {
		start();
		spawn(34, 28, MobBase.TYPE_CIVILIAN).health = 1;
		player.health = 50;
		Scene.run("1 Mouse0");
		Assert.Contains("kills 0/0/1 mobs 0/0/0 pickups 1", Scene.run("60"));
		Scene.run("40 W");
		Assert.Equal(70, player.health);
		Assert.Equal(0, count<Pickup>());
	}

	[Fact]
	public void ammoForAWeaponNotCarriedSelectsIt() {
		start();
		player.pickup(2);
		Assert.True(player.shotgun.carried);
		Assert.Equal(10, player.shotgun.ammo);
		Scene.run("20");
		Assert.IsType<Shotgun>(player.weapon);
		player.pickup(2);
		player.pickup(2);
		player.pickup(2);
		player.pickup(2);
		player.pickup(2);
		Assert.Equal(50, player.shotgun.ammo);
	}

	[Fact]
	public void mobsSpawnOnTheFloorUpToTheCapAndVanishFarAway() {
		start(16);
		Scene.run("200");
		Assert.InRange(level.allMobs.Count, 1, Level.MAX_MOBS + 2);
		Assert.All(level.allMobs, m => Assert.InRange(m.transform.position.x, 0f, 64f));
		TestAI mob = level.allMobs[0];
		mob.transform.position = new Vector3(2f, 1f, 63f);
		player.transform.position = new Vector3(60f, 1f, 2f);
		Scene.run("2");
		Assert.True(mob == null);
	}

	[Fact]
	public void noSpawnOffTheFloor() {
		start();
		level.attemptSpawnAt(-10, 30, MobBase.TYPE_ZOMBIE);
		level.attemptSpawnAt(-2, 30, MobBase.TYPE_ZOMBIE);
		Scene.run("1");
		Assert.Empty(level.allMobs);
	}

	[Fact]
	public void aShotIntoAWallHurtsNobody() {
		start();
		TestAI mob = spawn(34, 30, MobBase.TYPE_ZOMBIE);
		player.transform.position = new Vector3(34f, 0.9f, 62f);
		mob.transform.position = new Vector3(34f, 1f, 69f);
		Scene.run("1 Mouse0");
		Scene.run("20");
		Assert.Equal(10, mob.health);
		Assert.Equal(0, count<Bullet>());
	}

	[Fact]
	public void gunfireSendsAZombieToScratchThePlayer() {
		start();
		spawn(34, 29, MobBase.TYPE_ZOMBIE);
		Scene.run("1 Mouse0");
		Scene.run("400");
		Assert.True(player.health < 100);
	}

	[Fact]
	public void mobsActByType() {
		start();
		TestAI zombie = spawn(34, 32, MobBase.TYPE_ZOMBIE);
		TestAI civilian = spawn(36, 32, MobBase.TYPE_CIVILIAN);
		level.maybeAlertZombies(player, 1f);
		Assert.Equal(player, zombie.target);
		Bullet scratch = Bullet.create();
		scratch.init(zombie, 0, 1f, 0f, 0f, 1);
		civilian.hurtBy(scratch);
		Assert.Equal(MobBase.TYPE_ZOMBIE, civilian.type);
		zombie.hurtBy(scratch);
		Assert.Equal(10, zombie.health);
		TestAI soldier = spawn(38, 32, MobBase.TYPE_SOLDIER);
		soldier.target = zombie;
		Bullet friendly = Bullet.create();
		friendly.init(spawn(40, 32, MobBase.TYPE_SOLDIER), 0, 1f, 0f, 0f, 5);
		soldier.hurtBy(friendly);
		Assert.Equal(MobBase.TYPE_SOLDIER, soldier.type);
		Assert.Equal(0, count<Pickup>());
	}

	[Fact]
	public void aSoldierShotAtShootsBack() {
		start();
		TestAI soldier = spawn(34, 28, MobBase.TYPE_SOLDIER);
		Scene.run("1 Mouse0");
		Scene.run("400");
		Assert.Equal(15, soldier.health);
		Assert.True(player.health < 100);
	}

	[Fact]
	public void theDeadPlayerRestartsOnAClickAfterTheDeathTime() {
		start();
		spawn(34, 29, MobBase.TYPE_ZOMBIE);
		level.maybeAlertZombies(player, 1f);
		player.health = 1;
		player.score = 3;
		Scene.run("400");
		Assert.Equal(0, player.health);
		Assert.Contains("ZOMBIES KILLED 0", hudText());
		Scene.run("1 Mouse0");
		Assert.Contains("health 100 started True locked True weapon Pistol 12/36 score 0 kills 0/0/0 mobs 0/0/0", Scene.run("1"));
	}

	[Fact]
	public void theHudShowsAmmoHealthScoreAndFpsAfterF1() {
		start();
		Assert.Equal("12/36HEALTH 100SCORE 0", hudText());
		Scene.run("1 F1");
		Assert.EndsWith("FPS 50", hudText());
		Scene.run("1");
		Scene.run("1 F1");
		Assert.DoesNotContain("FPS", hudText());
		player.pickup(4);
		Scene.run("1");
		Assert.True(GameObject.Find("GuiCamera").GetComponent<MeshFilter>().sharedMesh.colors[0].r > 0f);
		Vector3[] gun = GameObject.Find("GuiCamera").GetComponent<GameGuiGun>().mesh.vertices;
		Assert.Equal(4, gun.Length);
		Scene.run("6 Alpha1");
		Assert.True(GameObject.Find("GuiCamera").GetComponent<GameGuiGun>().mesh.vertices[0].y < gun[0].y - 100f);
	}

	[Fact]
	public void theViewportKeepsAtLeastAFourByThreeView() {
		Scene.build();
		Screen.width = 480;
		Screen.height = 480;
		Scene.run("1");
		Camera camera = GameObject.Find("GuiCamera").GetComponent<Camera>();
		Assert.Equal(4f / 3f, camera.orthographicSize, 3);
		Assert.Equal(4, GameObject.Find("GuiCamera").GetComponent<MeshFilter>().sharedMesh.vertices.Length);
		Screen.width = 1280;
		Scene.run("1");
		Assert.Equal(1f, camera.orthographicSize);
	}

	[Fact]
	public void aMobShowsThePoseItStandsInAndTurnsZombieInLook() {
		start();
		TestAI zombie = spawn(30, 30, MobBase.TYPE_ZOMBIE);
		TestAI mob = spawn(34, 30, MobBase.TYPE_CIVILIAN);
		Mesh mesh = mob.GetComponent<MobBillboardSprite>().mesh;
		Assert.InRange(1f - mesh.uv[0].y, 6f / 16f - 0.01f, 10f / 16f);
		Color skin = mesh.colors[0];
		Bullet scratch = Bullet.create();
		scratch.init(zombie, 0, 1f, 0f, 0f, 1);
		mob.hurtBy(scratch);
		Scene.run("20");
		Assert.NotEqual(skin, mesh.colors[0]);
		Assert.InRange(1f - mesh.uv[0].y, 10f / 16f - 0.01f, 1f);
	}

	[Fact]
	public void goreAndCasingsFallAndRestOnTheFloor() {
		start();
		player.pickup(2);
		Scene.run("30");
		TestAI mob = spawn(34, 27, MobBase.TYPE_SOLDIER);
		mob.health = 1;
		Color skin = mob.GetComponent<MobBillboardSprite>().skinColor;
		Scene.run("1 Mouse0");
		Scene.run("1 R");
		Scene.run("100");
		Gore[] gore = Object.FindObjectsOfType(typeof(Gore)).Cast<Gore>().ToArray();
		Assert.Equal(28, gore.Length);
		Assert.Equal(8, gore.Count(g => g.GetComponent<BillboardSprite>().mesh.colors[0].Equals(skin)));
		Assert.All(gore, g => Assert.Equal(0.15f, g.transform.position.y, 2));
		Assert.Equal(2, count<Brass>());
	}
}
