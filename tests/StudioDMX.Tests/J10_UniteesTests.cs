/*
 * Checks the feet unit for the room size. The width is shown in feet, typed feet are stored as
 * metres, and after a save the unit comes back from the file even when the scene was switched to
 * metric before loading.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class J10_UniteesTests
{
    [Fact]
    public void EnPiedsLesTaillesSontAfficheesLuesEtSauvees()
    {
        Scene.Construire();
        SceneManager sm = Scene.Manager<SceneManager>();
        try
        {
            sm.config.menubar.AfficherNouvelleScene();
            sm.config.menubar.AfficherNouvelleScene();
        sm.SceneInterieur(true);
            sm.NouvelleScene();
            sm.SceneUnitee(false);
            sm.sceneReg.UpdateInfos();
            // The default width of 15 m is shown as 15 / 0.3048 ≈ 49.21 ft with two decimals.
            Assert.Equal((15 / 0.3048f).ToString("F2"), sm.sceneReg.inputLargeur.text);
            sm.sceneReg.inputLargeur.text = "32.8084";
            // 32.8084 ft × 0.3048 ≈ 10 m, so the stored width is checked as 10 to three decimals.
            sm.sceneReg.ValiderDimension();
            Assert.Equal(10f, sm.sceneReg.dimension.x, 3);

            string fichier = Path.Combine(J06_SauvegardeTests.Dossier(), "salle.csd");
            sm.panelSauvegarde.GetComponent<OpenFileDialog2>().listeExtension[0] = ".csd";
            sm.sauvegarder(fichier);
            sm.SceneUnitee(true);
            sm.panelCharger.GetComponent<OpenFileDialog2>().listeExtension[0] = ".csd";
            sm.charger(fichier);
            // The unit was changed with SceneUnitee(true) before loading, and the file restores
            // feet, so the 10 m width shows again as 32.81.
            Assert.Equal(ConvertisseurManager.TypeUnitee._Pieds, ConvertisseurManager.unitee);
            Assert.Equal("32.81", sm.sceneReg.inputLargeur.text);
        }
        finally
        {
            // The unit is a static field shared by every test, so it is put back here even when an
            // assertion fails.
            sm.SceneUnitee(true);
        }
    }
}
