/*
 * Checks that a fixture patch survives a save and a reload through the file dialogs, using a local
 * DMX controller started for the test. The test moves one fixture and puts another in a group,
 * saves to a .cfx file, and moves the fixture back. It then reloads through the load dialog and
 * expects the position, start addresses, beam count, name and current file path to come back. The
 * controller is stopped in the finally block, whatever the outcome.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class J08_PatchTests
{
    [Fact]
    public void LePatchSauveEtRouvertRendLesMemesProjecteurs()
    {
        DmxServer.Serveur controleur = Scene.Controleur();
        try
        {
            Scene.Construire("--dmx", "127.0.0.1:" + controleur.Port);
            SceneManager sm = Scene.Manager<SceneManager>();
            PatchManager pm = Scene.Manager<PatchManager>();
            // Waits until the six fixtures sent by the controller exist, because the test then
            // uses indexes 1, 3 and 5 directly.
            Assert.True(Scene.Attendre(() => pm.listeProjecteur.Count == 6));
            pm.listeProjecteur[1].transform.position = new Vector3(3f, 4f, 5f);
            Scene.Manager<ObjectManager>().MettreDansGroupe("Pont", pm.listeProjecteur[3].gameObject, -1, Vector3.zero, Vector3.zero);
            sm.ouvrirSauvegardePatch();
            OpenFileDialog2 dialogue = sm.panelSauvegarde.GetComponent<OpenFileDialog2>();
            string dossier = J06_SauvegardeTests.Dossier();
            dialogue.input.text = dossier;
            dialogue.inputNameFichier.text = "plateau";
            dialogue.sauvegarder();
            Assert.True(File.Exists(Path.Combine(dossier, "plateau.cfx")));

            // Resetting the position means the check after reloading proves the value came from
            // the file and not from what was left in memory.
            pm.listeProjecteur[1].transform.position = Vector3.zero;
            // This flag is set before the load dialog is opened, and the next assertion expects
            // the load panel itself to be active.
            ConfigManager.dejaSauvegarderPatch = true;
            sm.ouvrirChargementPatch();
            OpenFileDialog2 ouvrir = sm.panelCharger.GetComponent<OpenFileDialog2>();
            Assert.True(sm.panelCharger.activeSelf);
            ouvrir.AllerRacine(new GameObject(dossier));
            ouvrir.chargement(new GameObject("plateau.cfx"));
            // Sixty frames give the reload time to finish before any assertion runs.
            Host.Frames(60);
            Assert.Equal(6, pm.listeProjecteur.Count);
            Assert.Equal(new Vector3(3f, 4f, 5f), pm.listeProjecteur[1].transform.position);
            // Addresses are checked in list order, not sorted, so the last fixture at 60 comes
            // after the one at 100.
            Assert.Equal(new[] { 0, 20, 40, 80, 100, 60 }, pm.listeProjecteur.ConvertAll(p => p.adresseDmxDepart).ToArray());
            Assert.Equal(4, pm.listeProjecteur[5].GetComponent<MultiBeam>().NbBeam);
            Assert.Equal("ParLED.2", pm.listeProjecteur[1].nomProj);
            // The current patch path is stored without the .cfx extension.
            Assert.Equal(Path.Combine(dossier, "plateau"), sm.fichierCourantPatch);
        }
        finally
        {
            controleur.Arreter();
        }
    }
}
