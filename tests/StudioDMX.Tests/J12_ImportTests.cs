/*
 * Tests the import window. Dossier builds a unique temporary folder from name and content pairs.
 * Cliquer presses a named button, Parcourir walks from the root button down through each folder
 * button, and Ouvrir builds a scene and opens the importer with Ctrl+I. The first class covers
 * OBJ, DAE and cube imports by size, count and saved path, an STL import kept across a save and
 * reload, and the object limit in limited mode. The second class covers primitive selection, the
 * drive list, uppercase names, an unsupported format and the feet unit.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class J12_ImportTests
{
    /// <summary>
    /// A tetrahedron with four vertices and four faces, giving 12 triangle indices; it spans 2 on
    /// x, 1 on y and 3 on z.
    /// </summary>
    public const string Obj = "v 0 0 0\nv 2 0 0\nv 0 1 0\nv 0 0 3\nf 1 2 3\nf 1 2 4\nf 1 3 4\nf 2 3 4\n";
    /// <summary>
    /// A single triangle with three vertices, read from one geometry.
    /// </summary>
    public const string Dae = "<COLLADA xmlns=\"http://www.collada.org/2005/11/COLLADASchema\" version=\"1.4.1\"><library_geometries>"
        + "<geometry id=\"g\" name=\"plaque\"><mesh><source id=\"p\"><float_array id=\"pa\" count=\"9\">0 0 0 1 0 0 0 1 0</float_array>"
        + "<technique_common><accessor source=\"#pa\" count=\"3\" stride=\"3\"/></technique_common></source>"
        + "<vertices id=\"v\"><input semantic=\"POSITION\" source=\"#p\"/></vertices>"
        + "<triangles count=\"1\"><input semantic=\"VERTEX\" source=\"#v\" offset=\"0\"/><p>0 1 2</p></triangles></mesh></geometry></library_geometries></COLLADA>";

    // un dossier de l'utilisateur, avec ses fichiers
    public static string Dossier(string job, params string[] nomEtContenu)
    {
        // The Guid suffix gives every call a new folder, so tests never see each other's files.
        string dossier = Path.Combine(Path.GetTempPath(), "studiodmx-" + job + "-" + System.Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dossier);
        // Names and contents are read in pairs; a trailing name with no content is ignored, and a
        // call with no pairs creates an empty folder.
        for (int i = 0; i + 1 < nomEtContenu.Length; i += 2)
        {
            File.WriteAllText(Path.Combine(dossier, nomEtContenu[i]), nomEtContenu[i + 1]);
        }
        return dossier;
    }

    // le clic sur le bouton de ce nom, parmi les enfants du panel
    public static void Cliquer(GameObject panel, string nom)
    {
        // LINQ's First throws when no button has this name, so a missing entry fails the test
        // right here.
        panel.GetComponentsInChildren<Button>().First(b => b.name == nom).onClick.Invoke();
    }

    // du disque jusqu'au dossier, bouton par bouton
    public static void Parcourir(ImportGeneric ig, string dossier)
    {
        Cliquer(ig.gaoPanel, "/");
        // The leading slash is trimmed so Split yields no empty segment: "/tmp/x" is walked as
        // "/", then "tmp", then "x".
        foreach (string d in dossier.Trim('/').Split('/'))
        {
            Cliquer(ig.gaoDossier, d);
        }
    }

    public static ImportGeneric Ouvrir()
    {
        Scene.Construire();
        Input.Hold(KeyCode.LeftControl);
        Input.Press(KeyCode.I);
        Host.Frame();
        Input.Release(KeyCode.LeftControl);
        return Scene.Manager<SceneManager>().panelImporter;
    }

    [Fact]
    public void ObjDaeEtCubeSontImportesALaTailleEtEnNombre()
    {
        // les modeles du dossier du programme : leur chemin relatif est sauve avec eux
        string dossier = Dossier("j12", "piece.obj", Obj, "plaque.dae", Dae, "notes.txt", "x");
        // The models are copied under System/Objects3D in the program folder, so the path saved
        // with each object is relative.
        string systeme = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "System/Objects3D", Path.GetFileName(dossier));
        Directory.CreateDirectory(systeme);
        foreach (string f in Directory.GetFiles(dossier))
        {
            File.Copy(f, Path.Combine(systeme, Path.GetFileName(f)));
        }
        dossier = systeme;
        ImportGeneric ig = Ouvrir();
        ObjectManager om = Scene.Manager<ObjectManager>();
        // Setting this to 1 lifts the object limit that the limited-mode test checks with 0.
        SocketClient.limited = 1;
        Assert.True(ig.gameObject.activeSelf);
        Parcourir(ig, dossier);
        // notes.txt is not listed; only the two model files get buttons.
        Assert.Equal(new[] { "piece.obj", "plaque.dae" }, ig.gaoDossier.GetComponentsInChildren<Button>().Select(b => b.name).OrderBy(n => n));

        Cliquer(ig.gaoDossier, "piece.obj");
        // The width field shows the model's x extent of 2; commas are replaced so the check does
        // not depend on the culture.
        Assert.Equal("2.00", ig.dimX.text.Replace(',', '.'));
        ig.dimX.text = "4";
        // A typed width of 4 on a 2-wide model gives an x scale of 2, and AjouterQuantite raises
        // the count so that two copies are imported.
        ig.modifierScale();
        ig.AjouterQuantite();
        ig.importer();
        Host.Frame();
        GameObject[] pieces = om.listeObjets.Where(g => g.name == "piece.obj").ToArray();
        Assert.Equal(2, pieces.Length);
        foreach (GameObject p in pieces)
        {
            Assert.Equal(2f, p.transform.localScale.x, 3);
            Assert.Equal(12, p.GetComponentInChildren<MeshFilter>().sharedMesh.triangles.Length);
            // The saved path is the model folder with a trailing slash.
            Assert.Equal(dossier + "/", p.GetComponent<GizmoSelect>().path);
            Assert.Same(GameObject.Find("LesObjets").transform, p.transform.parent);
        }
        // The two copies are spaced 4 apart on x, the new width of each copy.
        Assert.Equal(4f, pieces[1].transform.position.x - pieces[0].transform.position.x, 3);

        Cliquer(ig.gaoDossier, "plaque.dae");
        ig.importer();
        Host.Frame();
        GameObject plaque = om.listeObjets.Single(g => g.name == "plaque.dae");
        Assert.Equal(3, plaque.GetComponentInChildren<MeshFilter>().sharedMesh.vertices.Length);

        ig.CreateCube();
        ig.dimY.text = "3";
        ig.modifierScale();
        ig.importer();
        Host.Frame();
        GameObject cube = om.listeObjets.Single(g => g.name == "Cube");
        // The cube starts at size 1 on each axis, so a typed height of 3 gives a scale of (1, 3,
        // 1).
        Assert.Equal(new Vector3(1, 3, 1), cube.transform.localScale);
        // A built-in cube has an empty relative path.
        Assert.Equal("", cube.GetComponent<GizmoSelect>().cheminRelatif);
        // 24 vertices means four per face for the six faces.
        Assert.Equal(24, cube.GetComponent<MeshFilter>().sharedMesh.vertexCount);
        // Two pieces, one plate and one cube make four objects.
        Assert.Equal(4, om.getNbObjets());
    }

    [Fact]
    public void UnStlEstImporteParAssimpALaTailleDeSesSommetsEtRevientALOuverture()
    {
        // Template for one ASCII STL facet; the two facets below span 0–2 on x, 0–1 on y and 0–0.5
        // on z.
        string facette = "facet normal 0 0 1\nouter loop\nvertex {0}\nvertex {1}\nvertex {2}\nendloop\nendfacet\n";
        string stl = "solid piece\n" + string.Format(facette, "0 0 0", "2 0 0", "0 1 0.5") + string.Format(facette, "2 0 0", "2 1 0", "0 1 0.5") + "endsolid piece\n";
        string dossier = Dossier("j12", "piece.stl", stl);
        ImportGeneric ig = Ouvrir();
        SceneManager sm = Scene.Manager<SceneManager>();
        ObjectManager om = Scene.Manager<ObjectManager>();
        SocketClient.limited = 1;
        sm.NouvelleScene();
        Parcourir(ig, dossier);
        Cliquer(ig.gaoDossier, "piece.stl");
        // Selecting the file shows its extents from the vertex bounds: 2, 1 and 0.5.
        Assert.Equal(new[] { "2.00", "1.00", "0.50" }, new[] { ig.dimX, ig.dimY, ig.dimZ }.Select(f => f.text.Replace(',', '.')));
        // Selecting the model writes nothing beside it in the user's folder.
        Assert.Single(Directory.GetFiles(dossier));
        ig.importer();
        // Ninety frames are run because the STL import completes over several frames.
        Host.Frames(90);
        Assert.Equal(new Vector3(2f, 1f, 0.5f), om.listeObjets.Single(g => g.name == "piece.stl").GetComponentInChildren<MeshFilter>().sharedMesh.bounds.size);
        sm.fermerImporter();

        sm.panelSauvegarde.GetComponent<OpenFileDialog2>().listeExtension[0] = ".csd";
        string fichier = Path.Combine(J06_SauvegardeTests.Dossier(), "salle.csd");
        sm.sauvegarder(fichier);
        sm.NouvelleScene();
        // The new scene leaves no object with the OBJET tag, so the one found after loading must
        // come from the file.
        Assert.Empty(om.listeObjets.FindAll(g => g.tag == "OBJET"));
        sm.panelCharger.GetComponent<OpenFileDialog2>().listeExtension[0] = ".csd";
        sm.charger(fichier);
        Host.Frames(120);
        GameObject relu = om.listeObjets.Single(g => g.tag == "OBJET");
        Assert.Equal("piece.stl", relu.GetComponent<GizmoSelect>().nomObjet);
        // The reloaded object has the same name and bounds as the imported one.
        Assert.Equal(new Vector3(2f, 1f, 0.5f), relu.GetComponentInChildren<MeshFilter>().sharedMesh.bounds.size);
    }

    [Fact]
    public void EnModeLimiteLImportSArreteALaLimiteEtMontreLaFenetreDemo()
    {
        ImportGeneric ig = Ouvrir();
        ObjectManager om = Scene.Manager<ObjectManager>();
        SocketClient.limited = 0;
        ig.CreateSphere();
        // The quantity is set to exactly the limit: the first import reaches it without the demo
        // window, and the next sphere is refused and the demo window is shown.
        ig.nbElement.text = SocketClient.Limit.nbObjet.ToString();
        ig.UpdateQuantite();
        ig.importer();
        Host.Frame();
        Assert.Equal(SocketClient.Limit.nbObjet, om.getNbObjets());
        Assert.False(ig.fenetreDemo.activeSelf);
        ig.CreateSphere();
        ig.importer();
        Host.Frame();
        Assert.Equal(SocketClient.Limit.nbObjet, om.getNbObjets());
        Assert.True(ig.fenetreDemo.activeSelf);
    }
}

public class J12_ImportReglesTests
{
    [Fact]
    public void LesPrimitivesSeSelectionnentEtSeRedimensionnent()
    {
        ImportGeneric ig = J12_ImportTests.Ouvrir();
        SocketClient.limited = 1;
        ig.CreateCone();
        ig.dimX.text = "2";
        ig.modifierScale();
        // The cone starts at size 1, so a typed x of 2 gives a scale of (2, 1, 1).
        Assert.Equal(new Vector3(2, 1, 1), ig.theGameObject.transform.localScale);
        ig.importer();
        ig.CreateSphere();
        ig.importer();
        Host.Frames(100);
        // un clic les selectionne, le fond les deselectionne
        foreach (string nom in new[] { "Cone", "Sphere" })
        {
            GizmoSelect gz = Scene.Manager<ObjectManager>().listeObjets.Single(g => g.name == nom).GetComponent<GizmoSelect>();
            // The mouse is placed over the object and pressed, and two frames are run so the click
            // selects it.
            Host.mouseOver = gz.gameObject;
            Input.PressMouse(0);
            Host.Frames(2);
            Assert.True(gz.isSelected);
            // A left press on the selection background panel deselects the object.
            GlobalManager.mPanelSelection.OnPointerDown(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) { button = UnityEngine.EventSystems.PointerEventData.InputButton.Left });
            Assert.False(gz.isSelected);
        }
    }

    [Fact]
    public void LesDisquesNeSEmpilentPasLesModelesMajusculesSontListesLesPiedsSontRelus()
    {
        string dossier = J12_ImportTests.Dossier("j12", "GROS.OBJ", J12_ImportTests.Obj, "vieux.c4d", "x");
        ImportGeneric ig = J12_ImportTests.Ouvrir();
        Scene.Manager<SceneManager>().ouvrirImporter();
        // The importer is opened a second time, and there is still a single "/" drive button.
        Assert.Single(ig.gaoPanel.GetComponentsInChildren<Button>(), b => b.name == "/");
        J12_ImportTests.Parcourir(ig, dossier);
        // un format sans lecteur : le message d'erreur, pas d'objet
        J12_ImportTests.Cliquer(ig.gaoDossier, "vieux.c4d");
        // A .c4d file shows the error message and creates no preview object.
        Assert.True(ig.messageError.activeSelf);
        Assert.Null(ig.theGameObject);
        ConvertisseurManager.unitee = ConvertisseurManager.TypeUnitee._Pieds;
        try
        {
            J12_ImportTests.Cliquer(ig.gaoDossier, "GROS.OBJ");
            // The uppercase .OBJ is listed and read; its 2 m width shows as 6.56 ft.
            Assert.Equal("6.56", ig.dimX.text.Replace(',', '.'));
            ig.modifierScale();
            // Validating the unchanged width keeps the scale at 1, so the feet value is turned
            // back into the same metres.
            Assert.Equal(1f, ig.theGameObject.transform.localScale.x, 3);
            ig.modifierSizeXplus();
            // One step up multiplies the scale by 1.05: 2 m × 1.05 = 2.1 m, shown as 6.89 ft.
            Assert.Equal(1.05f, ig.theGameObject.transform.localScale.x, 3);
            Assert.Equal("6.89", ig.dimX.text.Replace(',', '.'));
        }
        finally
        {
            ConvertisseurManager.unitee = ConvertisseurManager.TypeUnitee._Metrique;
        }
    }
}
