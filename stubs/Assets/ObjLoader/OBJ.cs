// Stand-in for the runtime OBJ loader of the FileIO package (OBJ.cs): reads an .obj (+ .mtl) into child meshes.
using UnityEngine;
using System;
using System.IO;
using System.Globalization;
using System.Collections.Generic;

public class OBJ : ChargeurMaillage
{
	public GameObject gaotmpT;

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

	protected override bool Lire(string basepath)
	{
		List<Vector3> v = new List<Vector3>();
		List<Vector3> vn = new List<Vector3>();
		List<Vector2> vt = new List<Vector2>();
		List<Groupe> groupes = new List<Groupe>();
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
					ReadMtl(mtl, textures);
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

		foreach(Groupe g in groupes)
		{
			Englober(g.verts);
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
			Enfant(g.name, verts, g.uvs, g.norms, g.tris.ConvertAll(t => t.ToArray()), g.mats, Diffuse);
		}
		if(gaotmpT != null)
		{
			foreach(string t in strTextures)
			{
				gaotmpT.GetComponent<TmpTexture>().init(t);
			}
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

	private void ReadMtl(string path, List<string> textures)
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
				m = Diffuse(p[1]);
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
					ChargerTexture(m, full);
				}
				break;
			}
		}
	}
}
