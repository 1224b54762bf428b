using UnityEngine;
using System.Collections.Generic;

// A mesh of screen boxes on the 512x240 pixel view that ViewportScaler shows, each textured from an atlas.
public abstract class GuiMesh : MonoBehaviour {
	
	public Mesh mesh = new Mesh();
	public float atlasSize = 1024f;
	
	private List<Vector3> vertices = new List<Vector3>();
	private List<Vector2> uvs = new List<Vector2>();
	private List<int> triangles = new List<int>();
	
	void Start () {
		GameObject go = new GameObject(GetType().Name);
		go.transform.parent = transform;
		go.AddComponent<MeshFilter>().sharedMesh = mesh;
		go.AddComponent<MeshRenderer>();
	}
	
	// x and y count pixels from the top left, u and v from the atlas's top left.
	public void addBox(int x, int y, int w, int h, int u, int v) {
		int i = vertices.Count;
		triangles.AddRange(new int[] {i, i + 1, i + 2, i, i + 2, i + 3});
		for(int corner = 0; corner < 4; corner++) {
			int dx = corner == 1 || corner == 2 ? w : 0;
			int dy = corner >= 2 ? h : 0;
			vertices.Add(new Vector3(x + dx, 240 - y - dy, 0f));
			uvs.Add(new Vector2((u + dx) / atlasSize, 1f - (v + dy) / atlasSize));
		}
	}
	
	public void build() {
		mesh.vertices = vertices.ToArray();
		mesh.uv = uvs.ToArray();
		mesh.triangles = triangles.ToArray();
		vertices.Clear();
		uvs.Clear();
		triangles.Clear();
	}
}
