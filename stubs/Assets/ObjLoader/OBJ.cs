// Stand-in for the runtime OBJ loader of the FileIO package (OBJ.cs): reads an .obj (+ .mtl) into child meshes.
using UnityEngine;
using System;
using System.IO;
using System.Globalization;
using System.Collections.Generic;

public class OBJ : MonoBehaviour
{
	public string objPath = string.Empty;
	public bool MakeCollider;
	public bool SaveToProject;
	public GameObject gaotmpT;
	public GameObject importGeneric;
	public Vector3 size;
	public Vector3 center;
	public string[] strTextures;
	public bool loaded;

	private class Groupe
	{
		public string name;
		public List<Vector3> verts = new List<Vector3>();
		public List<Vector3> norms = new List<Vector3>();
		public List<Vector2> uvs = new List<Vector2>();
		public Dictionary<string, int> index = new Dictionary<string, int>();
		public List<string> mats = new List<string>();
		public List<List<int>> tris = new List<List<int>>();
	}

	void Start()
	{
		if(!loaded)
		{
			bool ok = Load();
			if(importGeneric != null)
			{
				importGeneric.SendMessage(ok ? "chargementFini" : "ErrorLoad");
			}
			else
			{
				FileIO.Loaded(ok);
			}
		}
	}

	public bool Load()
	{
		loaded = true;
		if(!File.Exists(objPath))
		{
			Debug.LogError("OBJ: file not found " + objPath);
			return false;
		}
		string basepath = Path.GetDirectoryName(Path.GetFullPath(objPath)) + Path.DirectorySeparatorChar;
		List<Vector3> v = new List<Vector3>();
		List<Vector3> vn = new List<Vector3>();
		List<Vector2> vt = new List<Vector2>();
		List<Groupe> groupes = new List<Groupe>();
		Dictionary<string, Material> materials = new Dictionary<string, Material>();
		List<string> textures = new List<string>();
		Groupe cur = null;
		string curMat = "default";
		foreach(string raw in File.ReadAllLines(objPath))
		{
			string line = raw.Trim();
			if(line.Length == 0 || line[0] == '#')
			{
				continue;
			}
			string[] p = line.Split(new char[]{' ', '\t'}, StringSplitOptions.RemoveEmptyEntries);
			switch(p[0])
			{
			case "v":
				v.Add(new Vector3(-F(p, 1), F(p, 2), F(p, 3)));
				break;
			case "vn":
				vn.Add(new Vector3(-F(p, 1), F(p, 2), F(p, 3)));
				break;
			case "vt":
				vt.Add(new Vector2(F(p, 1), F(p, 2)));
				break;
			case "o":
			case "g":
				cur = new Groupe();
				cur.name = p.Length > 1 ? string.Join(" ", p, 1, p.Length - 1) : "default";
				groupes.Add(cur);
				break;
			case "usemtl":
				curMat = p.Length > 1 ? p[1] : "default";
				break;
			case "mtllib":
				string mtl = FileIO.ResolvePath(line.Substring(6).Trim(), basepath, false);
				if(mtl != string.Empty)
				{
					ReadMtl(mtl, materials, textures);
				}
				break;
			case "f":
				if(cur == null)
				{
					cur = new Groupe();
					cur.name = Path.GetFileNameWithoutExtension(objPath);
					groupes.Add(cur);
				}
				int sm = cur.mats.IndexOf(curMat);
				if(sm < 0)
				{
					cur.mats.Add(curMat);
					cur.tris.Add(new List<int>());
					sm = cur.mats.Count - 1;
				}
				int[] poly = new int[p.Length - 1];
				for(int i = 1; i < p.Length; i++)
				{
					poly[i - 1] = Sommet(cur, p[i], v, vn, vt);
				}
				// polygone en eventail, ordre inverse (repere main gauche)
				for(int i = 1; i + 1 < poly.Length; i++)
				{
					cur.tris[sm].Add(poly[0]);
					cur.tris[sm].Add(poly[i + 1]);
					cur.tris[sm].Add(poly[i]);
				}
				break;
			}
		}
		strTextures = textures.ToArray();

		bool first = true;
		Bounds b = new Bounds();
		foreach(Groupe g in groupes)
		{
			foreach(Vector3 pt in g.verts)
			{
				if(first)
				{
					b = new Bounds(pt, Vector3.zero);
					first = false;
				}
				b.Encapsulate(pt);
			}
		}
		if(first)
		{
			Debug.LogError("OBJ: no geometry in " + objPath);
			return false;
		}
		// l'objet est pose sur le sol, centre en x et z
		Vector3 offset = new Vector3(b.center.x, b.min.y, b.center.z);
		size = b.size;
		center = new Vector3(0, size.y * 0.5f, 0);

		List<GameObject> children = new List<GameObject>();
		List<Texture2D> texLoaded = new List<Texture2D>();
		foreach(Groupe g in groupes)
		{
			if(g.verts.Count == 0)
			{
				continue;
			}
			Vector3[] verts = g.verts.ToArray();
			for(int i = 0; i < verts.Length; i++)
			{
				verts[i] -= offset;
			}
			Mesh mesh = new Mesh();
			mesh.name = g.name;
			mesh.vertices = verts;
			if(g.uvs.Count == verts.Length)
			{
				mesh.uv = g.uvs.ToArray();
			}
			mesh.subMeshCount = g.tris.Count;
			for(int i = 0; i < g.tris.Count; i++)
			{
				mesh.SetTriangles(g.tris[i].ToArray(), i);
			}
			if(g.norms.Count == verts.Length)
			{
				mesh.normals = g.norms.ToArray();
			}
			else
			{
				mesh.RecalculateNormals();
			}
			mesh.RecalculateBounds();

			GameObject child = new GameObject(g.name);
			child.transform.SetParent(transform, false);
			child.AddComponent<MeshFilter>().mesh = mesh;
			Material[] mats = new Material[g.mats.Count];
			for(int i = 0; i < mats.Length; i++)
			{
				Material m;
				if(!materials.TryGetValue(g.mats[i], out m))
				{
					m = new Material(Shader.Find("Legacy Shaders/Diffuse"));
					m.name = g.mats[i];
					materials[g.mats[i]] = m;
				}
				mats[i] = m;
				Texture2D t = m.mainTexture as Texture2D;
				if(t != null && !texLoaded.Contains(t))
				{
					texLoaded.Add(t);
				}
			}
			child.AddComponent<MeshRenderer>().sharedMaterials = mats;
			if(MakeCollider)
			{
				child.AddComponent<MeshCollider>().sharedMesh = mesh;
			}
			children.Add(child);
		}
		if(gaotmpT != null)
		{
			foreach(string t in strTextures)
			{
				gaotmpT.GetComponent<TmpTexture>().init(t);
			}
		}
		FileIO.LastLoaded = children.ToArray();
		if(SaveToProject)
		{
			FileIO.SaveMeshesToProject(FileIO.LastLoaded, false);
			FileIO.SaveTexturesToProject(texLoaded.ToArray(), false);
		}
		return true;
	}

	private int Sommet(Groupe g, string s, List<Vector3> v, List<Vector3> vn, List<Vector2> vt)
	{
		int idx;
		if(g.index.TryGetValue(s, out idx))
		{
			return idx;
		}
		string[] q = s.Split('/');
		g.verts.Add(v[Indice(q[0], v.Count)]);
		if(q.Length > 1 && q[1].Length > 0 && vt.Count > 0)
		{
			g.uvs.Add(vt[Indice(q[1], vt.Count)]);
		}
		if(q.Length > 2 && q[2].Length > 0 && vn.Count > 0)
		{
			g.norms.Add(vn[Indice(q[2], vn.Count)]);
		}
		idx = g.verts.Count - 1;
		g.index[s] = idx;
		return idx;
	}

	private static int Indice(string s, int count)
	{
		int i = int.Parse(s, CultureInfo.InvariantCulture);
		return i < 0 ? count + i : i - 1;
	}

	private static float F(string[] p, int i)
	{
		return i < p.Length ? float.Parse(p[i], CultureInfo.InvariantCulture) : 0f;
	}

	private void ReadMtl(string path, Dictionary<string, Material> materials, List<string> textures)
	{
		string basepath = Path.GetDirectoryName(Path.GetFullPath(path)) + Path.DirectorySeparatorChar;
		Material m = null;
		foreach(string raw in File.ReadAllLines(path))
		{
			string line = raw.Trim();
			string[] p = line.Split(new char[]{' ', '\t'}, StringSplitOptions.RemoveEmptyEntries);
			if(p.Length < 2)
			{
				continue;
			}
			switch(p[0])
			{
			case "newmtl":
				m = new Material(Shader.Find("Legacy Shaders/Diffuse"));
				m.name = p[1];
				materials[p[1]] = m;
				break;
			case "Kd":
				if(m != null)
				{
					m.color = new Color(F(p, 1), F(p, 2), F(p, 3), m.color.a);
				}
				break;
			case "d":
			case "Tr":
				if(m != null)
				{
					float a = F(p, 1);
					if(p[0] == "Tr")
					{
						a = 1f - a;
					}
					Color c = m.color;
					c.a = a;
					m.color = c;
					if(a < 1f)
					{
						m.shader = Shader.Find("Transparent/Diffuse");
					}
				}
				break;
			case "map_Kd":
				string file = p[p.Length - 1];
				string full = FileIO.ResolvePath(file, basepath, false);
				if(full == string.Empty)
				{
					full = basepath + file;
				}
				full = Path.GetFullPath(full);
				if(!textures.Contains(full))
				{
					textures.Add(full);
				}
				if(m != null && File.Exists(full))
				{
					Texture2D tex = new Texture2D(2, 2);
					if(tex.LoadImage(File.ReadAllBytes(full)))
					{
						tex.name = Path.GetFileNameWithoutExtension(full);
						m.mainTexture = tex;
					}
				}
				break;
			}
		}
	}
}
