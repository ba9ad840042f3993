using System.IO; //This gives access to the file system
using System.Collections.Generic; //The use of Lists is dependent on having access to this namespace

using UnityEngine; //This gives access to all of the Unity scripting functionality

//FileIO GUI Layout
//
//GUI Explorer-alike - DONE:
//-Shows an explorer style interface to browse files and folders.

public class FileGUI : MonoBehaviour
{
	//FileBrowser graphics.
	GUISkin FileIO_Skin;
	Texture2D Icn_ProjectLoad;
	Texture2D Icn_Folder;
	Texture2D Icn_SmallFolder;
	Texture2D Icn_ParentFolder;
	Texture2D Icn_File, Icn_File_Project, Icn_File_3d, Icn_File_Image, Icn_File_Movie, Icn_File_Audio;
	Texture2D Icon;

	//FileBrowser GUI.
	public int DialogueWidth = 600;
	public int DialogueHeight = 384;
	Vector2 scrollPosition = Vector2.zero;
	Rect DialogueBox;

	//FileBrowser Data.
	List<string> extnList = new List<string>();
	string showext;
	string[] drives;
	List<string> validdrives = new List<string>();
	bool drivelevel = false;
	DirectoryInfo oldDI;
	string sep;

	string newprojectname = string.Empty;
	string err = string.Empty;

	// Use this for initialization
	void Start ()
	{
		newprojectname = string.Empty;
		err = string.Empty;
		sep = Path.DirectorySeparatorChar.ToString();
		FileIO_Skin = (GUISkin)Resources.Load("FileIO_Skin");
		Icn_ProjectLoad = (Texture2D)Resources.Load("FILEIO_ProjectLoadLogo_img");
		Icn_Folder = (Texture2D)Resources.Load("FILEIO_folder_img");
		Icn_SmallFolder = (Texture2D)Resources.Load("FILEIO_folder_s_img");
		Icn_ParentFolder = (Texture2D)Resources.Load("FILEIO_folder_ps_img");
		Icn_File = (Texture2D)Resources.Load("FILEIO_file_img");
		Icn_File_Project = (Texture2D)Resources.Load("FILEIO_file_project_img");
		Icn_File_3d = (Texture2D)Resources.Load("FILEIO_file_3d_img");
		Icn_File_Image = (Texture2D)Resources.Load("FILEIO_file_art_img");
		Icn_File_Movie = (Texture2D)Resources.Load("FILEIO_file_movie_img");
		Icn_File_Audio = (Texture2D)Resources.Load("FILEIO_file_sound_img");
		Icon = Icn_File;

		// Centred once from the screen size at Start. Example: 1920x1080 gives x 660, y 348.
		DialogueBox = new Rect((Screen.width/2)-(DialogueWidth/2),(Screen.height/2)-(DialogueHeight/2),DialogueWidth,DialogueHeight);

		//Extension Description.
		string elist = FileIO.FileExt;
		// Example: "*.obj,*.png" is shown as " .obj / .png".
		showext = elist.Replace("*", " ");
		showext = showext.Replace(",", " /");

		//Extension List.
		string[] exts = elist.Split(',');

		//Add extensions list to List<string>.
		foreach(string tmpext in exts)
		{
			//Add all in, all lower case if Windows
			extnList.Add(tmpext.ToLower());
			// When FileIO.OS is 0, an upper-case copy is added too, and FileSelector's listed
			// check removes the duplicates. An extension with no letters is added once.
			if(FileIO.OS == 0 && tmpext.ToUpper() != tmpext.ToLower())
			{
				//All to upper for Windows also
				extnList.Add(tmpext.ToUpper());     
			}
		}
	}


	void OnGUI ()
	{
		GUI.skin = FileIO_Skin;

		// Register the window. Notice the 3rd parameter
		DialogueBox = GUI.Window(0,DialogueBox,Display,string.Empty);
	}
	
	/*
		METHODS
	*/
	//This is a handler for GUIno to fill in the Window
	void Display(int windowID)
	{
		//Position relative 10,10 to Window - put contents within here
		GUILayout.BeginArea(new Rect(10,10,DialogueWidth-20, DialogueHeight-20));
		//Pick GUI to display
		switch(FileIO.GUIno)
		{
		case 0:
			// Once path is set and exists, the file is loaded and the window closed on the next
			// GUI pass.
			if(FileIO.path == string.Empty)
				FileIO.path = FileSelector(FileIO.FileExt);
			else if(File.Exists(FileIO.path))
			{
				FileIO.LoadHandle ();
				FileIO.CloseGUI();
			}
			break;
		case 1:
			if(FileIO.path == string.Empty)
				FileIO.path = ProjectBrowser();
			else if(File.Exists(FileIO.path))
			{
				FileIO.LoadHandle ();
				FileIO.CloseGUI();
			}
				break;
		case 2:
			ProjectCreateSelector();
			break;
		case 3:
			if(FileIO.path == string.Empty)
				FileIO.path = ProjectBrowseSelector();
			else if(File.Exists(FileIO.path))
			{
				FileIO.LoadHandle ();
				FileIO.CloseGUI();
			}				
			break;
		}
		//Done, finish Window
		GUILayout.EndArea();

		//Allow window to be dragged
		GUI.DragWindow();
	}

	/// <summary>
	/// Returns the chosen file's full path, or empty while nothing has been chosen. Display calls
	/// it again on every GUI pass.
	/// </summary>
	string FileSelector(string FileExt)
	{
		//Display Icon and Message
		GUI.Box(new Rect(0,0,64,64), Icn_Folder);
		GUI.Label(new Rect(64,0,DialogueWidth-114, 64), FileIO.FBTitle);
		
		//Display Current Path
		if(!drivelevel)
			GUI.TextField(new Rect(50,64,430,32),"Path: " + FileIO.dI.FullName);
		else
			GUI.TextField(new Rect(50,64,430,32),"Connected Storage: ");
		
		if(GUI.Button(new Rect(485,64,32,32), Icn_ParentFolder))
		{
			// Going up stops at RootDir; from there the button lists drives instead.
			if(FileIO.dI.FullName != FileIO.RootDir && !drivelevel)
				OpenDir(FileIO.dI.Parent);
			else
			{
				//At Root dir - drives throw exceptions, so need to run checks
				drivelevel = true;

				//Get all active drives
				drives = Directory.GetLogicalDrives();

				//Reset valid drive list.
				validdrives = new List<string>();

				foreach(string s in drives)
				{
					// A drive is kept only if its folders can be listed. FileIO.dI is restored
					// after each attempt, so the current folder doesn't change.
					bool drivecheck;

					//Try
					try
					{
						//Store old working Dir
						oldDI = FileIO.dI;
						//Check for Dirs
						FileIO.dI = new DirectoryInfo(s);
						FileIO.dI.GetDirectories();
						//Set validated true
						drivecheck = true;
					}
					//On fail
					catch
					{
						//Set validated false
						drivecheck = false;
					}
					//Restore Dir
					FileIO.dI = oldDI;

					//Add to valid drives if able
					if(drivecheck)
						validdrives.Add(s);
				}
			}
		}
		
		//Set GUIStyle
		GUI.Box(new Rect(50,105,DialogueWidth-112,DialogueHeight-176), string.Empty, "BrowserFileBox");
		//Store scroll interface position
		GUILayout.BeginArea(new Rect(60,107,DialogueWidth-100,DialogueHeight-179));
		//Start Scrolling view
		scrollPosition = GUILayout.BeginScrollView(scrollPosition);

		if(!drivelevel)
		{
		    //Folders
		    foreach(DirectoryInfo df in FileIO.dI.GetDirectories())
		    {
				//If project
				if(File.Exists(df.FullName + sep + FileIO.projectdatafile))
				{
					if(GUILayout.Button(new GUIContent(df.Name, Icn_File_Project), "BrowserItem"))
					{
						OpenDir(df);
					}
				}
				else
				{
					if(GUILayout.Button(new GUIContent(df.Name, Icn_SmallFolder), "BrowserItem"))
					{
						OpenDir(df);
					}
		    	}
		    }


			//Files of matching defined extension
			List<string> listed = new List<string>();
			foreach(string ext in extnList)
			{
				// The icon is picked per extension before that extension's files are listed.
				GetIcon(ext);
				
				foreach(FileInfo fi in FileIO.dI.GetFiles(ext))
				{
					//Once only: a case-insensitive file system matches both cases
					if(listed.Contains(fi.FullName))
						continue;
					listed.Add(fi.FullName);
					if(GUILayout.Button(new GUIContent(fi.Name, Icon), "BrowserItem"))
					{
						// Returning mid-layout must close the scroll view and area first, so the
						// Begin/End pairs still match.
						GUILayout.EndScrollView();
						GUILayout.EndArea();
						return fi.FullName;
					}
				}
			}
		}
		else
		{
			//Drives
			foreach(string ds in validdrives)
			{
			    if(GUILayout.Button(new GUIContent(ds, Icn_SmallFolder), "BrowserItem"))
				{
					oldDI = FileIO.dI;
					FileIO.dI = new DirectoryInfo(ds);
					FileIO.dI.GetDirectories();
					// The chosen drive's root becomes RootDir, so going up stops there next time.
					FileIO.RootDir = FileIO.dI.Root.ToString();
					drivelevel = false;
		        }
		    }
		}
		
		//End scroll
		GUILayout.EndScrollView();
		//Store scroll
		GUILayout.EndArea();
		
		//Footer
		GUI.Label(new Rect(50,DialogueHeight-60,DialogueWidth-100,40), "Files of type: " + showext, "BrowserExtList");

		//Cancel button
		if(GUI.Button(new Rect(DialogueWidth-120,DialogueHeight-60,80,40), "Cancel", "BrowserRoundButton"))
		{
			//End GUI
			FileIO.CloseGUI();
		}

		//return string
		return string.Empty;
		
	}

	string ProjectBrowser()
	{
		//Display Icon and Message
		GUI.Box(new Rect(60,20,64,64), Icn_ProjectLoad);
		GUI.Label(new Rect(124,20,DialogueWidth-114, 64), FileIO.FBTitle);

		//Project Browser
		//Set GUIStyle for Browser area
		GUI.Box(new Rect(60,105,DialogueWidth-174,DialogueHeight-236), string.Empty, "BrowserFileBox");
		//Store scroll interface position
		GUILayout.BeginArea(new Rect(80,107,DialogueWidth-174,DialogueHeight-239));
		//Start Scrolling view
		scrollPosition = GUILayout.BeginScrollView(scrollPosition);
		foreach(string ext in extnList)
		{
			GetIcon(ext);

			foreach(FileIO.Projects LocalProject in FileIO.currentprojects)
			{
				if(GUILayout.Button(new GUIContent(LocalProject.name, Icn_File_Project), "BrowserItem"))
				{
					GUILayout.EndScrollView();
					GUILayout.EndArea();
					// A project is opened through the data file inside its folder.
					return LocalProject.projectfolder + sep + FileIO.projectdatafile;
				}
			}
		}
		//End scroll
		GUILayout.EndScrollView();
		//End Browser GUIStyle capture.
		GUILayout.EndArea();

		if(GUI.Button(new Rect(65,DialogueHeight-120,120,40), "Create New", "BrowserRoundButton"))
		{
			FileIO.GUIno = 2;
		}
		if(GUI.Button(new Rect(185,DialogueHeight-120,120,40), "Find Existing", "BrowserRoundButton"))
		{
			FileIO.GUIno = 3;
		}
		//Cancel button - CANNOT IF NO PROJECTS LOADED
		if(FileIO.isProject &&  GUI.Button(new Rect(DialogueWidth-120,DialogueHeight-120,80,40), "Cancel", "BrowserRoundButton"))
		{
			//End GUI
			FileIO.CloseGUI();
		}

		return string.Empty;
	}

	string ProjectCreateSelector()
	{
		//Display Icon and Message
		GUI.Box(new Rect(0,0,64,64), Icn_Folder);
		GUI.Label(new Rect(64,0,DialogueWidth-114, 64), "Create New Project");

		//Instruct User
		GUI.Label(new Rect(50,54,DialogueWidth-50,40), "Browse to the directory where the project should be created:", "BrowserExtList");

		
		//Display Current Path
		if(!drivelevel)
			GUI.TextField(new Rect(50,84,430,32),"Path: " + FileIO.dI.FullName);
		else
			GUI.TextField(new Rect(50,84,430,32),"Connected Storage: ");
		
		if(GUI.Button(new Rect(485,84,32,32), Icn_ParentFolder))
		{
			if(FileIO.dI.FullName != FileIO.RootDir && !drivelevel)
				OpenDir(FileIO.dI.Parent);
			else
			{
				//At Root dir - drives throw exceptions, so need to run checks
				drivelevel = true;
				
				//Get all active drives
				drives = Directory.GetLogicalDrives();
				
				//Reset valid drive list.
				validdrives = new List<string>();
				
				foreach(string s in drives)
				{
					bool drivecheck;
					
					//Try
					try
					{
						//Store old working Dir
						oldDI = FileIO.dI;
						//Check for Dirs
						FileIO.dI = new DirectoryInfo(s);
						FileIO.dI.GetDirectories();
						//Set validated true
						drivecheck = true;
					}
						//On fail
					catch
					{
						//Set validated false
						drivecheck = false;
					}
					//Restore Dir
					FileIO.dI = oldDI;
					
					//Add to valid drives if able
					if(drivecheck)
						validdrives.Add(s);
				}
			}
		}
		
		//Set GUIStyle
		GUI.Box(new Rect(50,125,DialogueWidth-112,DialogueHeight-236), string.Empty, "BrowserFileBox");

		//Store scroll interface position
		GUILayout.BeginArea(new Rect(60,127,DialogueWidth-100,DialogueHeight-239));
		//Start Scrolling view
		scrollPosition = GUILayout.BeginScrollView(scrollPosition);
		
		if(!drivelevel)
		{
			//Folders
			foreach(DirectoryInfo df in FileIO.dI.GetDirectories())
			{
				//If project
				if(File.Exists(df.FullName + sep + FileIO.projectdatafile))
				{
					// While creating, a project folder cannot be entered; its button does nothing.
					GUILayout.Button(new GUIContent(df.Name, Icn_File_Project), "BrowserItem");
				}
				else
				{
					if(GUILayout.Button(new GUIContent(df.Name, Icn_SmallFolder), "BrowserItem"))
					{
						OpenDir(df);
					}
				}
			}
		}
		else
		{
			//Drives
			foreach(string ds in validdrives)
			{
			    if(GUILayout.Button(new GUIContent(ds, Icn_SmallFolder), "BrowserItem"))
				{
					oldDI = FileIO.dI;
					FileIO.dI = new DirectoryInfo(ds);
					FileIO.dI.GetDirectories();
					FileIO.RootDir = FileIO.dI.Root.ToString();
					drivelevel = false;
		        }
		    }
		}
		
		//End scroll
		GUILayout.EndScrollView();
		//Store scroll
		GUILayout.EndArea();

		GUI.Label(new Rect(50,275,DialogueWidth-50,40), "Enter a unique name for the project:", "BrowserExtList");
		//This sets up the user project name input
		newprojectname = GUI.TextField(new Rect(50,305,340,32), newprojectname, 100);

		//Create button, which validates the new project name entered and creates project if OK.
		if(GUI.Button(new Rect(DialogueWidth-200,305,80,40), "Create", "BrowserRoundButton"))
		{
			//Check for valid project name and create
			string bname = newprojectname.ToLower ();
			bname = bname.Replace (" ","_");
			err = string.Empty;
			// The empty check happens before projectfolderamend is appended.
			if(bname != string.Empty)
			{
				//Global folder amend
				bname = bname + FileIO.projectfolderamend;

				//Check for illegal characters
				if(bname.IndexOfAny(" \\ / : * ? \" < > | ' ".ToCharArray()) < 0)
				{
					//Assuming that the .Net Framework is installed, use System.IO.Directory.Exists(string path) to validate these folder names.
					if(Directory.Exists (FileIO.dI.FullName + sep + bname))
					{
						//Feedback to user
						err = "Folder with this project name already exists!";
					}
					else
					{
						//Create project.
						FileIO.ProjectCreate(newprojectname, FileIO.dI.FullName + sep + bname);
						
						// The path points at the new project's data file so it can be loaded
						// immediately.
						FileIO.path = FileIO.dI.FullName + sep + bname + sep + FileIO.projectdatafile;
						
						//Close
						FileIO.LoadHandle ();
						FileIO.CloseGUI();
					}
				}
				else
				{
					//Feedback to user
					err = "Please remove these \\ / : * ? \" < > | ' symbols from project name!";
				}
			}
			else
			{
				//Feedback to user
				err = "Please enter a name for this project!";
			}
		}
		//Display any errors preventing load
		if(err != string.Empty)
			GUI.Label(new Rect(50,335,DialogueWidth-50,40), err, "BrowserErrorText");

		//Cancel button
		if(GUI.Button(new Rect(DialogueWidth-120,305,80,40), "Cancel", "BrowserRoundButton"))
		{
			//Return to Project Browser
			FileIO.GUIno = 1;
		}
		
		return string.Empty;
	}

	string ProjectBrowseSelector()
	{
		//Display Icon and Message
		GUI.Box(new Rect(0,0,64,64), Icn_Folder);
		GUI.Label(new Rect(64,0,DialogueWidth-114, 64), "Find Existing Project");

		//Display Current Path
		if(!drivelevel)
			GUI.TextField(new Rect(50,64,430,32),"Path: " + FileIO.dI.FullName);
		else
			GUI.TextField(new Rect(50,64,430,32),"Connected Storage: ");
		
		if(GUI.Button(new Rect(485,64,32,32), Icn_ParentFolder))
		{
			if(FileIO.dI.FullName != FileIO.RootDir && !drivelevel)
				OpenDir(FileIO.dI.Parent);
			else
			{
				//At Root dir - drives throw exceptions, so need to run checks
				drivelevel = true;
				
				//Get all active drives
				drives = Directory.GetLogicalDrives();
				
				//Reset valid drive list.
				validdrives = new List<string>();
				
				foreach(string s in drives)
				{
					bool drivecheck;
					
					//Try
					try
					{
						//Store old working Dir
						oldDI = FileIO.dI;
						//Check for Dirs
						FileIO.dI = new DirectoryInfo(s);
						FileIO.dI.GetDirectories();
						//Set validated true
						drivecheck = true;
					}
						//On fail
					catch
					{
						//Set validated false
						drivecheck = false;
					}
					//Restore Dir
					FileIO.dI = oldDI;
					
					//Add to valid drives if able
					if(drivecheck)
						validdrives.Add(s);
				}
			}
		}

		//Set GUIStyle
		GUI.Box(new Rect(50,105,DialogueWidth-112,DialogueHeight-176), string.Empty, "BrowserFileBox");

		//Store scroll interface position
		GUILayout.BeginArea(new Rect(60,107,DialogueWidth-100,DialogueHeight-179));
		//Start Scrolling view
		scrollPosition = GUILayout.BeginScrollView(scrollPosition);
		
		if(!drivelevel)
		{
			//Folders
			foreach(DirectoryInfo df in FileIO.dI.GetDirectories())
			{
				//If project
				if(File.Exists(df.FullName + sep + FileIO.projectdatafile))
				{
					if(GUILayout.Button(new GUIContent(df.Name, Icn_File_Project), "BrowserItem"))
					{
						GUILayout.EndScrollView();
						GUILayout.EndArea();
						// Unlike FileSelector, clicking a project folder here returns its data
						// file.
						return df.FullName + sep + FileIO.projectdatafile;
					}
				}
				else
				{
					if(GUILayout.Button(new GUIContent(df.Name, Icn_SmallFolder), "BrowserItem"))
					{
						OpenDir(df);
					}
				}
			}
		}
		else
		{
			//Drives
			foreach(string ds in validdrives)
			{
			    if(GUILayout.Button(new GUIContent(ds, Icn_SmallFolder), "BrowserItem"))
				{
					oldDI = FileIO.dI;
					FileIO.dI = new DirectoryInfo(ds);
					FileIO.dI.GetDirectories();
					FileIO.RootDir = FileIO.dI.Root.ToString();
					drivelevel = false;
		        }
		    }
		}
		
		//End scroll
		GUILayout.EndScrollView();
		//Store scroll
		GUILayout.EndArea();
		
		//Cancel button
		if(GUI.Button(new Rect(DialogueWidth-120,DialogueHeight-60,80,40), "Cancel", "BrowserRoundButton"))
		{
			//Return to Project Browser
			FileIO.GUIno = 1;
		}
		
		return string.Empty;
	}

	//Enter a folder only if it can be listed (a folder without read permission throws)
	void OpenDir(DirectoryInfo df)
	{
		// On failure the current folder stays unchanged.
		try
		{
			df.GetDirectories();
			FileIO.dI = df;
		}
		catch
		{
		}
	}

	void GetIcon(string ext)
	{
		bool iconmatch = false;

		//Find match in switch, but can safely allow to fall thru to default if none found:
		switch(ext.ToLower())
		{
		//3D Model Files
		case "*.obj":
			Icon = Icn_File_3d;
			iconmatch = true;
			break;
		case "*.dae":
			Icon = Icn_File_3d;
			iconmatch = true;
			break;
			
			//Image Files
		case "*.jpg":
			Icon = Icn_File_Image;
			iconmatch = true;
			break;
		case "*.png":
			Icon = Icn_File_Image;
			iconmatch = true;
			break;

			//Audio/Sound Files
		case "*.ogg":
			Icon = Icn_File_Audio;
			iconmatch = true;
			break;
		case "*.mp3":
			Icon = Icn_File_Audio;
			iconmatch = true;
			break;
		case "*.wav":
			Icon = Icn_File_Audio;
			iconmatch = true;
			break;

			//Movie/Video Files
		case "*.ogv":
			Icon = Icn_File_Movie;
			iconmatch = true;
			break;
		case "*.mp4":
			Icon = Icn_File_Movie;
			iconmatch = true;
			break;
		case "*.wmv":
			Icon = Icn_File_Movie;
			iconmatch = true;
			break;
		}
		//Fallthru if undefined
		if(iconmatch == false)
		{
			Icon = Icn_File;
		}
	}
}
