/*
 * Builds the game's scene in code and then drives it from text. The scene is a floor with four
 * walls, the player with a camera and a torch, and a GUI camera that carries both GUI meshes. Main
 * then reads standard input, runs Engine frames for each line and prints one state line per input
 * line. build must come before run or state, because state looks up the object named "Level",
 * which only build creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The host's part: builds the game's scene in code and runs frames from typed input.
public static class Scene {
	private static string[] TYPE_NAMES = { "civilian", "zombie", "soldier", "player" };

	public static void build() {
		Engine.clear();
		Screen.lockCursor = false;
		GameObject level = new GameObject("Level");
		level.AddComponent<Level>();
		// The floor is a 64 by 64 slab, one unit thick and centred at y -0.5, so its top is y 0
		// and it spans x and z from 0 to 64. The name "Floor" matters, because
		// Level.attemptSpawnAt only spawns on it. Each wall is 4 thick and 4 high, centred 2
		// outside an edge and 72 long, so the walls overlap at the corners.
		box(level, "Floor", new Vector3(32f, -0.5f, 32f), new Vector3(64f, 1f, 64f));
		box(level, "Wall", new Vector3(-2f, 2f, 32f), new Vector3(4f, 4f, 72f));
		box(level, "Wall", new Vector3(66f, 2f, 32f), new Vector3(4f, 4f, 72f));
		box(level, "Wall", new Vector3(32f, 2f, -2f), new Vector3(72f, 4f, 4f));
		box(level, "Wall", new Vector3(32f, 2f, 66f), new Vector3(72f, 4f, 4f));

		GameObject player = new GameObject("Player");
		player.AddComponent<CapsuleCollider>();
		player.AddComponent<Rigidbody>();
		player.AddComponent<AudioSource>();
		player.AddComponent<Player>();
		// The camera sits 0.7 above the player's centre, under a CameraHolder node placed at the
		// player's origin.
		child(child(player, "CameraHolder", new Vector3()), "Camera", new Vector3(0f, 0.7f, 0f)).AddComponent<Camera>();
		child(player, "Torch", new Vector3(0.3f, 0.5f, 0f));

		GameObject gui = new GameObject("GuiCamera");
		gui.AddComponent<Camera>();
		gui.AddComponent<ViewportScaler>();
		gui.AddComponent<GameGui>();
		gui.AddComponent<GameGuiGun>();
	}

	private static GameObject child(GameObject parent, string name, Vector3 position) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = position;
		return go;
	}

	private static void box(GameObject level, string name, Vector3 position, Vector3 size) {
		child(level, name, position).AddComponent<BoxCollider>().size = size;
	}

	// A line: a count of frames, the keys held during them, and optionally mouse=N for the mouse X axis.
	public static string run(string line) {
		// Example: "10 W LeftShift mouse=-2" runs 10 frames holding W and LeftShift with a mouse X
		// of -2. Key names match KeyCode case-insensitively. An unknown name, a count that is not
		// a number, a bare "mouse=" or an empty line throws.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string mouse = words.FirstOrDefault(w => w.StartsWith("mouse="));
		// Skip(1) drops the frame count. Every word equal to the first mouse= word is left out of
		// the keys, but a second, different mouse= word reaches Enum.Parse and throws.
		HashSet<KeyCode> keys = new HashSet<KeyCode>(words.Skip(1).Where(w => w != mouse).Select(w => Enum.Parse<KeyCode>(w, true)));
		// A count of 0 or less runs no frames and only reports the state. Substring(6) cuts off
		// the "mouse=" prefix.
		for (int i = int.Parse(words[0]); i > 0; i--) Engine.frame(keys, mouse == null ? 0f : float.Parse(mouse.Substring(6)));
		return state();
	}

	public static string state() {
		Player p = Player.instance;
		Vector3 pos = p.transform.position;
		List<TestAI> mobs = GameObject.Find("Level").GetComponent<Level>().allMobs;
		string line = string.Format("frame {0} pos {1:F2} {2:F2} {3:F2} rot {4:F1} health {5} started {6} locked {7} weapon {8} {9}/{10} score {11} kills {12}/{13}/{14} mobs {15}/{16}/{17} pickups {18}",
			Engine.frameCount, pos.x, pos.y, pos.z, p.xRot, p.health, p.gameStarted, Screen.lockCursor, p.weapon.GetType().Name, p.weapon.clip, p.weapon.ammo,
			p.score, p.zomKills, p.solKills, p.civKills, mobs.Count(m => m.type == MobBase.TYPE_CIVILIAN), mobs.Count(m => m.type == MobBase.TYPE_ZOMBIE),
			mobs.Count(m => m.type == MobBase.TYPE_SOLDIER), UnityEngine.Object.FindObjectsOfType(typeof(Pickup)).Length);
		// Nearest mob by squared distance. With no mobs, the line ends in "nearest none".
		TestAI near = mobs.OrderBy(m => (m.transform.position - pos).sqrMagnitude).FirstOrDefault();
		if (near == null) return line + " nearest none";
		Vector3 d = near.transform.position - pos;
		// Bearing in degrees from +z towards +x, the same sense as the y angle of
		// Quaternion.Euler, minus the player's facing.
		float turn = Mathf.Atan2(d.x, d.z) * 180f / Mathf.PI - p.xRot;
		// Wraps turn into [-180, 180). A raw 340 gives floor(520 / 360) = 1 and becomes -20, and
		// exactly 180 becomes -180.
		turn -= Mathf.Floor((turn + 180f) / 360f) * 360f;
		return line + string.Format(" nearest {0} {1:F1} turn {2:F0}", TYPE_NAMES[near.type], d.magnitude, turn);
	}

	public static void Main() {
		build();
		string line;
		while ((line = Console.ReadLine()) != null) Console.WriteLine(run(line));
	}
}
