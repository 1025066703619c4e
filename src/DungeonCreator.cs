/*
 * Generates a random dungeon as one mesh. Rooms are placed on an integer grid (places, 1 meaning
 * floor) and chained in creation order by L-shaped corridors. A final pass adds walls, wall caps,
 * torches and traps wherever floor meets non-floor. Enemies, chests and the exit spawn as rooms
 * are laid, and the hero is moved onto open floor. Start sizes everything from the saved level
 * before CreateDungeon runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class DungeonCreator : MonoBehaviour {
	/// <summary>
	/// These lists are only appended to, never cleared.
	/// </summary>
	private List<Vector3> newVertices = new List<Vector3>();
	private List<Vector2> newUV = new List<Vector2>();
	private List<int> newTriangles = new List<int>();
	private Mesh mesh;
	public Material mat;
	private Renderer renderer;

	public GameObject[] badies;
	public GameObject chest;
	public float sizeC = 1;
	public int rooms = 10;
	/// <summary>
	/// Quads added so far; CreateFace indexes from i*4, so each face needs exactly one increment
	/// after it.
	/// </summary>
	private int i = 0;

	public GameObject heros;
	public GameObject fin;
	public GameObject torch;
	public GameObject trap;
	public Material[] carreaux;
	int index = 0;

	/// <summary>
	/// Appends a size-by-size quad built in the local XY plane at pos and mapped through m. With
	/// Euler(90,0,0), local (a, b, 0) lands at world (a, 0, b), so grid cell (a, b) becomes floor
	/// at x=a, z=b.
	/// </summary>
	private void CreateFace(Mesh mesh,int i, Matrix4x4 m, Vector2 uvmin, Vector2 uvmax, float size, Vector3 pos){
		newVertices.Add (m.MultiplyPoint3x4(pos));
		newVertices.Add (m.MultiplyPoint3x4(pos + Vector3.up*size));
		newVertices.Add (m.MultiplyPoint3x4(pos + new Vector3(size,size,0)));
		newVertices.Add (m.MultiplyPoint3x4(pos + new Vector3(size,0,0)));
		newUV.Add(new Vector2(uvmin.x,uvmin.y));
		newUV.Add(new Vector2(uvmin.x,uvmax.y));
		newUV.Add(new Vector2(uvmax.x,uvmax.y));
		newUV.Add(new Vector2(uvmax.x,uvmin.y));
		newTriangles.Add(i*4);//1
		newTriangles.Add(i*4+1);
		newTriangles.Add(i*4+2);
		newTriangles.Add(i*4+2);//2
		newTriangles.Add(i*4+3);
		newTriangles.Add(i*4);
	}

	/// <summary>
	/// Carves along row y from x toward x2, then along column x2. Width comes from c (5 to 7):
	/// d=1..c-1 gives row offsets 0, +1, -1, +2, -2, +3, so c=5 paints b-1..b+2.
	/// </summary>
	private void CreateCorridor(int x,int y, int x2, int y2, int[,] places, int size = 1){
		int a = x;
		int b = y;
		int c = Random.Range (5,8);
		for (a = x; (x>x2?a>x2:a<x2); a+=(x<x2?1:-1)) {
			// Skipping cells within c of the border keeps those offsets inside places; existing
			// floor is left alone.
			if (a >= 0+c && b >= 0+c && a < rooms*20-c && b < rooms*20-c && places [a, b] != 1) {
				CreateFace (mesh, i, Matrix4x4.TRS (Vector3.zero, Quaternion.Euler (90f, 0f, 0f), Vector3.one), new Vector2 (0, 0), new Vector2 (0.46875f, 1f), size, new Vector3 (a*size, b*size, 0));
				places [a, b] = 1;
				for (int d = 1; d < c; d++) {
					if (places [a, (d % 2 == 1?b-Mathf.CeilToInt(d/2):b+Mathf.CeilToInt(d/2))] != 1) {
						// Incremented first because the centre face at index i is still uncounted;
						// the i++ after the loop counts the last face.
						i++;
						CreateFace (mesh, i, Matrix4x4.TRS (Vector3.zero, Quaternion.Euler (90f, 0f, 0f), Vector3.one), new Vector2 (0, 0), new Vector2 (0.46875f, 1f), size, new Vector3 (a*size, (d % 2 == 1?b-Mathf.CeilToInt(d/2):b+Mathf.CeilToInt(d/2))*size, 0));
						places [a, (d % 2 == 1?b-Mathf.CeilToInt(d/2):b+Mathf.CeilToInt(d/2))] = 1;
					}
				}
				i++;
			}
		}
		// a now equals x2, so this leg runs down the destination column and goes one cell past y2.
		for (b = y; (y>y2?b>=y2-1:b<=y2+1); b+=(y<y2?1:-1)) {
			if (a >= 0+c && b >= 0+c && a < rooms*20-c && b < rooms*20-c && places [a, b] != 1) {
				CreateFace (mesh, i, Matrix4x4.TRS (Vector3.zero, Quaternion.Euler (90f, 0f, 0f), Vector3.one), new Vector2 (0, 0), new Vector2 (0.46875f, 1f), size, new Vector3 (a*size, b*size, 0));
				places [a, b] = 1;
				for (int d = 1; d < c; d++) {
					if (places [(d % 2 == 1?a-Mathf.CeilToInt(d/2):a+Mathf.CeilToInt(d/2)), b] != 1) {
						i++;
						CreateFace (mesh, i, Matrix4x4.TRS (Vector3.zero, Quaternion.Euler (90f, 0f, 0f), Vector3.one), new Vector2 (0, 0), new Vector2 (0.46875f, 1f), size, new Vector3 ((d % 2 == 1?a-Mathf.CeilToInt(d/2):a+Mathf.CeilToInt(d/2))*size, b*size, 0));
						places [(d % 2 == 1?a-Mathf.CeilToInt(d/2):a+Mathf.CeilToInt(d/2)), b] = 1;
					}
				}
				i++;
			}
		}
	}

	/// <summary>
	/// Per cell: a 1-in-8 enemy only two or more cells in from every edge, otherwise a 1-in-100
	/// chest one cell in.
	/// </summary>
	private void CreateRoom(int x,int y,int width, int height, int size = 1){
		for (int z = x; z < width+x; z++) {
			for (int f = y; f < height+y; f++) {
				CreateFace (mesh, i, Matrix4x4.TRS (Vector3.zero, Quaternion.Euler (90f, 0f, 0f), Vector3.one), new Vector2 (0, 0), new Vector2 (0.46875f, 1f), size, new Vector3 (z*size, f*size, 0));
				i++;
				if (z > x + 1 && z < width + x - 2 && f > y + 1 && f < height + y - 2 && Random.Range (0, 8) == 6) {
					GameObject g = Instantiate (badies [Random.Range (0, badies.Length)], new Vector3 (z * size, 0.05f, f * size), Quaternion.identity);
					g.GetComponent<RPGstuff> ().attack = (int)(Random.Range (2, 5) * Mathf.Pow (PlayerPrefs.GetInt ("level") / 2, 1.5f));
					// Multiplies before dividing: level 5 with a roll of 10 gives 50/2=25.
					g.GetComponent<RPGstuff> ().MaxHP = Random.Range (5, 15) * PlayerPrefs.GetInt ("level") / 2;
					g.GetComponentInChildren<SpriteRenderer> ().color = new Color (Random.Range (45, 100) / 100f, Random.Range (45, 100) / 100f, Random.Range (45, 100) / 100f);
				} else if (z > x && z < x + width - 1 && f > y && f < y + height - 1 && Random.Range (0, 100) == 6) {
					Instantiate (chest, new Vector3 (z * size, 0.05f, f * size), Quaternion.identity);
				}
			}
		}
	}

	public void Start(){
		renderer = GetComponent<Renderer>();

		// Level 6 gives 5 rooms on a 100x100 grid.
		rooms = 2+PlayerPrefs.GetInt ("level") / 2;
		index = PlayerPrefs.GetInt ("level") / 5;
		index %= carreaux.Length;

		CreateDungeon();
	}
	/// <summary>
	/// True if any floor lies from one cell before pos to one cell past pos+result (result holds
	/// the size), keeping a one-cell gap. Origins below rooms*10 and sizes below 10 keep the scan
	/// inside the grid.
	/// </summary>
	private bool checkPlaces(int[,] places, Vector2 pos, Vector2 result){
		for (int x = (int)pos.x - (pos.x>0?1:0); x <= result.x + pos.x; x++) {
			for (int y = (int)pos.y - (pos.y > 0 ? 1 : 0); y <= result.y + pos.y; y++) {
				if (places [x, y] == 1) {
					return true;
				}
			}
		}
		return false;
	}
	public void CreateDungeon(){
		mesh = new Mesh ();
		if (GetComponent<MeshFilter>() == null){
			gameObject.AddComponent<MeshFilter>();
		}
		GetComponent<MeshFilter>().mesh = mesh;
		Vector2 size = Vector2.zero;
		int[,] places = new int[rooms*20, rooms*20];

		List<Vector4> roomList = new List<Vector4> ();

		for (int a = 0; a < rooms; a++) {
			// Candidates are redrawn until checkPlaces finds the area clear.
			Vector2 result = new Vector2 (Random.Range (5, rooms * 10), Random.Range (5, rooms * 10));
			size = new Vector2(Random.Range(5, 10),Random.Range(5, 10));
			while (checkPlaces (places, result, size)) {

				result = new Vector2 (Random.Range (5, rooms * 10), Random.Range (5, rooms * 10));	
				size = new Vector2(Random.Range(5, 10),Random.Range(5, 10));
			}
			for (int x = (int)result.x; x < size.x+result.x; x++) {
				for (int y = (int)result.y; y < size.y+result.y; y++) {
					places [x, y] = 1;
				}
			}
			CreateRoom ((int)result.x, (int)result.y, (int)size.x, (int)size.y);
			if (a == rooms - 1) {
				Instantiate (fin, new Vector3 (Random.Range (result.x+2, result.x+size.x-2), 0.1f, Random.Range (result.y+2, result.y+size.y-2)), Quaternion.identity);
			}
			roomList.Add (new Vector4 (result.x, result.y, size.x, size.y));
			if (a > 0) {
				// roomList holds origin in x,y and width, height in z,w; the corridor runs from
				// one column inside the previous room to this room's last column, each end at a
				// random row.
				CreateCorridor ((int)roomList [a - 1].x+1, (int)Random.Range (roomList [a - 1].y, roomList [a - 1].y + roomList [a - 1].w - 1), (int)roomList [a].x + (int)roomList [a].z - 1, (int)Random.Range (roomList [a].y, roomList [a].y + roomList [a].w - 1), places);
			}
		}
		// Each floor cell gets, per side whose neighbour isn't floor, a wall quad on that edge and
		// a cap at height 1 over the neighbour. Stopping one short of the grid edge keeps x+1 and
		// y+1 in range.
		for (int x = 0; x < rooms*20-1; x++) {
			for (int y = 0; y < rooms*20-1; y++) {
				if (places [x, y] == 1) {
					if (x == 0 || places [x - 1, y] != 1) {
						int rot = 270;
						CreateFace (mesh, i, Matrix4x4.TRS (new Vector3 (x, 0, y), Quaternion.Euler (0f, rot, 0f), Vector3.one), new Vector2 (0.5f, 0f), new Vector2 (1f, 1f), 1, Vector3.zero);
						i++;
						rot = 90;
						CreateFace (mesh, i, Matrix4x4.TRS (new Vector3 (x-1, 1, y), Quaternion.Euler (rot, 0f, 0f), Vector3.one), new Vector2 (0.5f, 0f), new Vector2 (1f, 1f), 1, Vector3.zero);
						i++;
						// Above level 3 a trap replaces a missed 1-in-60 torch with chance 1 in
						// (60 - level); level 10 gives 1 in 50.
						if(Random.Range(0,60)==1){
							Instantiate(torch,new Vector3(x+0.01f,0.6f,y),Quaternion.Euler(0f,90f,0f));
						}else if(PlayerPrefs.GetInt("level") > 3 && Random.Range(0,60-PlayerPrefs.GetInt("level")) == 1){
							// Each trap's forward axis points from the wall into the floor cell.
							Instantiate(trap,new Vector3(x+0.01f,0.6f,y),Quaternion.Euler(0f,90f,0f));

						}
					}
				}
				if (places [x, y] == 1){
					if (x == rooms*20-1 || places [x + 1, y] != 1) {
						int rot = 90;
						CreateFace (mesh, i, Matrix4x4.TRS (new Vector3 (x+1, 0, y+1), Quaternion.Euler (0f, rot, 0f), Vector3.one), new Vector2 (0.5f, 0f), new Vector2 (1f, 1f), 1, Vector3.zero);
						i++;
						rot = 90;
						CreateFace (mesh, i, Matrix4x4.TRS (new Vector3 (x+1, 1, y), Quaternion.Euler (rot, 0f, 0f), Vector3.one), new Vector2 (0.5f, 0f), new Vector2 (1f, 1f), 1, Vector3.zero);
						i++;
						if(Random.Range(0,60)==1){
							Instantiate(torch,new Vector3(x+0.99f,0.6f,y),Quaternion.Euler(0f,90f,0f));
						}else if(PlayerPrefs.GetInt("level") > 3 && Random.Range(0,60-PlayerPrefs.GetInt("level")) == 1){
							Instantiate(trap,new Vector3(x+0.99f,0.6f,y),Quaternion.Euler(0f,270f,0f));
						}
					}
				}
				if (places [x, y] == 1){
					if (y == 0 || places [x, y-1] != 1) {
						int rot = 180;
						CreateFace (mesh, i, Matrix4x4.TRS (new Vector3 (x+1, 0, y), Quaternion.Euler (0f, rot, 0f), Vector3.one), new Vector2 (0.5f, 0f), new Vector2 (1f, 1f), 1, Vector3.zero);
						i++;
						rot = 90;
						CreateFace (mesh, i, Matrix4x4.TRS (new Vector3 (x, 1, y-1), Quaternion.Euler (rot, 0f, 0f), Vector3.one), new Vector2 (0.5f, 0f), new Vector2 (1f, 1f), 1, Vector3.zero);
						i++;
						// Diagonal caps fill the corner left open when a side neighbour is also
						// empty.
						if(x>0 && places [x-1, y] != 1){
							CreateFace (mesh, i, Matrix4x4.TRS (new Vector3 (x-1, 1, y-1), Quaternion.Euler (rot, 0f, 0f), Vector3.one), new Vector2 (0.5f, 0f), new Vector2 (1f, 1f), 1, Vector3.zero);
							i++;
						}
						if(x<places.GetLength(0) && places [x+1, y] != 1){
							CreateFace (mesh, i, Matrix4x4.TRS (new Vector3 (x+1, 1, y-1), Quaternion.Euler (rot, 0f, 0f), Vector3.one), new Vector2 (0.5f, 0f), new Vector2 (1f, 1f), 1, Vector3.zero);
							i++;
						}
						if(Random.Range(0,60)==1){
							Instantiate(torch,new Vector3(x+0.5f,0.6f,y+0.01f),Quaternion.identity);
						}else if(PlayerPrefs.GetInt("level") > 3 && Random.Range(0,60-PlayerPrefs.GetInt("level")) == 1){
							Instantiate(trap,new Vector3(x+0.5f,0.6f,y+0.01f),Quaternion.identity);		
						}
					}

				}
				if (places [x, y] == 1){
					if (y == rooms*20-1 || places [x, y+1] != 1) {
						int rot = 0;
						CreateFace (mesh, i, Matrix4x4.TRS (new Vector3 (x, 0, y+1), Quaternion.Euler (0f, rot, 0f), Vector3.one), new Vector2 (0.5f, 0f), new Vector2 (1f, 1f), 1, Vector3.zero);
						i++;
						rot = 90;
						CreateFace (mesh, i, Matrix4x4.TRS (new Vector3 (x, 1, y+1), Quaternion.Euler (rot, 0f, 0f), Vector3.one), new Vector2 (0.5f, 0f), new Vector2 (1f, 1f), 1, Vector3.zero);
						i++;
						if(x>0 && places [x-1, y] != 1){
							CreateFace (mesh, i, Matrix4x4.TRS (new Vector3 (x-1, 1, y+1), Quaternion.Euler (rot, 0f, 0f), Vector3.one), new Vector2 (0.5f, 0f), new Vector2 (1f, 1f), 1, Vector3.zero);
							i++;
						}
						if(x<places.GetLength(0) && places [x+1, y] != 1){
							CreateFace (mesh, i, Matrix4x4.TRS (new Vector3 (x+1, 1, y+1), Quaternion.Euler (rot, 0f, 0f), Vector3.one), new Vector2 (0.5f, 0f), new Vector2 (1f, 1f), 1, Vector3.zero);
							i++;
						}
						if(Random.Range(0,60)==1){
							Instantiate(torch,new Vector3(x,0.6f,y+0.99f),Quaternion.identity);
						}else if(PlayerPrefs.GetInt("level") > 3 && Random.Range(0,60-PlayerPrefs.GetInt("level")) == 1){
							Instantiate(trap,new Vector3(x,0.6f,y+0.99f),Quaternion.Euler(0f,180f,0f));
						}
					}

				}

			}
		}

		heros.transform.position = new Vector3 (Random.Range (1, rooms * 5+10), 0.4f, Random.Range (1, rooms*5+10));
		// Redrawn until the cell and its four neighbours are floor.
		while (places [(int)heros.transform.position.x, (int)heros.transform.position.z] != 1 || places [(int)heros.transform.position.x-1, (int)heros.transform.position.z] != 1 || places [(int)heros.transform.position.x+1, (int)heros.transform.position.z] != 1 || places [(int)heros.transform.position.x, (int)heros.transform.position.z-1] != 1 || places [(int)heros.transform.position.x, (int)heros.transform.position.z+1] != 1) {
			heros.transform.position = new Vector3 (Random.Range (1, rooms * 5+10), 0.4f, Random.Range (1, rooms*5+10));
		
		}

		// Assigned after all faces exist; triangles go last so they index vertices already set.
		mesh.vertices = newVertices.ToArray();
		mesh.uv = newUV.ToArray();
		mesh.triangles = newTriangles.ToArray();
		mesh.RecalculateNormals();
		// Added once the mesh is filled, so the collider takes the finished geometry from the
		// MeshFilter.
		gameObject.AddComponent<MeshCollider> ();
		renderer.material = carreaux [index];
	}

	void Update(){

	}
}
