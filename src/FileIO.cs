/*
 * Keeps a list of known projects, creates and opens project folders, saves meshes and textures
 * into them, and hands files to loader components, all through static members shared by every
 * caller. A load starts in a Load3d overload, ProjectSilentLoad or ProjectSilentCreate, which
 * store the path, flags and callback in statics. With no path, Load3d opens the file browser;
 * otherwise LoadHandle attaches an OBJ, DAE or ProjectLoad component that receives the path.
 * Loaded fires the callback and resets that state, and LSHisActive and GUIisActive block a second
 * load or browser while one is running. InitPlatform must run before OS, AppDataFolder or location
 * are read; the public entry points that use them call it first.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class FileIO:MonoBehaviour
{
	private static bool MakeCollider;
	private static bool SaveToProject;
	private static bool Init;
	private static bool GUIisActive;
	/// <summary>
	/// True from the moment LoadHandle accepts a file until Loaded runs or the extension turns out
	/// to be unhandled; while set, LoadHandle ignores new requests and CloseGUI keeps the pending
	/// load settings.
	/// </summary>
	private static bool LSHisActive;
	public static bool LOCKMOUSE;
	private static GameObject GuiGO;
	public static GameObject[] LastLoaded;
	/// <summary>
	/// Invoked with LastLoaded by Loaded, but only when isCallback is set and the load succeeded.
	/// </summary>
	private static LoadCallback _CurLoadCallBack;
	private static bool isCallback;
	/// <summary>
	/// Set by InitPlatform: 0 Windows, 1 OSX, 2 iPhone, Xbox 360, PS3 or Android, 3 the web
	/// players. Value 3 turns off the project list, project saving and local path resolving.
	/// </summary>
	public static int OS;
	public static GameObject ProjectGO;
	public static bool isProject;
	public static string PFolder=string.Empty;
	public static string AppDataFolder=string.Empty;
	public static string RootDir="/";
	/// <summary>
	/// Lives in AppDataFolder and holds one "name::folder" line per project.
	/// </summary>
	private static string projectlistfile="CurrentProjects.log";
	public static string projectfolderamend="_(XProject)";
	public static string projectdatafile="ProjectData.xml";
	public static string projectmeshfolder="Meshes";
	public static string projectmeshext=".mesh";
	public static string projecttexturefolder="Textures";
	public static string CurProjectFolder=string.Empty;
	public static string CurProjectName=string.Empty;
	public static List<Projects> currentprojects;

	public static DirectoryInfo dI;
	public static string FileExt=string.Empty;
	public static string FBTitle=string.Empty;
	/// <summary>
	/// File waiting to be loaded; while it is empty, Load3d opens the browser instead of loading.
	/// </summary>
	public static string path=string.Empty;
	public static string location=string.Empty;
	/// <summary>
	/// Tells the browser which mode to show: 1 for the project menu, 0 for 3D import.
	/// </summary>
	public static int GUIno=0;
	public static bool errorLoaded;
	public delegate void LoadCallback(GameObject[] loaded);

	public class Projects
	{
		public string name;
		public string projectfolder;
	};

	public static void ProjectsMenu()
	{
		if(!GUIisActive)
		{
			InitPlatform();

			if(OS!=3)
			{
				ProjectsRead();
				GUIno=1;
				FileExt=string.Empty;
				FBTitle="Open Existing or Create New Project";
				InitGUI();
			}
		}
	}
	/// <summary>
	/// Rebuilds currentprojects from the project log, then rewrites the log from that list, which
	/// drops entries that can no longer be found and repeated entries. If anything throws, for
	/// example because the log does not exist yet, the log is not rewritten and the list keeps
	/// whatever was read before the exception.
	/// </summary>
	static void ProjectsRead()
	{
		currentprojects=new List<Projects>();
		string prefix=Path.DirectorySeparatorChar.ToString();
		try
		{
			using(StreamReader sr=new StreamReader(AppDataFolder + prefix + projectlistfile))
			{
				string line;
				while((line=sr.ReadLine())!=null)
				{
					string[] split=Regex.Split(line, "::");
					string checkpath=split[1] + prefix + projectdatafile;
					string curprojfolder=string.Empty;
					// When a stored folder has moved, ResolvePath searches relative to location
					// for its ProjectData.xml, and a hit is reduced to its directory; an empty
					// result drops the entry.
					if(!Directory.Exists(split[1]))
					{
						curprojfolder=ResolvePath(checkpath, location, false);
						if(curprojfolder!=string.Empty)
						{
							curprojfolder=Path.GetDirectoryName(curprojfolder);
						}
					}
					else
					{
						curprojfolder=split[1];
					}
					if(curprojfolder!=string.Empty)
					{
						Projects newproj=new Projects();
						newproj.name=split[0];
						newproj.projectfolder=curprojfolder;
						// An entry counts as a duplicate only when both name and folder match, so
						// one name may appear under several folders.
						bool found=false;
						foreach(Projects proj in currentprojects)
						{
							if(proj.name==newproj.name && proj.projectfolder==newproj.projectfolder)
							{
								found=true;
							}
						}
						if(!found)
						{
							currentprojects.Add(newproj);
						}
					}
				}
				sr.Close();
			}
			using(StreamWriter sw=new StreamWriter(AppDataFolder + prefix + projectlistfile))
			{
				foreach(Projects proj in currentprojects)
				{
					sw.WriteLine(proj.name + "::" + proj.projectfolder);
				}
				sw.Close();
			}
		}
		catch
		{
			Debug.Log("The assets/projectlistfile could not be read > Possibly First visit");
		}
	}
	/// <summary>
	/// Adds the current project name and folder to the list unless that exact pair is already
	/// there, then rewrites the whole log. A failed write is only logged; the in-memory list keeps
	/// the new entry.
	/// </summary>
	public static void ProjectRegister()
	{
		if(currentprojects==null)
		{
			ProjectsRead();
		}
		string prefix=Path.DirectorySeparatorChar.ToString();
		Projects addproj=new Projects();
		addproj.name=CurProjectName;
		addproj.projectfolder=CurProjectFolder;
		bool found=false;
		foreach(Projects proj in currentprojects)
		{
			if(proj.name==addproj.name && proj.projectfolder==addproj.projectfolder)
			{
				found=true;
			}
		}
		if(!found)
		{
			currentprojects.Add(addproj);
		}

		try
		{
			using(StreamWriter sw=new StreamWriter(AppDataFolder + prefix + projectlistfile))
			{
				foreach(Projects proj in currentprojects)
				{
					sw.WriteLine(proj.name + "::" + proj.projectfolder);
				}
				sw.Close();
			}
		}
		catch
		{
			Debug.Log("error writing project to projectlist");
		}
	}
	/// <summary>
	/// Returns false without writing anything when the folder already exists. Otherwise it creates
	/// the folder, writes ProjectData.xml with the name and creation time, and appends a line to
	/// the log. If a later step throws, the folder created earlier is left in place.
	/// </summary>
	public static bool ProjectCreate(string name, string path)
	{
		bool cMade=false;
		if(!Directory.Exists(path))
		{
			try
			{
				Directory.CreateDirectory(path);
				char p=Path.DirectorySeparatorChar;
				using(StreamWriter sw=new StreamWriter(path + p + projectdatafile))
				{
					sw.WriteLine("<UnityProject>");
					sw.WriteLine("<Project_Name>" + name + "</Project_Name>");
					sw.WriteLine("<Project_Created>" + DateTime.Now + "</Project_Created>");
					sw.WriteLine("</UnityProject>");
					sw.Close();
				}
				using(StreamWriter sw=new StreamWriter(AppDataFolder + p + projectlistfile,true))
				{
					sw.WriteLine(name + "::" + path);
					sw.Close();
				}
				cMade=true;
			}
			catch
			{
				Debug.Log("error either creating directory/writing project file/writing to assets/projectlist file");
				cMade=false;
			}
		}
		return cMade;
	}
	public static bool ProjectSilentCreate(string name, string path, bool replace)
	{
		bool worked=false;
		InitPlatform();
		if(OS!=3)
		{
			// Folder names are lowercased, spaces become underscores, the listed punctuation
			// becomes spaces, and runs of whitespace collapse to one. For example, "My Car-2"
			// becomes "my_car-2" and then "my_car 2", giving the folder "my_car 2_(XProject)".
			string newName=name.ToLower();
			newName=newName.Replace(" ","_");
			string pattern = @"[\*/:<>?|""-]";
			string replacement = " ";
			Regex rgx = new Regex(pattern);
			newName=Regex.Replace(rgx.Replace(newName, replacement), @"\s+", " ");
			string m=Path.DirectorySeparatorChar.ToString();
			// With replace false, a taken folder gets a numeric suffix, such as "my_car
			// 2_1_(XProject)". With replace true and the folder already present, ProjectCreate
			// refuses and the call returns false.
			if(!replace)
			{
				newName=GenerateFolderName(path + m, newName, projectfolderamend);
			}
			// The unsanitized name is what gets stored in the data file and the log.
			worked=ProjectCreate(name, path + m + newName + projectfolderamend);
			if(worked)
			{
				// Loading the new ProjectData.xml takes the .xml branch of LoadHandle, which
				// builds the project object.
				FileIO.path=path + m + newName + projectfolderamend + m + projectdatafile;
				LoadHandle();
			}
			else
			{
				Debug.Log("Something went wrong in projectsilentcreate FileIO");
			}
		}
		return worked;
	}
	/// <summary>
	/// Builds the same sanitized folder name as ProjectSilentCreate and loads the project if the
	/// log lists it or its data file exists. Otherwise it creates the project with replace true,
	/// which fails if the folder exists without a data file.
	/// </summary>
	public static bool ProjectSilentLoad(string name, string path)
	{
		bool worked=false;
		InitPlatform();
		if(OS!=3)
		{
			string newName=name.ToLower();
			newName=newName.Replace(" ","_");
			string pattern = @"[\*/:<>?|""-]";
			string replacement = " ";
			Regex rgx = new Regex(pattern);
			newName=Regex.Replace(rgx.Replace(newName, replacement), @"\s+", " ");
			string m=Path.DirectorySeparatorChar.ToString();
			if(currentprojects==null)
			{
				ProjectsRead();
			}
			bool found=false;
			foreach(Projects proj in currentprojects)
			{
				if(proj.name==name && proj.projectfolder==path + m + newName + projectfolderamend)
				{
					found=true;
				}
			}
			if(found || File.Exists(path + m + newName + projectfolderamend + m + projectdatafile))
			{
				FileIO.path=path + m + newName + projectfolderamend + m + projectdatafile;
				LoadHandle();
				worked=true;
			}
			else
			{
				worked=ProjectSilentCreate(name, path, true);
			}
		}
		return worked;
	}
	/// <summary>
	/// Writes each object's MeshFilter mesh into the project's mesh folder, and also writes its
	/// MeshCollider mesh when that mesh has a different name. Each object needs a MeshFilter, and
	/// CurProjectFolder must already point at an open project.
	/// </summary>
	public static void SaveMeshesToProject(GameObject[] gos, bool replace)
	{
		string m=Path.DirectorySeparatorChar.ToString();
		if(!Directory.Exists(CurProjectFolder + m + projectmeshfolder))
		{
			Directory.CreateDirectory(CurProjectFolder + m + projectmeshfolder);
		}
		if(!Directory.Exists(CurProjectFolder + m + projecttexturefolder))
		{
			Directory.CreateDirectory(CurProjectFolder + m + projecttexturefolder);
		}
		foreach(GameObject go in gos)
		{
			bool mcol=false;
			Mesh ms=go.GetComponent<MeshFilter>().mesh;
			if(go.GetComponent<MeshCollider>()!=null)
			{
				// A collider mesh with the same name as the render mesh is treated as the same
				// mesh and is not written a second time.
				if(go.GetComponent<MeshCollider>().sharedMesh.name==ms.name)
				{
					mcol=false;
				}
				else
				{
					mcol=true;
				}
			}
			string newName=ms.name;
			if(!replace)
			{
				newName=GenerateFileName(CurProjectFolder + m + projectmeshfolder + m, newName, projectmeshext);
			}
			ProjectModelSave.WriteMesh(ms, CurProjectFolder + m + projectmeshfolder + m + newName + projectmeshext);
			// The mesh is renamed to the file name it was saved under, so its name matches the
			// stored file even after a numeric suffix was added.
			go.GetComponent<MeshFilter>().mesh.name=newName;
			if(mcol)
			{
				Mesh ms2=go.GetComponent<MeshCollider>().sharedMesh;
				newName=ms2.name;
				if(!replace)
				{
					newName=GenerateFileName(CurProjectFolder + m + projectmeshfolder + m, newName, projectmeshext);
				}
				ProjectModelSave.WriteMesh(ms2, CurProjectFolder + m + projectmeshfolder + m + newName + projectmeshext);
				go.GetComponent<MeshCollider>().sharedMesh.name=newName;
			}
		}
	}
	public static void SaveTextureToProject(Texture2D ct, bool replace)
	{
		Texture2D[] Textures=new Texture2D[]{ct};
		SaveTexturesToProject(Textures, replace);
	}
	/// <summary>
	/// Saves each texture as a PNG named after the texture, adding a numeric suffix when replace is
	/// false and the file already exists.
	/// </summary>
	public static void SaveTexturesToProject(Texture2D[] textures, bool replace)
	{
		string m=Path.DirectorySeparatorChar.ToString();
		if(!Directory.Exists(CurProjectFolder + m + projecttexturefolder))
		{
			Directory.CreateDirectory(CurProjectFolder + m + projecttexturefolder);
		}
		foreach(Texture2D t in textures)
		{
			string newName=t.name;
			if(!replace)
			{
				newName=GenerateFileName(CurProjectFolder + m + projecttexturefolder + m, newName, ".png");
			}
			ProjectModelSave.WriteTexture(t, CurProjectFolder + m + projecttexturefolder + m + newName + ".png");
		}
	}

	/// <summary>
	/// The browser offers only .obj and .dae. When a path is already set, it is dispatched at once
	/// and then cleared; a file of an unhandled type is dropped with just a log message.
	/// </summary>
	public static void Load3d()
	{
		if(!GUIisActive)
		{
			InitPlatform();
			if(path==string.Empty)
			{
				GUIno=0;
				FileExt="*.obj,*.dae";
				FBTitle="Import 3D Object / Mesh";
				InitGUI();
			}
			else
			{
				LoadHandle();
				path=string.Empty;
			}
		}
	}
	public static void Load3d(string _path)
	{
		path=_path;
		Load3d();
	}
	public static void Load3d(bool _makecol)
	{
		MakeCollider=_makecol;
		Load3d();
	}
	public static void Load3d(bool _makecol, bool _save)
	{
		MakeCollider=_makecol;
		SaveToProject=CheckSave(_save);
		Load3d();
	}
	/// <summary>
	/// Only the overloads that take a callback set isCallback, so any other overload leaves earlier
	/// callback state as it is.
	/// </summary>
	public static void Load3d(bool _makecol, bool _save, LoadCallback usercallback)
	{
		_CurLoadCallBack=usercallback;
		isCallback=true;
		MakeCollider=_makecol;
		SaveToProject=CheckSave(_save);
		Load3d();
	}
	public static void Load3d(string _path, bool _makecol, bool _save)
	{
		path=_path;
		MakeCollider=_makecol;
		SaveToProject=CheckSave(_save);
		Load3d();
	}
	public static void Load3d(string _path, bool _makecol, bool _save, LoadCallback usercallback)
	{
		_CurLoadCallBack=usercallback;
		isCallback=true;
		path=_path;
		MakeCollider=_makecol;
		SaveToProject=CheckSave(_save);
		Load3d();
	}

	/// <summary>
	/// Chooses a loader from the lowercased extension. OBJ and DAE files get a new GameObject named
	/// after the file, placed under ProjectGO when a project is open, and a loader component that
	/// receives the path and the collider and save flags. The loader's own work happens outside
	/// this method, so until Loaded runs LSHisActive blocks further loads.
	/// </summary>
	public static void LoadHandle()
	{
		if(!LSHisActive)
		{
			LSHisActive=true;
			GameObject go;
			bool set=false;
			switch(Path.GetExtension(path).ToLower())
			{
			case(".obj"):
				errorLoaded=false;
				go=new GameObject(Path.GetFileNameWithoutExtension(path));
				if(isProject)
				{
					go.transform.parent=ProjectGO.transform;
				}
				go.AddComponent<OBJ>();
				OBJ objload=go.GetComponent<OBJ>();
				objload.objPath=path;
				objload.MakeCollider=MakeCollider;
				objload.SaveToProject=SaveToProject;
				set=true;
				break;

			case(".dae"):
				errorLoaded=false;
				go=new GameObject(Path.GetFileNameWithoutExtension(path));
				if(isProject)
				{
					go.transform.parent=ProjectGO.transform;
				}
				go.AddComponent<DAE>();
				DAE daeload=go.GetComponent<DAE>();
				daeload.objPath=path;
				daeload.MakeCollider=MakeCollider;
				daeload.SaveToProject=SaveToProject;
				set=true;
				break;

			case(".xml"):
				// Only a file named exactly ProjectData.xml opens a project; it destroys any
				// current project object and builds a new one. Other .xml files count as
				// unhandled.
				if(Path.GetFileName(path)==projectdatafile)
				{
					if(isProject)
					{
						Destroy(ProjectGO);
						ProjectGO=new GameObject("Project:Loading");
					}
					else
					{
						ProjectGO=new GameObject("Project:Loading");
					}
					ProjectGO.AddComponent<ProjectLoad>();
					ProjectLoad projectload=ProjectGO.GetComponent<ProjectLoad>();
					projectload.PrjPath=path;
					set=true;
				}
				else
				{
					set=false;
				}
				break;

			case(".jpg"):
				set=false;
				break;

			case(".png"):
				set=false;
				break;

			case(".ogg"):
				set=false;
				break;

			case(".mp3"):
				set=false;
				break;

			case(".wav"):
				set=false;
				break;

			case(".ogv"):
				set=false;
				break;

			case(".mp4"):
				set=false;
				break;

			case(".wmv"):
				set=false;
				break;
			}
			// Unhandled types release the load lock and clear the callback right away, since no
			// loader exists that could call Loaded.
			if(!set)
			{
				Debug.Log("A Load Handler for this file type does not yet exist");
				isCallback=false;
				_CurLoadCallBack=null;
				LSHisActive=false;
			}
		}
	}

	/// <summary>
	/// Completion point for a load. It runs the callback only on success, always clears the path,
	/// flags and lock so the next load can start, and records failure in errorLoaded.
	/// </summary>
	public static void Loaded(bool success)
	{
		if(success)
		{
			if(isCallback)
			{
				_CurLoadCallBack(LastLoaded);
				_CurLoadCallBack=null;
			}
		}
		path=string.Empty;
		isCallback=false;
		LSHisActive=false;
		MakeCollider=false;
		SaveToProject=false;
		errorLoaded=!success;
	}

	public static void CloseGUI()
	{
		if(GUIisActive)
		{
			Destroy(GuiGO);
			GUIisActive=false;
			// While a load is running, its path and flags are kept because the loader still needs
			// them.
			if(!LSHisActive)
			{
				path=string.Empty;
				MakeCollider=false;
				SaveToProject=false;
			}
			LOCKMOUSE=false;
		}
	}

	public static string ResolvePath(string filepath, string basepath, bool wwwload)
	{
		string pathout=string.Empty;
		if(OS==3 || basepath.Contains("http://"))
		{
			pathout=basepath + filepath;
		}
		else
		{
			filepath=filepath.Replace("file://",string.Empty);
			filepath=filepath.Replace("file:\\",string.Empty);
			basepath=basepath.Replace("file://",string.Empty);
			basepath=basepath.Replace("file:\\",string.Empty);
			string p=Path.DirectorySeparatorChar.ToString();
			string p2;
			if(p=="\\")
			{
				p2="/";
			}
			else
			{
				p2="\\";
			}
			filepath=filepath.Replace(p2,p);

			if(File.Exists(basepath + filepath))
			{
				pathout=basepath + filepath;
			}
			else
			{
				if(File.Exists(basepath + p + filepath))
				{
					pathout=basepath + p + filepath;
				}
				else if(File.Exists(filepath))
				{
					pathout=filepath;
				}
				else
				{
					// The search joins shorter and shorter prefixes of the base path with longer
					// and longer suffixes of the file path. With base "/home/u/docs" and file
					// "p/ProjectData.xml" it tries "/home/u/ProjectData.xml", then
					// "/home/u/p/ProjectData.xml", then "/home/ProjectData.xml", and so on.
					string[] split1=filepath.Split(p.ToCharArray());
					string[] split2=basepath.Split(p.ToCharArray());

					bool found=false;
					for(int i=split2.Length-1; i>=0; i--)
					{
						for(int i2=split1.Length-1; i2>=0; i2--)
						{
							if(!found)
							{
								StringBuilder out1=new StringBuilder();
								for(int i3=0; i3<i; i3++)
								{
									out1.Append(split2[i3]).Append(p);
								}
								for(int i3=i2; i3<split1.Length; i3++)
								{
									out1.Append(split1[i3]).Append(p);
								}
								// Drops the separator appended after the last segment.
								out1.Remove(out1.Length-1,1);
								if(File.Exists(out1.ToString()))
								{
									found=true;
									pathout=out1.ToString();
									break;
								}
							}
						}
						if(found)
						{
							break;
						}
					}
				}
			}
			if(wwwload)
			{
				pathout="file://" + pathout;
			}
		}
		return(pathout);
	}

	/// <summary>
	/// Saving is enabled only when it was requested, the platform is not the web player, and a
	/// project is open.
	/// </summary>
	private static bool CheckSave(bool _save)
	{
		if(_save)
		{
			if(OS==3)
			{
				return false;
			}
			else
			{
				if(!isProject)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Adds "_1", "_2" and so on to the original name until basefolder+name+amend is not an
	/// existing directory. Each attempt replaces the previous suffix rather than stacking another
	/// one.
	/// </summary>
	private static string GenerateFolderName(string basefolder, string foldername, string amend)
	{
		string newFolderName=foldername;
		int no=1;
		bool check=true;
		while(check)
		{
			if(Directory.Exists(basefolder + newFolderName + amend))
			{
				newFolderName=foldername + "_" + no.ToString();
				no=no+1;
			}
			else
			{
				check=false;
			}
		}
		return(newFolderName);
	}

	/// <summary>
	/// Same numbering for files: with rock.mesh and rock_1.mesh present, "rock" becomes "rock_2".
	/// </summary>
	private static string GenerateFileName(string basefolder, string origname, string ext)
	{
		string newname=origname;
		int no=1;
		bool check=true;
		while(check)
		{
			if(File.Exists(basefolder + newname + ext))
			{
				newname=origname + "_" + no.ToString();
				no=no+1;
			}
			else
			{
				check=false;
			}
		}
		return(newname);
	}

	/// <summary>
	/// The FileGUI component on the new object is the browser; the flag and LOCKMOUSE stay set
	/// until CloseGUI.
	/// </summary>
	private static void InitGUI()
	{
		if(!GUIisActive)
		{
			GuiGO=new GameObject("BrowserGUI");
			GuiGO.AddComponent<FileGUI>();
			GUIisActive=true;
			LOCKMOUSE=true;
		}
	}

	/// <summary>
	/// Runs once. A platform that is not listed leaves OS at its previous value, 0 by default,
	/// which counts as a desktop platform. Non-web platforms browse from the user's Documents
	/// folder and fall back to the app data folder if that lookup throws.
	/// </summary>
	private static void InitPlatform()
	{
		if(!Init)
		{
			AppDataFolder=Application.dataPath;
			switch(Application.platform)
			{
			case(RuntimePlatform.WindowsPlayer):
				OS=0;
				break;
			case(RuntimePlatform.WindowsEditor):
				OS=0;
				break;
			case(RuntimePlatform.OSXDashboardPlayer):
				OS=1;
				break;
			case(RuntimePlatform.OSXPlayer):
				OS=1;
				break;
			case(RuntimePlatform.OSXEditor):
				OS=1;
				break;
			case(RuntimePlatform.IPhonePlayer):
				OS=2;
				break;
			case(RuntimePlatform.XBOX360):
				OS=2;
				break;
			case(RuntimePlatform.PS3):
				OS=2;
				break;
			case(RuntimePlatform.Android):
				OS=2;
				break;

			case(RuntimePlatform.WindowsWebPlayer):
				OS=3;
				break;
			case(RuntimePlatform.OSXWebPlayer):
				OS=3;
				break;
			}
			if(OS<3)
			{
				try
				{
					PFolder=Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
					RootDir=Path.GetPathRoot(PFolder);
					location=PFolder;
				}
				catch
				{
					PFolder=string.Empty;
					RootDir="/";
					location=AppDataFolder;
				}
			}
			else
			{
				PFolder=string.Empty;
				RootDir="/";
				location=AppDataFolder;
			}
			dI=new DirectoryInfo(location);
			Init=true;
		}
	}
}
