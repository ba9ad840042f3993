/*
 * Writes and reads the binary mesh format of FileIO projects, and saves textures as PNG. ReadMesh
 * expects the exact field order that WriteMesh emits, so a change to one must be mirrored in the
 * other and MeshVersion raised; the reader accepts versions 1 through MeshVersion.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System.IO;

// ecriture des meshes et textures d'un projet FileIO (Meshes/*.mesh, Textures/*.png)
public class ProjectModelSave
{
	public const int MeshVersion=2;

	// format .mesh : "FIOMESH", version, format des indices (depuis la version 2), nom, sommets, normales, uv, sous-meshes (triangles)
	public static void WriteMesh(Mesh ms, string path)
	{
		using(BinaryWriter bw=new BinaryWriter(File.Open(path, FileMode.Create)))
		{
			bw.Write("FIOMESH");
			bw.Write(MeshVersion);
			// The index format is stored from version 2 on, so meshes with 16-bit or 32-bit
			// indices come back in the same format.
			bw.Write((int)ms.indexFormat);
			bw.Write(ms.name ?? string.Empty);
			Vector3[] v=ms.vertices;
			bw.Write(v.Length);
			foreach(Vector3 p in v)
			{
				bw.Write(p.x); bw.Write(p.y); bw.Write(p.z);
			}
			Vector3[] n=ms.normals;
			// Missing normals or uvs are written as a count of 0 with no data after it.
			bw.Write(n == null ? 0 : n.Length);
			if(n != null)
			{
				foreach(Vector3 p in n)
				{
					bw.Write(p.x); bw.Write(p.y); bw.Write(p.z);
				}
			}
			Vector2[] uv=ms.uv;
			bw.Write(uv == null ? 0 : uv.Length);
			if(uv != null)
			{
				foreach(Vector2 p in uv)
				{
					bw.Write(p.x); bw.Write(p.y);
				}
			}
			bw.Write(ms.subMeshCount);
			for(int s=0; s<ms.subMeshCount; s++)
			{
				int[] t=ms.GetTriangles(s);
				bw.Write(t.Length);
				foreach(int i in t)
				{
					bw.Write(i);
				}
			}
		}
	}

	public static Mesh ReadMesh(string path)
	{
		using(BinaryReader br=new BinaryReader(File.OpenRead(path)))
		{
			int version=0;
			// The version is assigned inside the condition. A wrong tag or a version outside
			// 1..MeshVersion returns null, while a truncated file makes the reads throw.
			if(br.ReadString()!="FIOMESH" || (version=br.ReadInt32())<1 || version>MeshVersion)
			{
				return null;
			}
			Mesh ms=new Mesh();
			if(version>=2)
			{
				ms.indexFormat=(IndexFormat)br.ReadInt32();
			}
			ms.name=br.ReadString();
			Vector3[] v=new Vector3[br.ReadInt32()];
			for(int i=0; i<v.Length; i++)
			{
				v[i]=new Vector3(br.ReadSingle(), br.ReadSingle(), br.ReadSingle());
			}
			// version 1 : format des indices non stocke, 32 bits au-dela de 65535 sommets
			if(version<2 && v.Length>65535)
			{
				ms.indexFormat=IndexFormat.UInt32;
			}
			// Vertices are set before the triangles because SetTriangles checks indices against
			// the current vertex count.
			ms.vertices=v;
			Vector3[] n=new Vector3[br.ReadInt32()];
			for(int i=0; i<n.Length; i++)
			{
				n[i]=new Vector3(br.ReadSingle(), br.ReadSingle(), br.ReadSingle());
			}
			Vector2[] uv=new Vector2[br.ReadInt32()];
			for(int i=0; i<uv.Length; i++)
			{
				uv[i]=new Vector2(br.ReadSingle(), br.ReadSingle());
			}
			if(uv.Length==v.Length)
			{
				ms.uv=uv;
			}
			int sub=br.ReadInt32();
			ms.subMeshCount=sub;
			for(int s=0; s<sub; s++)
			{
				int[] t=new int[br.ReadInt32()];
				for(int i=0; i<t.Length; i++)
				{
					t[i]=br.ReadInt32();
				}
				ms.SetTriangles(t, s);
			}
			// Normals are kept only when their count matches the vertices; for example, 0 normals
			// for 24 vertices triggers RecalculateNormals.
			if(n.Length==v.Length)
			{
				ms.normals=n;
			}
			else
			{
				ms.RecalculateNormals();
			}
			ms.RecalculateBounds();
			return ms;
		}
	}

	public static void WriteTexture(Texture2D tex, string path)
	{
		File.WriteAllBytes(path, tex.EncodeToPNG());
	}
}
