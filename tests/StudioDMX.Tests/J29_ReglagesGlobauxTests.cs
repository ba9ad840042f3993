/*
 * Checks global fixture settings on a patched scene connected to a local DMX controller: intensity
 * factors per family, beam length, shadows, volumetric quality, address labels, and showing or
 * hiding fixtures. Each test resets the static TextureManager coefficients it changes and stops
 * the controller in finally, because static fields keep their values for later tests in the same
 * process.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class J29_ReglagesGlobauxTests
{
    [Fact]
    public void LesReglagesGlobauxChangentChaqueAppareilDeLeurFamille()
    {
        DmxServer.Serveur controleur = Scene.Controleur();
        try
        {
            PatchManager pm = Patch.Construire(controleur);
            Projecteur spot = Patch.Appareil("Spot.1"), wash = Patch.Appareil("WashCMY.3"), pc = Patch.Appareil("PC.5");
            float washMax = wash.GetComponent<Dimmer>().intensityMax;
            pm.ModifierIntensiteSpot(50);
            // A value of 50 gives a factor of 0.5 on the spot's 0.5 + 8/2, so 0.5 * 4.5 = 2.25,
            // while the wash keeps its maximum.
            Assert.Equal(0.5f * (0.5f + 8 / 2f), spot.GetComponent<Dimmer>().intensityMax, 3);
            Assert.Equal(washMax, wash.GetComponent<Dimmer>().intensityMax);
            pm.ModifierIntensiteWash(200);
            // A value of 200 gives a factor of 2 on the PC's 0.5 + 6/2, so 2 * 3.5 = 7.
            Assert.Equal(2f * (0.5f + 6 / 2f), pc.GetComponent<Dimmer>().intensityMax, 3);

            // Only the spot's beam becomes 30, and its light range goes beyond 30. The wash stays
            // at 10.
            pm.SetLongFaisceauSpot(30);
            Assert.Equal(30f, spot.longueurFaisceau);
            Assert.True(spot.mLight.range > 30f);
            Assert.Equal(10f, wash.longueurFaisceau);

            pm.modifierGenererShadow(false);
            // Only fixtures that have a light are checked. Turning shadows on again gives Hard
            // shadows.
            Assert.All(pm.listeProjecteur.Where(p => p.mLight), p => Assert.Equal(LightShadows.None, p.mLight.shadows));
            pm.modifierGenererShadow(true);
            Assert.Equal(LightShadows.Hard, wash.mLight.shadows);
            pm.ModifierIntensiteOmbre(0.3f);
            Assert.All(pm.listeProjecteur.Where(p => p.mLight), p => Assert.Equal(0.3f, p.mLight.shadowStrength));
            // Quality 2 gives the wash's volumetric light 512 epipolar lines.
            pm.ModifierQualiteVolumetric(2);
            Assert.Equal(512, wash.mLightVolum.m_EpipolarLines);

            // The same wash is labelled "3" with false and "41" with true.
            pm.ChangerAdresseDMX(false);
            Assert.Equal("3", wash.worldUi.texte.text);
            pm.ChangerAdresseDMX(true);
            Assert.Equal("41", wash.worldUi.texte.text);

            // Turning fixtures off hides their light and shows their world label; turning them on
            // does the reverse.
            pm.DesactiverAllProjector();
            Assert.False(wash.mLight.gameObject.activeSelf);
            Assert.True(wash.worldUi.gameObject.activeSelf);
            pm.ActiverAllProjector();
            Assert.True(wash.mLight.gameObject.activeSelf);
            Assert.False(wash.worldUi.gameObject.activeSelf);

            // With six fixtures, a slider at 0.5 keeps the first three visible and hides the rest.
            pm.sliderPourcent.value = 0.5f;
            pm.AfficherCacherProjecteurs();
            Assert.Equal(new[] { true, true, true, false, false, false }, pm.listeProjecteur.Select(p => p.gameObject.activeSelf).ToArray());
        }
        finally
        {
            TextureManager.coefGlobalIntensitySpot = 1f;
            TextureManager.coefGlobalIntensityWash = 1f;
            controleur.Arreter();
        }
    }

    [Fact]
    public void LesCurseursDIntensiteGardentLeNiveauDuDimmerEtLeShutterFerme()
    {
        DmxServer.Serveur controleur = Scene.Controleur();
        try
        {
            PatchManager pm = Patch.Construire(controleur);
            Projecteur spot = Patch.Appareil("Spot.1"), pc = Patch.Appareil("PC.5");
            // The spot's light must keep 0.4 of whatever maximum the sliders set, and the PC at
            // level 0 stays dark.
            J03_DmxTests.Niveau(spot, 6, 40);
            J03_DmxTests.Niveau(spot, 5, 102);
            J03_DmxTests.Niveau(pc, 0, 0);
            pm.ModifierIntensiteSpot(50);
            Assert.Equal(0.4f * spot.GetComponent<Dimmer>().intensityMax, spot.mLight.intensity, 3);
            pm.ModifierIntensiteGlobal(80);
            Assert.Equal(0f, pc.mLight.intensity);
            Assert.Equal(0.4f * spot.GetComponent<Dimmer>().intensityMax, spot.mLight.intensity, 3);
            // shutter ferme : eteint apres les curseurs, ouvert au nouveau maximum
            J03_DmxTests.Niveau(spot, 6, 5);
            pm.ModifierIntensiteSpot(50);
            Assert.Equal(0f, spot.mLight.intensity);
            pm.ModifierIntensiteGlobal(80);
            Assert.Equal(0f, spot.mLight.intensity);
            J03_DmxTests.Niveau(spot, 6, 40);
            // Reopened, the spot is expected at 0.4 * 0.8 * (0.5 + 8/2) = 1.44.
            Assert.Equal(0.4f * 0.8f * (0.5f + 8 / 2f), spot.mLight.intensity, 3);
        }
        finally
        {
            TextureManager.coefGlobalIntensitySpot = 1f;
            TextureManager.coefGlobalIntensity = 1f;
            controleur.Arreter();
        }
    }
}
