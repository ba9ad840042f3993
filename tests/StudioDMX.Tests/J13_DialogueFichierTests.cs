/*
 * Tests OpenFileDialog2 in its save, load and texture uses. Parcourir runs one frame and then
 * clicks from the root through each folder. Saving stores the file in the folder reached and
 * records the scene path without its extension. The load dialog lists only folders and .csd files,
 * and clicking one loads it, closes the box and turns the keyboard back on. The texture box lists
 * only media files and hands a copy of a chosen video to the texture window.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class J13_DialogueFichierTests
{
    // du disque jusqu'au dossier, bouton par bouton (les disques sont crees au Start de la boite)
    public static void Parcourir(OpenFileDialog2 d, string dossier)
    {
        Host.Frame();
        J12_ImportTests.Cliquer(d.parentForDisqueDur, "/");
        foreach (string n in dossier.Trim('/').Split('/'))
        {
            J12_ImportTests.Cliquer(d.gaoDossierParent, n);
        }
    }

    [Fact]
    public void LaSceneSauveeParLaBoiteEstRechargeeParLAutre()
    {
        Scene.Construire();
        SceneManager sm = Scene.Manager<SceneManager>();
        string dossier = J12_ImportTests.Dossier("j13", "notes.txt", "x", "reglage.cfx", "x");
        Directory.CreateDirectory(Path.Combine(dossier, "media"));

        sm.ouvrirSauvegarde();
        OpenFileDialog2 s = sm.panelSauvegarde.GetComponent<OpenFileDialog2>();
        Parcourir(s, dossier);
        // Walking through the folders fills the path field with the folder reached.
        Assert.Equal(dossier, s.input.text);
        s.inputNameFichier.text = "salle";
        s.sauvegarder();
        // The current scene path is kept without the .csd extension that was written to disk.
        Assert.Equal(dossier + "/salle", sm.fichierCourantScene);
        Assert.True(File.Exists(dossier + "/salle.csd"));
        Assert.False(sm.panelSauvegarde.activeSelf);

        sm.NouvelleScene();
        sm.ouvrirChargement();
        OpenFileDialog2 c = sm.panelCharger.GetComponent<OpenFileDialog2>();
        Assert.True(sm.panelCharger.activeSelf);
        Parcourir(c, dossier);
        // reglage.cfx and notes.txt are hidden; the subfolder is still shown so that it can be
        // entered.
        Assert.Equal(new[] { "media", "salle.csd" }, c.gaoDossierParent.GetComponentsInChildren<Button>().Select(b => b.name).OrderBy(n => n));
        J12_ImportTests.Cliquer(c.gaoDossierParent, "salle.csd");
        Assert.False(sm.panelCharger.activeSelf);
        Assert.Equal(dossier + "/salle", sm.fichierCourantScene);
        // Loading gives keyboard input back to the scene.
        Assert.True(sm.clavierActif);
    }

    [Fact]
    public void LaBoiteDesTexturesNeMontreQueLesMediasEtDonneLaVideoALaFenetre()
    {
        Scene.Construire();
        SceneManager sm = Scene.Manager<SceneManager>();
        string dossier = J12_ImportTests.Dossier("j13", "notes.txt", "x", "clip.avi", "x", "motif.png", "x");
        TextureWindow2 fenetre = sm.windowTexture.GetComponent<TextureWindow2>();
        fenetre.ImporterTexture();
        OpenFileDialog2 d = fenetre.gaoOpenFileDialog;
        Parcourir(d, dossier);
        // Only the video and the image are listed; the text file is hidden.
        Assert.Equal(new[] { "clip.avi", "motif.png" }, d.gaoDossierParent.GetComponentsInChildren<Button>().Select(b => b.name).OrderBy(n => n));
        J12_ImportTests.Cliquer(d.gaoDossierParent, "clip.avi");
        Assert.False(d.gameObject.activeSelf);
        // The window keeps the path of a copy of the video; its file name is kept and the file
        // exists.
        string copie = sm.windowTexture.listeVideos.Single();
        Assert.Equal("clip.avi", Path.GetFileName(copie));
        Assert.True(File.Exists(copie));
    }
}
