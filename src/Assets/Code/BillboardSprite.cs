/*
 * Shows one cell of a texture atlas of 8 columns by 16 rows on a square quad, size units across,
 * and turns the quad each frame to the yaw in Player.X_ROTATION. createFalling assembles the
 * falling sprite objects, and callers pick a cell with setFrame and tint it with setColor.
 */
using UnityEngine;

public class BillboardSprite : MonoBehaviour {
	
	public static int ATLAS_COLUMNS = 8;
	public static int ATLAS_ROWS = 16;
	
	public Mesh mesh = new Mesh();
	public float size = 1f;
	
	// A small thing that falls and comes to rest on the floor, with a sprite; rays pass it by.
	public static T createFalling<T>(float size) where T : MonoBehaviour, new() {
		GameObject go = new GameObject(typeof(T).Name);
		go.layer = LayerMask.NameToLayer("Ignore Raycast");
		go.AddComponent<Rigidbody>();
		go.AddComponent<BoxCollider>().size = new Vector3(size, size, size);
		go.AddComponent<BillboardSprite>().size = size;
		return go.AddComponent<T>();
	}
	
	void Start () {
		// setFrame fills the mesh field itself, so it also works before Start attaches that mesh.
		gameObject.AddComponent<MeshFilter>().sharedMesh = mesh;
		gameObject.AddComponent<MeshRenderer>();
	}
	
	public void setFrame(int u, int v) {
		float s = size / 2f;
		float u0 = (float)u / ATLAS_COLUMNS;
		float u1 = (float)(u + 1) / ATLAS_COLUMNS;
		// v counts rows from the top, while texture v rises upward. For example, frame (0, 2)
		// spans u 0 to 0.125 and v 0.8125 to 0.875.
		float v0 = 1f - (float)(v + 1) / ATLAS_ROWS;
		float v1 = 1f - (float)v / ATLAS_ROWS;
		mesh.vertices = new Vector3[] {new Vector3(-s, s, 0f), new Vector3(s, s, 0f), new Vector3(s, -s, 0f), new Vector3(-s, -s, 0f)};
		mesh.uv = new Vector2[] {new Vector2(u0, v1), new Vector2(u1, v1), new Vector2(u1, v0), new Vector2(u0, v0)};
		mesh.triangles = new int[] {0, 1, 2, 0, 2, 3};
	}
	
	public void setColor(Color color) {
		mesh.colors = new Color[] {color, color, color, color};
	}
	
	void Update () {
		transform.localRotation = Quaternion.Euler(0f, Player.X_ROTATION, 0f);
	}
}
