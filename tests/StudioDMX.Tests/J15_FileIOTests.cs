/*
 * Tests FileIO projects and model loading. A silent create writes ProjectData.xml with the name,
 * adds a "name::folder" line to CurrentProjects.log and makes the folder current. Loading a model
 * then stores its meshes as .mesh files, and a silent load rebuilds them into LastLoaded. A
 * project missing from the list still opens from its folder and skips a truncated mesh file beside
 * an intact 32-bit one. An unreadable model sets errorLoaded without a callback, and the GUI
 * browsers open and close without logging errors.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;

public class J15_FileIOTests
{
    [Fact]
    public void LeProjetCreeGardeLesMeshesDuModeleChargeEtLesRelit()
    {
        Scene.Construire();
        string dossier = J12_ImportTests.Dossier("j15", "piece.obj", J12_ImportTests.Obj);
        // The folder name comes from the project name: "Ma Salle" becomes ma_salle_(XProject), as
        // the assertions show.
        string projet = dossier + "/ma_salle_(XProject)";
        Assert.True(FileIO.ProjectSilentCreate("Ma Salle", dossier, false));
        Host.Frame();
        Assert.Contains("<Project_Name>Ma Salle</Project_Name>", File.ReadAllText(projet + "/ProjectData.xml"));
        Assert.Contains("Ma Salle::" + projet, File.ReadAllLines(Application.dataPath + "/CurrentProjects.log"));
        Assert.Equal(projet, FileIO.CurProjectFolder);

        GameObject[] charges = null;
        // The callback keeps the loaded objects, which are checked after the frame.
        FileIO.Load3d(dossier + "/piece.obj", true, true, g => charges = g);
        Host.Frame();
        Assert.False(FileIO.errorLoaded);
        Vector3[] sommets = charges[0].GetComponent<MeshFilter>().sharedMesh.vertices;
        Assert.Equal(4, sommets.Length);
        // The single-mesh model leaves exactly one .mesh file in the project.
        Assert.Single(Directory.GetFiles(projet + "/Meshes", "*.mesh"));

        Assert.True(FileIO.ProjectSilentLoad("Ma Salle", dossier));
        Host.Frame();
        Mesh relu = FileIO.LastLoaded[0].GetComponent<MeshFilter>().sharedMesh;
        Assert.Equal(sommets, relu.vertices);
        // The mesh read back has the same vertices and 12 indices, the four triangles of the
        // model.
        Assert.Equal(12, relu.triangles.Length);
    }

    [Fact]
    public void LeProjetHorsDeLaListeSOuvreEtRelitSesMeshesMalgreUnFichierTronque()
    {
        Scene.Construire();
        string dossier = J12_ImportTests.Dossier("j15");
        string projet = dossier + "/copie_(XProject)";
        Directory.CreateDirectory(projet);
        // A minimal ProjectData.xml holding only the name is enough to open the project.
        File.WriteAllText(projet + "/ProjectData.xml", "<UnityProject><Project_Name>Copie</Project_Name></UnityProject>");
        Assert.True(FileIO.ProjectSilentLoad("Copie", dossier));
        Host.Frame();
        Assert.Equal(projet, FileIO.CurProjectFolder);

        // plus de 65535 sommets, en indices 32 bits, et a cote un mesh tronque
        Mesh grand = new Mesh();
        // 70000 vertices is more than 65535, so the mesh needs 32-bit indices; the triangle uses
        // 69998 and 69999 to show that they are not cut to 16 bits.
        grand.indexFormat = IndexFormat.UInt32;
        grand.vertices = new Vector3[70000];
        grand.triangles = new[] { 0, 69998, 69999 };
        GameObject go = new GameObject("grand");
        go.AddComponent<MeshFilter>().sharedMesh = grand;
        FileIO.SaveMeshesToProject(new[] { go }, false);
        // Single holds because the save left one file in Meshes.
        byte[] octets = File.ReadAllBytes(Directory.GetFiles(projet + "/Meshes").Single());
        // The copy keeps only the first 40 bytes, a truncated mesh file.
        File.WriteAllBytes(projet + "/Meshes/abime.mesh", octets.Take(40).ToArray());

        Assert.True(FileIO.ProjectSilentLoad("Copie", dossier));
        Host.Frame();
        // Single shows that the truncated file is skipped and only the intact mesh is rebuilt.
        Mesh relu = FileIO.LastLoaded.Single().GetComponent<MeshFilter>().sharedMesh;
        Assert.Equal(IndexFormat.UInt32, relu.indexFormat);
        Assert.Equal(new[] { 0, 69998, 69999 }, relu.triangles);
    }

    [Fact]
    public void LeModeleIllisibleEstSignaleEnErreur()
    {
        Scene.Construire();
        string dossier = J12_ImportTests.Dossier("j15", "vide.obj", "# rien\n");
        bool rappel = false;
        // A file with only a comment has no geometry.
        FileIO.Load3d(dossier + "/vide.obj", false, false, g => rappel = true);
        Host.Frame();
        Assert.True(FileIO.errorLoaded);
        // On failure the callback is not called.
        Assert.False(rappel);
    }

    [Fact]
    public void LesNavigateursDeFileGUISAffichentSansErreur()
    {
        Scene.Construire();
        List<string> erreurs = new List<string>();
        // Only errors and exceptions are collected; warnings and plain logs are ignored.
        Application.LogCallback ecoute = (m, pile, type) => { if (type == LogType.Exception || type == LogType.Error) erreurs.Add(m); };
        Application.logMessageReceived += ecoute;
        try
        {
            FileIO.ProjectsMenu();
            Host.Frames(2);
            Assert.NotNull(GameObject.Find("BrowserGUI"));
            FileIO.CloseGUI();
            Host.Frame();
            FileIO.Load3d();
            Host.Frames(2);
            FileIO.CloseGUI();
            Host.Frame();
            // The browser object exists while a browser is shown and is gone after CloseGUI.
            Assert.Null(GameObject.Find("BrowserGUI"));
        }
        finally
        {
            // The handler is removed in finally so it does not stay attached for later tests.
            Application.logMessageReceived -= ecoute;
        }
        // The check runs after removing the handler, so every message logged during the browser
        // steps has been collected.
        Assert.Empty(erreurs);
    }
}
