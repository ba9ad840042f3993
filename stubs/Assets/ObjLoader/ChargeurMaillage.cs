// Stand-in for what the FileIO package's runtime loaders (OBJ.cs, DAE.cs) share: settings, start and the child meshes.
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public abstract class ChargeurMaillage : MonoBehaviour
{
	public string objPath = string.Empty;
	public bool MakeCollider;
	public bool SaveToProject;
	public GameObject importGeneric;
	public Vector3 size;
	public Vector3 center;
	public string[] strTextures;
	public bool loaded;

	protected Dictionary<string, Material> materials;
	protected List<Texture2D> texLoaded;
	protected List<GameObject> children;
	protected Bounds b;
	protected bool first;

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
			Debug.LogError(GetType().Name + ": file not found " + objPath);
			return false;
		}
		materials = new Dictionary<string, Material>();
		texLoaded = new List<Texture2D>();
		children = new List<GameObject>();
		b = new Bounds();
		first = true;
		if(!Lire(Path.GetDirectoryName(Path.GetFullPath(objPath)) + Path.DirectorySeparatorChar))
		{
			return false;
		}
		FileIO.LastLoaded = children.ToArray();
		if(SaveToProject)
		{
			FileIO.SaveMeshesToProject(FileIO.LastLoaded, false);
			FileIO.SaveTexturesToProject(texLoaded.ToArray(), false);
		}
		return true;
	}

	// lit le fichier (chemin du dossier en basepath) et pose les enfants par Enfant
	protected abstract bool Lire(string basepath);

	protected void Englober(List<Vector3> pts)
	{
		foreach(Vector3 pt in pts)
		{
			if(first)
			{
				b = new Bounds(pt, Vector3.zero);
				first = false;
			}
			b.Encapsulate(pt);
		}
	}

	// un enfant par maillage, un sous-maillage par materiau (cree par nouveau s'il n'est pas encore lu)
	protected void Enfant(string nom, Vector3[] verts, List<Vector2> uvs, List<Vector3> norms, List<int[]> subs, List<string> matNames, Func<string, Material> nouveau)
	{
		Mesh mesh = new Mesh();
		mesh.name = nom;
		mesh.vertices = verts;
		if(uvs.Count == verts.Length)
		{
			mesh.uv = uvs.ToArray();
		}
		mesh.subMeshCount = subs.Count;
		for(int i = 0; i < subs.Count; i++)
		{
			mesh.SetTriangles(subs[i], i);
		}
		if(norms.Count == verts.Length)
		{
			mesh.normals = norms.ToArray();
		}
		else
		{
			mesh.RecalculateNormals();
		}
		mesh.RecalculateBounds();

		GameObject child = new GameObject(nom);
		child.transform.SetParent(transform, false);
		child.AddComponent<MeshFilter>().mesh = mesh;
		Material[] mats = new Material[subs.Count];
		for(int i = 0; i < mats.Length; i++)
		{
			Material m;
			if(!materials.TryGetValue(matNames[i], out m))
			{
				m = nouveau(matNames[i]);
				materials[matNames[i]] = m;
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

	protected static Material Diffuse(string nom)
	{
		Material m = new Material(Shader.Find("Legacy Shaders/Diffuse"));
		m.name = nom;
		return m;
	}

	protected static void ChargerTexture(Material m, string file)
	{
		Texture2D tex = new Texture2D(2, 2);
		if(tex.LoadImage(File.ReadAllBytes(file)))
		{
			tex.name = Path.GetFileNameWithoutExtension(file);
			m.mainTexture = tex;
		}
	}
}
