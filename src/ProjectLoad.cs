/*
 * Opens a project on Start: it reads the project name from the XML at PrjPath, registers the
 * project in FileIO's static state, builds one child GameObject per mesh file in the project mesh
 * folder, and reports the result through FileIO.Loaded. A read failure reports false and stops
 * before any FileIO state is changed.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System.Collections.Generic;

// ouverture d'un projet FileIO : ProjectData.xml, puis les meshes sauvegardes dans Meshes/
public class ProjectLoad:MonoBehaviour
{
	public string PrjPath=string.Empty;

	void Start()
	{
		string name;
		try
		{
			XmlDocument doc=new XmlDocument();
			// Setting XmlResolver to null stops Load from fetching external entities or DTDs.
			doc.XmlResolver=null;
			doc.Load(PrjPath);
			XmlNode n=doc.SelectSingleNode("/UnityProject/Project_Name");
			// Without a Project_Name node, the name falls back to the folder that holds the file,
			// so "Demo/ProjectData.xml" gives "Demo".
			name=n!=null ? n.InnerText : Path.GetFileName(Path.GetDirectoryName(PrjPath));
		}
		catch
		{
			Debug.Log("The project file could not be read: " + PrjPath);
			gameObject.name="Project:Error";
			FileIO.Loaded(false);
			return;
		}
		FileIO.CurProjectName=name;
		FileIO.CurProjectFolder=Path.GetDirectoryName(Path.GetFullPath(PrjPath));
		FileIO.isProject=true;
		FileIO.ProjectRegister();
		gameObject.name="Project:" + name;

		char p=Path.DirectorySeparatorChar;
		string meshfolder=FileIO.CurProjectFolder + p + FileIO.projectmeshfolder;
		List<GameObject> loaded=new List<GameObject>();
		if(Directory.Exists(meshfolder))
		{
			string[] files=Directory.GetFiles(meshfolder, "*" + FileIO.projectmeshext);
			// Sorting makes the order of the children follow the file names.
			System.Array.Sort(files);
			foreach(string f in files)
			{
				Mesh ms=null;
				try
				{
					ms=ProjectModelSave.ReadMesh(f);
				}
				catch
				{
					// un fichier tronque ou abime est passe, comme un fichier qui n'est pas un mesh de projet
				}
				if(ms==null)
				{
					Debug.Log("Not a project mesh file: " + f);
					continue;
				}
				ms.name=Path.GetFileNameWithoutExtension(f);
				GameObject go=new GameObject(ms.name);
				go.transform.SetParent(transform, false);
				go.AddComponent<MeshFilter>().sharedMesh=ms;
				Material[] mats=new Material[ms.subMeshCount];
				for(int i=0; i<mats.Length; i++)
				{
					mats[i]=new Material(Shader.Find("Legacy Shaders/Diffuse"));
				}
				go.AddComponent<MeshRenderer>().sharedMaterials=mats;
				loaded.Add(go);
			}
		}
		FileIO.LastLoaded=loaded.ToArray();
		FileIO.Loaded(true);
	}
}
