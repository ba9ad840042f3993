/*
 * Checks that DMX levels reach fixtures in a patch built by Patch.Construire from the controller
 * given by Scene.Controleur, which is sometimes fed a profile written by Patch.Ecrire. Fixtures
 * are fetched by name with Patch.Appareil. Levels arrive either over the controller with
 * ModifierNiveau, after which the tests wait with Scene.Attendre, or through Niveau, which writes
 * the client buffer and applies it at once. Some effects are read only after Host.Frame or
 * Host.Frames. Each test stops its controller in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class J03_DmxTests
{
    // un niveau dans le tampon du client sur le canal offset de l'appareil, transmis par PatchManager.AffecterDmx
    internal static void Niveau(Projecteur p, int offset, int niveau)
    {
        PatchManager pm = Scene.Manager<PatchManager>();
        // The buffer is flat, 512 bytes per universe. For example, a fixture in universe 1
        // starting at address 10, written at offset 3, lands at 1 * 512 + 10 + 3 = 525. Callers
        // pass levels from 0 to 255, which fit the byte cast.
        pm.client.bufferTotal[p.univers * 512 + p.adresseDmxDepart + offset] = (byte)niveau;
        // Applying right after the write lets tests read the fixture state on the next line, with
        // no frames or network traffic in between.
        pm.AffecterDmx();
    }

    [Fact]
    public void LesNiveauxDuControleurPilotentLesAppareils()
    {
        DmxServer.Serveur controleur = Scene.Controleur();
        try
        {
            Patch.Construire(controleur);
            Projecteur pc = Patch.Appareil("PC.5"), wash = Patch.Appareil("WashCMY.3"), spot = Patch.Appareil("Spot.1");
            // These levels travel through the controller on universe 0, so the check below waits
            // with Attendre instead of reading the fixtures at once.
            controleur.ModifierNiveau(0, 81, 255);
            controleur.ModifierNiveau(0, 44, 255);
            controleur.ModifierNiveau(0, 1, 255);
            controleur.ModifierNiveau(0, 2, 255);
            Assert.True(Scene.Attendre(() => pc.mLight.intensity > 0 && wash.mLight.color.r == 0 && spot.GetComponent<MouvementPan>().angleAAtteindre > 0));
            // Channel 81 drives the PC's intensity linearly up to 3.5 at full level, so 51 gives
            // 51 / 255 * 3.5 = 0.7. That value is checked with a 0.001 tolerance because the
            // product is not exact in float.
            Assert.Equal(3.5f, pc.mLight.intensity, 3);
            Assert.Equal(1f, wash.mLight.color.g, 3);
            Assert.Equal(270f, spot.GetComponent<MouvementPan>().angleAAtteindre, 1);
            controleur.ModifierNiveau(0, 81, 51);
            Assert.True(Scene.Attendre(() => Math.Abs(pc.mLight.intensity - 0.7f) < 0.001f));
        }
        finally
        {
            controleur.Arreter();
        }
    }

    [Fact]
    public void ObturateurDimmerEtTeteMobileSuiventLeursPresets()
    {
        DmxServer.Serveur controleur = Scene.Controleur();
        try
        {
            Patch.Construire(controleur);
            Projecteur spot = Patch.Appareil("Spot.1");
            // Offset 5 sets the level and offset 6 gates the output: at 40 the light shows the
            // full intensityMax, at 10 it gives 0, and at 255 it alternates.
            Niveau(spot, 5, 255);
            Niveau(spot, 6, 40);
            Assert.Equal(spot.GetComponent<Dimmer>().intensityMax, spot.mLight.intensity, 3);
            Niveau(spot, 6, 10);
            Assert.Equal(0f, spot.mLight.intensity);
            Niveau(spot, 6, 255);
            Host.Frames(60);
            // Select is lazy, so ToArray runs one Host.Frame per sample over 30 consecutive
            // frames. Both a 0 and a value above 1 must appear among the samples.
            float[] vus = Enumerable.Range(0, 30).Select(i => { Host.Frame(); return spot.mLight.intensity; }).ToArray();
            Assert.Contains(0f, vus);
            Assert.Contains(vus, v => v > 1f);
            Niveau(spot, 6, 40);
            Niveau(spot, 5, 128);
            // With the output open again, intensity follows offset 5 linearly: 128 gives
            // intensityMax * 128 / 255, about half.
            Assert.Equal(spot.GetComponent<Dimmer>().intensityMax * 128 / 255f, spot.mLight.intensity, 3);

            // pan 16 bits au milieu, tilt 8 bits en haut : la tete y va a la vitesse du profil
            Niveau(spot, 0, 128);
            Niveau(spot, 1, 0);
            // Read as one 16-bit value, 128 then 0 is 128 * 256 = 32768, the middle of 0 to 65535,
            // and it must give a pan target of 0 degrees.
            Assert.Equal(0f, spot.GetComponent<MouvementPan>().angleAAtteindre, 0);
            Niveau(spot, 2, 255);
            Niveau(spot, 3, 255);
            Host.Frames(120);
            // After 120 frames the tilt pivot must sit within 1 degree of 135 degrees about x.
            Assert.Equal(0f, Quaternion.Angle(Quaternion.Euler(135, 0, 0), spot.pivotTilt.transform.localRotation), 1);
        }
        finally
        {
            controleur.Arreter();
        }
    }

    [Fact]
    public void RoueCouleurGobosIrisZoomPrismeDuSpot()
    {
        DmxServer.Serveur controleur = Scene.Controleur();
        try
        {
            Patch.Construire(controleur);
            Projecteur spot = Patch.Appareil("Spot.1");
            Niveau(spot, 7, 20);
            // Offset 7 selects a color: 20 gives pure red and 100 pure blue, and both keep the
            // fixture's alphaColor as alpha.
            Assert.Equal(new Color(1, 0, 0, spot.alphaColor), spot.mLight.color);
            Niveau(spot, 7, 200);
            RoueCouleur roue = spot.GetComponent<RoueCouleur>();
            int index = roue.index;
            // At 200 the wheel turns one slot per frame, wrapping over 8 slots: an index of 6
            // becomes (6 + 3) % 8 = 1 after 3 frames.
            Host.Frames(3);
            Assert.Equal((index + 3) % 8, roue.index);
            Niveau(spot, 7, 100);
            Assert.Equal(new Color(0, 0, 1, spot.alphaColor), spot.mLight.color);

            effect eff = spot.GetComponent<effect>();
            // The gobo list is awaited until it holds 4 entries before offset 8 at 100 is expected
            // to select the one named Gobo01.
            Assert.True(Scene.Attendre(() => spot.GetComponent<RoueGobos>().listeGobos.Count == 4));
            Niveau(spot, 8, 100);
            Assert.Equal("Gobo01", eff.gobo1.name);
            Niveau(spot, 10, 255);
            Host.Frames(2);
            // Offset 10 at full must make shake1 nonzero within 2 frames.
            Assert.NotEqual(0f, eff.shake1);
            Niveau(spot, 14, 255);
            Assert.Equal(0.1f, eff.iris, 3);
            Niveau(spot, 13, 0);
            // Offset 13 at 0 gives an 8 degree beam. Offset 11 at 100 widens it to 28 and splits
            // it into 3 prism beams, and at 0 it returns to 8 and a single beam.
            Assert.Equal(8f, spot.mLight.spotAngle, 3);
            Niveau(spot, 11, 100);
            Assert.Equal(28f, spot.mLight.spotAngle, 3);
            Assert.Equal(3, eff.nbPrisme);
            Niveau(spot, 11, 0);
            Assert.Equal(8f, spot.mLight.spotAngle, 3);
            Assert.Equal(1, eff.nbPrisme);
        }
        finally
        {
            controleur.Arreter();
        }
    }

    [Fact]
    public void LaBarreMultiFaisceauxColoreChaqueFaisceau()
    {
        DmxServer.Serveur controleur = Scene.Controleur();
        try
        {
            Patch.Construire(controleur);
            Projecteur barre = Patch.Appareil("BarreLED.4");
            Assert.Equal(4, barre.ListeProj.Count);
            Niveau(barre, 4, 255);
            Niveau(barre, 12, 255);
            effect eff = barre.GetComponent<effect>();
            // Each beam's color is read on its own. After full level on offsets 4 and 12, only the
            // second beam has red and only the fourth has blue, so each of these channels reaches
            // a single beam.
            Assert.Equal(new[] { 0f, 1f, 0f, 0f }, eff.couleursBeam.Select(c => c.r).ToArray());
            Assert.Equal(new[] { 0f, 0f, 0f, 1f }, eff.couleursBeam.Select(c => c.b).ToArray());
        }
        finally
        {
            controleur.Arreter();
        }
    }

    [Fact]
    public void LaSurfaceLedPrendLaCouleurDeSesCanaux()
    {
        // The profile has two preset-free channels, typed 6 and 8 and named R and B. Patch.Ecrire
        // writes it, and the resulting fixture is fetched below as App.1.
        string rvb = "<LPChannel LPChannelType=\"6\" LPChannelName=\"R\"><LPPresets LPNbPreset=\"0\"/></LPChannel>"
            + "<LPChannel LPChannelType=\"8\" LPChannelName=\"B\"><LPPresets LPNbPreset=\"0\"/></LPChannel>";
        DmxServer.Serveur controleur = Scene.Controleur(Patch.Ecrire("System/3D/LED/LED2.png", rvb, 2, 1, 2));
        try
        {
            Patch.Construire(controleur);
            Projecteur panneau = Patch.Appareil("App.1");
            SurfaceLed led = panneau.GetComponent<SurfaceLed>();
            // Assert.Same checks by reference that the LED surface and the fixture's glow use the
            // very same material object.
            Assert.Same(led.mat, panneau.matForGlow);
            Niveau(panneau, 0, 255);
            Niveau(panneau, 1, 51);
            // Offset 0 sets red and offset 1 sets blue in pixel (0, 0) of the dynamic texture: 255
            // gives 1 and 51 gives 51 / 255 = 0.2.
            Color pixel = led.texDyn.GetPixel(0, 0);
            Assert.Equal(1f, pixel.r, 3);
            Assert.Equal(0.2f, pixel.b, 3);
        }
        finally
        {
            controleur.Arreter();
        }
    }

    [Fact]
    public void LaRotationSansFinDuPanSArreteAvecUnPresetDePosition()
    {
        // Pan profile with two presets: levels 0 to 127 use type 1, and levels 128 to 255 use type
        // 3 with parameters 10 to 50.
        string pan = "<LPChannel LPChannelType=\"0\" LPChannelName=\"Pan\"><LPPresets LPNbPreset=\"2\">"
            + "<LPPreset LPPresetType=\"1\" LPPresetDmxStart=\"0\" LPPresetDmxEnd=\"127\"/>"
            + "<LPPreset LPPresetType=\"3\" LPPresetDmxStart=\"128\" LPPresetDmxEnd=\"255\" LPPresetParamMin=\"10\" LPPresetParamMax=\"50\"/></LPPresets></LPChannel>";
        DmxServer.Serveur controleur = Scene.Controleur(Patch.Ecrire("System/3D/MH/MH1.png", pan, 1, 1, 1));
        try
        {
            Patch.Construire(controleur);
            Projecteur lyre = Patch.Appareil("App.1");
            Niveau(lyre, 0, 255);
            Quaternion avant = lyre.pivotPan.transform.localRotation;
            Host.Frame();
            // At level 255 the pan pivot turns 10 degrees in one frame, measured as the angle
            // between the rotations before and after that frame.
            Assert.Equal(10f, Quaternion.Angle(avant, lyre.pivotPan.transform.localRotation), 2);
            Niveau(lyre, 0, 64);
            // Level 64 falls in the first preset. After 200 frames the rotation must no longer
            // change from one frame to the next.
            Host.Frames(200);
            avant = lyre.pivotPan.transform.localRotation;
            Host.Frame();
            Assert.Equal(avant, lyre.pivotPan.transform.localRotation);
        }
        finally
        {
            controleur.Arreter();
        }
    }

    [Fact]
    public void LInversionPanTiltDuPatchRetourneLeMouvement()
    {
        string canaux = "<LPChannel LPChannelType=\"0\" LPChannelName=\"Pan\"><LPPresets LPNbPreset=\"0\"/></LPChannel><LPChannel LPChannelType=\"1\" LPChannelName=\"Tilt\"><LPPresets LPNbPreset=\"0\"/></LPChannel>";
        string fichier = Patch.Ecrire("System/3D/MH/MH1.png", canaux, 2, 1, 2);
        // Inversion is set by rewriting the file before it is handed to Scene.Controleur. The
        // Replace changes nothing unless the file holds exactly LPInvTilt="0" LPInvPan="0" in that
        // order.
        File.WriteAllText(fichier, File.ReadAllText(fichier).Replace("LPInvTilt=\"0\" LPInvPan=\"0\"", "LPInvTilt=\"1\" LPInvPan=\"1\""));
        DmxServer.Serveur controleur = Scene.Controleur(fichier);
        try
        {
            Patch.Construire(controleur);
            Projecteur lyre = Patch.Appareil("App.1");
            Niveau(lyre, 0, 255);
            Niveau(lyre, 1, 255);
            // With both inversion flags set, full pan and tilt must give negative targets, below
            // -260 and -130 degrees.
            Assert.True(lyre.GetComponent<MouvementPan>().angleAAtteindre < -260);
            Assert.True(lyre.GetComponent<MouvementTilt>().angleAAtteindre < -130);
        }
        finally
        {
            controleur.Arreter();
        }
    }

    [Fact]
    public void ReinitNiveauDMXRenvoieChaqueNiveau()
    {
        DmxServer.Serveur controleur = Scene.Controleur();
        try
        {
            PatchManager pm = Patch.Construire(controleur);
            Projecteur pc = Patch.Appareil("PC.5");
            controleur.ModifierNiveau(0, 81, 255);
            // A dimmer of exactly 1 shows that the full level of channel 81 has arrived before the
            // light is touched.
            Assert.True(Scene.Attendre(() => pc.GetComponent<Dimmer>().dimmer == 1f));
            // Intensity is zeroed on the light directly, bypassing DMX. It is still 0 after 30
            // frames, so the level is not reapplied by itself, and only ReinitNiveauDMX restores
            // the 3.5 of full level.
            pc.mLight.intensity = 0;
            Host.Frames(30);
            Assert.Equal(0f, pc.mLight.intensity);
            pm.ReinitNiveauDMX();
            Host.Frames(30);
            Assert.Equal(3.5f, pc.mLight.intensity, 3);
        }
        finally
        {
            controleur.Arreter();
        }
    }
}
