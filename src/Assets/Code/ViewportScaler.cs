/*
 * Builds one quad that shows a texture at a fixed pixel size, and resizes the orthographic camera
 * each frame so the quad's full height stays on screen for aspect ratios of 4:3 or wider. For
 * narrower screens the camera widens until the central 4:3 part fits.
 */
using UnityEngine;

public class ViewportScaler : MonoBehaviour {
	
	public Material material;
	
	void Start () {
		// Setup geometry
		MeshRenderer r = gameObject.AddComponent<MeshRenderer>();
		MeshFilter f = gameObject.AddComponent<MeshFilter>();
		r.sharedMaterial = material;
		int[] indices = new int[6*2];
		Vector3[] verts = new Vector3[4];
		Vector2[] uvs = new Vector2[4];
		
		// The quad spans ±512/240 across and ±1 down. The UVs take the full texture width and the
		// middle band of height, 240/512 of it: YMIN is 0.265625 and YMAX is 0.734375.
		float RES_W = 512;
		float RES_H = 240;
		float WORLD_RES_W = 512;
		float PIXEL_SIZE = 1f/240f;
		
		float MIN_X = -RES_W*PIXEL_SIZE;
		float MAX_X = RES_W*PIXEL_SIZE;
		float MIN_Y = -RES_H*PIXEL_SIZE;
		float MAX_Y = RES_H*PIXEL_SIZE;
		
		float XMIN = (WORLD_RES_W - RES_W)/2f/WORLD_RES_W;
		float XMAX = 1f-XMIN;
		float YMIN = (WORLD_RES_W - RES_H)/2f/WORLD_RES_W;
		float YMAX =  1f-YMIN;
		
		verts[0] = new Vector3(MIN_X, MAX_Y, 1f);
		verts[1] = new Vector3(MAX_X, MAX_Y, 1f);
		verts[2] = new Vector3(MAX_X, MIN_Y, 1f);
		verts[3] = new Vector3(MIN_X, MIN_Y, 1f);
		uvs[0] = new Vector2(XMIN, YMAX);
		uvs[1] = new Vector2(XMAX, YMAX);
		uvs[2] = new Vector2(XMAX, YMIN);
		uvs[3] = new Vector2(XMIN, YMIN);
		
		indices[0] = 0;
		indices[1] = 1;
		indices[2] = 2;
		indices[3] = 0;
		indices[4] = 2;
		indices[5] = 3;
		
		Mesh m = new Mesh();
		m.vertices = verts;
		m.uv = uvs;
		m.triangles = indices;
		m.RecalculateNormals();
		f.sharedMesh = m;
	}
	
	void Update () {
		int width = Screen.width;
		int height = Screen.height;
		
		float ratio = (float)width/height;
		
		// An orthographic size of 1 fits the quad's height exactly. For a 5:4 screen (ratio 1.25)
		// the size becomes 1.0667, so 4/3 of width stays visible.
		float fixedRatio = 4f/3f;
		
		if(ratio > fixedRatio) fixedRatio = ratio;
		

		camera.orthographicSize = fixedRatio/ratio;
	}
}
