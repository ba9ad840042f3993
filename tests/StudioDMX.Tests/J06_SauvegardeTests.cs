/*
 * Round-trips scenes through the .csd save format: Ctrl+S, save-as that copies an imported model,
 * full reload by Ctrl+O, and values written under a French culture. Dossier gives each test its
 * own empty temporary folder. Cube imports a prefab cube carrying the path and name the save file
 * records. Raccourci simulates a Control shortcut. Before calling sauvegarder or charger directly,
 * tests set listeExtension[0] to ".csd" on that panel's dialog.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class J06_SauvegardeTests
{
    public static string Dossier()
    {
        // A GUID in "N" format is 32 hex digits with no hyphens, so each call creates a fresh
        // folder name that cannot collide with earlier runs.
        string dossier = Path.Combine(Path.GetTempPath(), "studiodmx-" + System.Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dossier);
        return dossier;
    }

    public static GameObject Cube(Vector3 pos)
    {
        // Instantiates the importer's first prefab. path and nomObjet are set after the import,
        // and the Ctrl+S test expects them in the file as Path="Resources" nameobj="Cube".
        GameObject cube = Object.Instantiate(Scene.Manager<SceneManager>().panelImporter.listePrefab[0]);
        cube.name = "Cube";
        Scene.Manager<ObjectManager>().ImporterNewObjet(cube, pos);
        GizmoSelect gs = cube.GetComponent<GizmoSelect>();
        gs.path = "Resources";
        gs.nomObjet = "Cube";
        return cube;
    }

    static void Raccourci(KeyCode touche)
    {
        // Holds Control and presses the key for one frame, then releases it and runs a second
        // frame before returning.
        Input.Hold(KeyCode.LeftControl);
        Input.Press(touche);
        Host.Frame();
        Input.Release(KeyCode.LeftControl);
        Host.Frame();
    }

    [Fact]
    public void CtrlSDemandeLeFichierPuisReecritLeMeme()
    {
        Scene.Construire();
        SceneManager sm = Scene.Manager<SceneManager>();
        sm.NouvelleScene();
        Cube(Vector3.zero);
        // The first Ctrl+S has no file yet, so it opens the save dialog.
        Raccourci(KeyCode.S);
        OpenFileDialog2 dialogue = sm.panelSauvegarde.GetComponent<OpenFileDialog2>();
        Assert.True(sm.panelSauvegarde.activeSelf);
        string dossier = Dossier();
        dialogue.input.text = dossier;
        dialogue.inputNameFichier.text = "salle";
        // Only "salle" is typed, yet the saved file is expected as salle.csd in the chosen folder.
        dialogue.sauvegarder();
        string fichier = Path.Combine(dossier, "salle.csd");
        Assert.Contains("<modele Path=\"Resources\" nameobj=\"Cube\"", File.ReadAllText(fichier));
        Assert.True(ConfigManager.dejaSauvegarderScene);

        Cube(new Vector3(3f, 0f, 0f));
        // The file is deleted before the second Ctrl+S, so its return shows the shortcut wrote to
        // the remembered path with no dialog. The check then expects exactly two "<objets>"
        // matches.
        File.Delete(fichier);
        Raccourci(KeyCode.S);
        Assert.Equal(2, new System.Text.RegularExpressions.Regex("<objets>").Matches(File.ReadAllText(fichier)).Count);
    }

    [Fact]
    public void LaSceneSauveeEstRelueEntiereParCtrlO()
    {
        DmxServer.Serveur controleur = Scene.Controleur();
        try
        {
            // --dmx points the scene at the test server's port. The wait for six fixtures covers
            // the patch arriving from that server.
            Scene.Construire("--dmx", "127.0.0.1:" + controleur.Port);
            SceneManager sm = Scene.Manager<SceneManager>();
            ObjectManager om = Scene.Manager<ObjectManager>();
            LayerManager lm = Scene.Manager<LayerManager>();
            PatchManager pm = Scene.Manager<PatchManager>();
            Assert.True(Scene.Attendre(() => pm.listeProjecteur.Count == 6));
            sm.NouvelleScene();
            GameObject seul = Cube(new Vector3(1.5f, 0.5f, -2f));
            GameObject fils = Cube(new Vector3(4f, 0.5f, 3f));
            Host.Frames(90);
            fils.GetComponent<Renderer>().material.color = Color.green;
            // The second cube goes into a group named Estrade, and after the reload its child must
            // still be at (4, 0.5, 3).
            om.MettreDansGroupe("Estrade", fils, -1, new Vector3(4f, 0f, 3f), Vector3.zero);
            lm.AjouterNouveauLayer("Decor", true, false, Color.red);
            lm.ModifierChoixLayer(lm.Find("Decor").index, seul.GetComponent<GizmoSelect>());
            sm.managerOutils.ajouterCotation(new Vector3(1f, 2f, 0f), Vector3.zero, 1, 250);
            sm.managerOutils.ajouterCommentaire(new Vector3(3f, 1f, 0f), Vector3.zero, new Vector2(160f, 30f), 14, 2, "Face public");
            sm.camAnimator.afficherCameraAnimator();
            sm.camAnimator.inputDuree.text = "2.5";
            sm.camAnimator.Ajouter();
            Camera.main.transform.position = new Vector3(0f, 5f, -12f);
            sm.camAnimator.Ajouter();
            // Fixture 1 is moved here and reset to zero after NouvelleScene, so only the reload
            // can bring back (3, 4, 5).
            pm.listeProjecteur[1].transform.position = new Vector3(3f, 4f, 5f);
            Host.Frames(60);
            string dossier = Dossier();
            sm.panelSauvegarde.GetComponent<OpenFileDialog2>().listeExtension[0] = ".csd";
            sm.sauvegarder(Path.Combine(dossier, "salle.csd"));

            sm.NouvelleScene();
            pm.listeProjecteur[1].transform.position = Vector3.zero;
            // Anything not tagged LIGHT must be gone after NouvelleScene, along with keys,
            // dimensions and the Decor layer.
            Assert.Empty(om.listeObjets.FindAll(g => g.tag != "LIGHT"));
            Assert.Empty(sm.camAnimator.listeKey);
            Assert.Empty(sm.managerOutils.listeCotation);
            Assert.Null(lm.Find("Decor"));

            Host.Frames(30);
            Raccourci(KeyCode.O);
            OpenFileDialog2 dialogue = sm.panelCharger.GetComponent<OpenFileDialog2>();
            Assert.True(sm.panelCharger.activeSelf);
            // The folder and the file are handed to the dialog as the names of new GameObjects.
            dialogue.AllerRacine(new GameObject(dossier));
            dialogue.chargement(new GameObject("salle.csd"));
            Host.Frames(120);
            GameObject[] objets = om.listeObjets.FindAll(g => g.tag != "LIGHT").ToArray();
            Assert.Equal(2, objets.Length);
            // objets[0] is the lone cube, with its position and Decor layer, and objets[1] is the
            // Estrade group.
            Assert.Equal(new Vector3(1.5f, 0.5f, -2f), objets[0].transform.position);
            Assert.Equal("Decor", objets[0].GetComponent<GizmoSelect>().getMyLayer());
            GroupeManager groupe = objets[1].GetComponent<GroupeManager>();
            Assert.Equal("Estrade", groupe.name);
            Assert.Equal(new Vector3(4f, 0.5f, 3f), groupe.listeFils[0].transform.position);
            Assert.Equal(Color.green, groupe.listeFils[0].GetComponent<Renderer>().material.color);
            Assert.Equal(2, sm.camAnimator.listeKey.Count);
            Assert.Equal(2.5f, sm.camAnimator.listeKey[0].TempsTransition);
            Assert.Equal(new Vector3(0f, 5f, -12f), sm.camAnimator.listeKey[1].position);
            Assert.Equal(250f, sm.managerOutils.listeCotation[0].panelCot.sizeDelta.x);
            Assert.Equal("Face public", sm.managerOutils.listeCommentaire[0].inputTexte.text);
            Assert.Equal(6, pm.listeProjecteur.Count);
            Assert.Equal(new Vector3(3f, 4f, 5f), pm.listeProjecteur[1].transform.position);
            // Start addresses must come back as 0 to 100 in steps of 20, one per fixture.
            Assert.Equal(new[] { 0, 20, 40, 60, 80, 100 }, pm.listeProjecteur.ConvertAll(p => p.adresseDmxDepart).ToArray());
        }
        finally
        {
            controleur.Arreter();
        }
    }

    [Fact]
    public void UnModeleImporteSeCopieParEnregistrerSousEtGardeSesCouleursParPartie()
    {
        // An OBJ with two objects, a and b, each a single triangle, so parts 0 and 1 can be
        // coloured separately.
        string source = J12_ImportTests.Dossier("j06", "deux.obj", "o a\nv 0 0 0\nv 1 0 0\nv 0 1 0\nf 1 2 3\no b\nv 0 0 1\nv 1 0 1\nv 0 1 1\nf 4 5 6\n");
        Scene.Construire();
        SceneManager sm = Scene.Manager<SceneManager>();
        sm.NouvelleScene();
        sm.panelImporter.chargementGeneric(source + "/deux.obj", false);
        // A copy of the importer's loaded object is imported, and its path and nomObjet point back
        // at the source OBJ. detruire then clears the importer.
        GameObject modele = Object.Instantiate(sm.panelImporter.theGameObject);
        Scene.Manager<ObjectManager>().ImporterNewObjet(modele, false, true);
        modele.GetComponent<GizmoSelect>().path = source + "/";
        modele.GetComponent<GizmoSelect>().nomObjet = "deux.obj";
        sm.panelImporter.detruire();
        Host.Frames(90);
        modele.GetComponent<GizmoSelect>().arrayRenderer[1].material.color = Color.green;
        sm.panelSauvegarde.GetComponent<OpenFileDialog2>().listeExtension[0] = ".csd";
        // d'abord dans Projects3D (chemin ecrit en #PATH), puis ailleurs
        string fichier = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Projects3D", System.Guid.NewGuid().ToString("N"), "salle.csd");
        Directory.CreateDirectory(Path.GetDirectoryName(fichier));
        sm.sauvegarder(fichier);
        string copie = Dossier();
        // Saving elsewhere must copy the model into a folder named after the new file,
        // copie/deux.obj.
        sm.sauvegarder(Path.Combine(copie, "copie.csd"));
        Assert.True(File.Exists(Path.Combine(copie, "copie/deux.obj")));

        sm.panelCharger.GetComponent<OpenFileDialog2>().listeExtension[0] = ".csd";
        sm.charger(fichier);
        Host.Frames(120);
        GizmoSelect relu = Scene.Manager<ObjectManager>().listeObjets.Find(g => g.tag == "OBJET").GetComponent<GizmoSelect>();
        // After DeSelectionCouleur, part 1 must carry the saved green and part 0 must not, so
        // colours are kept per part.
        relu.DeSelectionCouleur();
        Assert.Equal(Color.green, relu.arrayRenderer[1].material.color);
        Assert.NotEqual(Color.green, relu.arrayRenderer[0].material.color);
    }

    [Fact]
    public void EnFrancaisLesClesEtLesCotationsSeRelisent()
    {
        System.Globalization.CultureInfo avant = System.Threading.Thread.CurrentThread.CurrentCulture;
        // fr-FR writes decimals with a comma, so saved values must read back under that culture.
        // The previous culture is restored in finally.
        System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("fr-FR");
        try
        {
            Scene.Construire();
            SceneManager sm = Scene.Manager<SceneManager>();
            sm.interieur = true;
            sm.NouvelleScene();
            // A width of 250.6 is saved and read back as 251.
            sm.managerOutils.ajouterCotation(Vector3.zero, Vector3.zero, 0, 100).panelCot.sizeDelta = new Vector2(250.6f, 10f);
            sm.camAnimator.afficherCameraAnimator();
            // "1,5" is the French form of 1.5 and must come back as TempsTransition 1.5.
            sm.camAnimator.inputDuree.text = "1,5";
            sm.camAnimator.Ajouter();
            Host.Frames(30);
            string fichier = Path.Combine(Dossier(), "salle.csd");
            sm.panelSauvegarde.GetComponent<OpenFileDialog2>().listeExtension[0] = ".csd";
            sm.sauvegarder(fichier);
            // une scene interieure ouverte par-dessus une exterieure : plus de ciel
            sm.interieur = false;
            sm.NouvelleScene();
            sm.panelCharger.GetComponent<OpenFileDialog2>().listeExtension[0] = ".csd";
            sm.charger(fichier);
            Assert.False(sm.sky.enabled);
            Assert.Equal(1.5f, sm.camAnimator.listeKey[0].TempsTransition);
            Assert.Equal(251f, sm.managerOutils.listeCotation[0].panelCot.sizeDelta.x);
        }
        finally
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = avant;
        }
    }
}
