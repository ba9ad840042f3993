/*
 * Covers the confirmation panel that appears when a scene holding an object is about to be
 * replaced or closed. Each test adds a cube with the J06 helper and then drives TypeConfirmation.
 * Declining to save goes straight to the load dialog. Saving a scene with no file first opens the
 * save dialog and then the new-scene panel. Saving a scene that already has a file writes it in
 * place and asks to quit only after a delay.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class J09_ConfirmationTests
{
    [Fact]
    public void NePasEnregistrerOuvreQuandMemeLaFenetreDeChargement()
    {
        Scene.Construire();
        SceneManager sm = Scene.Manager<SceneManager>();
        J06_SauvegardeTests.Cube(Vector3.zero);
        sm.ouvrirChargement();
        // With an object in the scene, asking to load shows the choice panel instead of the load
        // dialog.
        Assert.True(sm.panelChoixSave.activeSelf);
        Assert.False(sm.panelCharger.activeSelf);
        sm.panelChoixSave.GetComponent<TypeConfirmation>().NePasSauvegarder();
        Assert.True(sm.panelCharger.activeSelf);
        // The load dialog opened this way filters scene files, with .csd as its first extension.
        Assert.Equal(".csd", sm.panelCharger.GetComponent<OpenFileDialog2>().listeExtension[0]);
    }

    [Fact]
    public void EnregistrerUneSceneSansFichierPuisNouvelleScene()
    {
        Scene.Construire();
        SceneManager sm = Scene.Manager<SceneManager>();
        J06_SauvegardeTests.Cube(Vector3.zero);
        sm.config.menubar.AfficherNouvelleScene();
        sm.panelChoixSave.GetComponent<TypeConfirmation>().Sauvegarder();
        Assert.True(sm.panelSauvegarde.activeSelf);
        OpenFileDialog2 dialogue = sm.panelSauvegarde.GetComponent<OpenFileDialog2>();
        string dossier = J06_SauvegardeTests.Dossier();
        dialogue.input.text = dossier;
        dialogue.inputNameFichier.text = "salle";
        dialogue.sauvegarder();
        Assert.True(File.Exists(Path.Combine(dossier, "salle.csd")));
        Assert.True(sm.panelNewScene.activeSelf);
    }

    [Fact]
    public void EnregistrerAvantDeQuitterSauvePuisQuitte()
    {
        Scene.Construire();
        SceneManager sm = Scene.Manager<SceneManager>();
        string fichier = Path.Combine(J06_SauvegardeTests.Dossier(), "salle");
        // The first save gives the scene a current file, so the later confirmation has a file to
        // write to.
        sm.panelSauvegarde.GetComponent<OpenFileDialog2>().listeExtension[0] = ".csd";
        sm.sauvegarder(fichier + ".csd");
        J06_SauvegardeTests.Cube(Vector3.zero);
        sm.config.Quitter();
        Assert.False(Application.quitRequested);
        sm.panelChoixSave.GetComponent<TypeConfirmation>().Sauvegarder();
        // The rewritten file now holds the objects section, showing that the cube was saved before
        // quitting.
        Assert.Contains("<objets>", File.ReadAllText(fichier + ".csd"));
        // After 30 frames no quit has been requested yet; after 90 frames in total it has, so the
        // quit follows the save with a delay.
        Host.Frames(30);
        Assert.False(Application.quitRequested);
        Host.Frames(60);
        Assert.True(Application.quitRequested);
    }
}
