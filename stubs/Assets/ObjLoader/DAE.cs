// Stand-in for the runtime Collada loader of the FileIO package (DAE.cs): reads a .dae into child meshes.
using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Globalization;
using System.Collections.Generic;

public class DAE : ChargeurMaillage
{
	private XmlDocument doc;
	private XmlNamespaceManager ns;
	private bool zUp;

	protected override bool Lire(string basepath)
	{
		doc = new XmlDocument();
		doc.XmlResolver = null;
		try
		{
			doc.Load(objPath);
		}
		catch(Exception e)
		{
			Debug.LogError("DAE: " + e.Message);
			return false;
		}
		if(doc.DocumentElement.NamespaceURI == string.Empty)
		{
			Debug.LogError("DAE: no COLLADA namespace in " + objPath);
			return false;
		}
		ns = new XmlNamespaceManager(doc.NameTable);
		ns.AddNamespace("c", doc.DocumentElement.NamespaceURI);
		XmlNode up = doc.SelectSingleNode("//c:asset/c:up_axis", ns);
		zUp = up != null && up.InnerText.Trim() == "Z_UP";

		Dictionary<string, string> images = new Dictionary<string, string>();
		List<string> textures = new List<string>();
		foreach(XmlNode img in doc.SelectNodes("//c:library_images/c:image", ns))
		{
			XmlNode init = img.SelectSingleNode(".//c:init_from", ns);
			if(init == null)
			{
				continue;
			}
			string file = Uri.UnescapeDataString(init.InnerText.Trim().Replace("file:///", string.Empty).Replace("file://", string.Empty));
			string full = FileIO.ResolvePath(file, basepath, false);
			if(full == string.Empty)
			{
				full = Path.IsPathRooted(file) ? file : basepath + file;
			}
			full = Path.GetFullPath(full);
			images[Attr(img, "id")] = full;
			if(!textures.Contains(full))
			{
				textures.Add(full);
			}
		}
		strTextures = textures.ToArray();

		foreach(XmlNode geo in doc.SelectNodes("//c:library_geometries/c:geometry", ns))
		{
			XmlNode mesh = geo.SelectSingleNode("c:mesh", ns);
			if(mesh == null)
			{
				continue;
			}
			List<Vector3> verts = new List<Vector3>();
			List<Vector3> norms = new List<Vector3>();
			List<Vector2> uvs = new List<Vector2>();
			List<string> matNames = new List<string>();
			List<int[]> subs = new List<int[]>();
			foreach(XmlNode prim in mesh.ChildNodes)
			{
				if(prim.LocalName != "triangles" && prim.LocalName != "polylist")
				{
					continue;
				}
				subs.Add(ReadPrimitive(mesh, prim, verts, norms, uvs));
				matNames.Add(Attr(prim, "material"));
			}
			if(verts.Count == 0)
			{
				continue;
			}
			Englober(verts);
			string nom = Attr(geo, "name");
			Enfant(nom != string.Empty ? nom : Attr(geo, "id"), verts.ToArray(), uvs, norms, subs, matNames, n => ReadMaterial(n, images));
		}
		if(children.Count == 0)
		{
			Debug.LogError("DAE: no geometry in " + objPath);
			return false;
		}
		size = b.size;
		center = b.center;
		return true;
	}

	private int[] ReadPrimitive(XmlNode mesh, XmlNode prim, List<Vector3> verts, List<Vector3> norms, List<Vector2> uvs)
	{
		float[] pos = null, nor = null, tex = null;
		int oPos = -1, oNor = -1, oTex = -1, stride = 0;
		int sPos = 3, sNor = 3, sTex = 2;
		foreach(XmlNode input in prim.SelectNodes("c:input", ns))
		{
			int off = int.Parse(Attr(input, "offset"), CultureInfo.InvariantCulture);
			stride = Math.Max(stride, off + 1);
			string sem = Attr(input, "semantic");
			string src = Attr(input, "source").TrimStart('#');
			if(sem == "VERTEX")
			{
				XmlNode vx = mesh.SelectSingleNode("c:vertices[@id='" + src + "']", ns);
				foreach(XmlNode vin in vx.SelectNodes("c:input", ns))
				{
					string vs = Attr(vin, "source").TrimStart('#');
					if(Attr(vin, "semantic") == "POSITION")
					{
						pos = Source(mesh, vs, out sPos);
						oPos = off;
					}
					else if(Attr(vin, "semantic") == "NORMAL")
					{
						nor = Source(mesh, vs, out sNor);
						oNor = off;
					}
					else if(Attr(vin, "semantic") == "TEXCOORD")
					{
						tex = Source(mesh, vs, out sTex);
						oTex = off;
					}
				}
			}
			else if(sem == "NORMAL")
			{
				nor = Source(mesh, src, out sNor);
				oNor = off;
			}
			else if(sem == "TEXCOORD" && tex == null)
			{
				tex = Source(mesh, src, out sTex);
				oTex = off;
			}
		}
		List<int> tris = new List<int>();
		XmlNode pNode = prim.SelectSingleNode("c:p", ns);
		if(pos == null || pNode == null)
		{
			return tris.ToArray();
		}
		int[] p = Ints(pNode.InnerText);
		int count = p.Length / stride;
		List<int> vcount = new List<int>();
		XmlNode vc = prim.SelectSingleNode("c:vcount", ns);
		if(vc != null)
		{
			vcount.AddRange(Ints(vc.InnerText));
		}
		else
		{
			for(int i = 0; i < count / 3; i++)
			{
				vcount.Add(3);
			}
		}
		int k = 0;
		foreach(int n in vcount)
		{
			int start = verts.Count;
			for(int j = 0; j < n; j++, k++)
			{
				int bse = k * stride;
				int ip = p[bse + oPos];
				verts.Add(Convert(new Vector3(pos[ip * sPos], pos[ip * sPos + 1], pos[ip * sPos + 2])));
				if(nor != null)
				{
					int inor = p[bse + oNor];
					norms.Add(Convert(new Vector3(nor[inor * sNor], nor[inor * sNor + 1], nor[inor * sNor + 2])));
				}
				if(tex != null)
				{
					int it = p[bse + oTex];
					uvs.Add(new Vector2(tex[it * sTex], tex[it * sTex + 1]));
				}
			}
			// polygone en eventail, ordre inverse (repere main gauche)
			for(int j = 1; j + 1 < n; j++)
			{
				tris.Add(start);
				tris.Add(start + j + 1);
				tris.Add(start + j);
			}
		}
		return tris.ToArray();
	}

	private Vector3 Convert(Vector3 v)
	{
		if(zUp)
		{
			v = new Vector3(v.x, v.z, -v.y);
		}
		return new Vector3(-v.x, v.y, v.z);
	}

	private float[] Source(XmlNode mesh, string id, out int stride)
	{
		XmlNode src = mesh.SelectSingleNode("c:source[@id='" + id + "']", ns);
		stride = 3;
		if(src == null)
		{
			return null;
		}
		XmlNode acc = src.SelectSingleNode(".//c:accessor", ns);
		if(acc != null && Attr(acc, "stride") != string.Empty)
		{
			stride = int.Parse(Attr(acc, "stride"), CultureInfo.InvariantCulture);
		}
		string[] s = src.SelectSingleNode("c:float_array", ns).InnerText.Split(new char[]{' ', '\t', '\n', '\r'}, StringSplitOptions.RemoveEmptyEntries);
		float[] f = new float[s.Length];
		for(int i = 0; i < s.Length; i++)
		{
			f[i] = float.Parse(s[i], CultureInfo.InvariantCulture);
		}
		return f;
	}

	private Material ReadMaterial(string symbol, Dictionary<string, string> images)
	{
		Material m = Diffuse(symbol != string.Empty ? symbol : "default");
		XmlNode inst = doc.SelectSingleNode("//c:instance_material[@symbol='" + symbol + "']", ns);
		string matId = inst != null ? Attr(inst, "target").TrimStart('#') : symbol;
		XmlNode mat = doc.SelectSingleNode("//c:library_materials/c:material[@id='" + matId + "']", ns);
		if(mat == null)
		{
			return m;
		}
		if(Attr(mat, "name") != string.Empty)
		{
			m.name = Attr(mat, "name");
		}
		XmlNode ie = mat.SelectSingleNode("c:instance_effect", ns);
		XmlNode effect = ie == null ? null : doc.SelectSingleNode("//c:library_effects/c:effect[@id='" + Attr(ie, "url").TrimStart('#') + "']", ns);
		if(effect == null)
		{
			return m;
		}
		XmlNode col = effect.SelectSingleNode(".//c:diffuse/c:color", ns);
		if(col != null)
		{
			string[] c = col.InnerText.Split(new char[]{' ', '\t', '\n', '\r'}, StringSplitOptions.RemoveEmptyEntries);
			if(c.Length >= 3)
			{
				m.color = new Color(float.Parse(c[0], CultureInfo.InvariantCulture), float.Parse(c[1], CultureInfo.InvariantCulture), float.Parse(c[2], CultureInfo.InvariantCulture), 1f);
			}
		}
		XmlNode texNode = effect.SelectSingleNode(".//c:diffuse/c:texture", ns);
		if(texNode != null)
		{
			// texture -> sampler2D -> surface -> image, ou directement l'image
			string id = Attr(texNode, "texture");
			for(int i = 0; i < 3 && !images.ContainsKey(id); i++)
			{
				XmlNode np = effect.SelectSingleNode(".//c:newparam[@sid='" + id + "']", ns);
				XmlNode next = np == null ? null : np.SelectSingleNode(".//c:source|.//c:init_from", ns);
				if(next == null)
				{
					break;
				}
				id = next.InnerText.Trim();
			}
			string file;
			if(images.TryGetValue(id, out file) && File.Exists(file))
			{
				ChargerTexture(m, file);
			}
		}
		return m;
	}

	private static int[] Ints(string s)
	{
		string[] t = s.Split(new char[]{' ', '\t', '\n', '\r'}, StringSplitOptions.RemoveEmptyEntries);
		int[] r = new int[t.Length];
		for(int i = 0; i < t.Length; i++)
		{
			r[i] = int.Parse(t[i], CultureInfo.InvariantCulture);
		}
		return r;
	}

	private static string Attr(XmlNode n, string name)
	{
		XmlAttribute a = n.Attributes[name];
		return a == null ? string.Empty : a.Value;
	}
}
