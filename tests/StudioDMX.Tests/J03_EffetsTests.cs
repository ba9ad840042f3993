/*
 * Checks how DMX channel levels become visible light effects on fixtures built from a patch. Each
 * test starts a DMX server with Scene.Controleur, sometimes from a patch file that Patch.Ecrire
 * writes from XML channel strings built by Canal, Preset and CanalFaisceau. It then builds the
 * patch, picks a fixture by name, sets channel levels with Niveau and advances time with
 * Host.Frame(s) before reading light, material and transform state. Expected values that divide by
 * 60 assume each frame advances 1/60 s. The server is stopped, and any static setting a test
 * changes is restored, in finally blocks so later tests start from the same defaults.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Les regles des effets : couleurs du par LED, vitesse et rotations du spot, pulse, flash, focus, frost, prisme, dimmer 16 bits
public class J03_EffetsTests
{
    /// <summary>
    /// Delegates to J03_DmxTests.Niveau, so these tests drive a fixture channel, picked by offset,
    /// through the same path as the DMX tests.
    /// </summary>
    static void Niveau(Projecteur p, int offset, int niveau)
    {
        J03_DmxTests.Niveau(p, offset, niveau);
    }

    /// <summary>
    /// Builds one LPChannel XML element. attributs is inserted verbatim, so it must already be
    /// well-formed attribute text. LPNbPreset is the number of presets passed, so with none the
    /// result holds an empty LPPresets block with count 0; for example Canal(25, "") gives a
    /// channel named C25 with no presets.
    /// </summary>
    static string Canal(int type, string attributs, params string[] presets)
    {
        return "<LPChannel LPChannelType=\"" + type + "\" LPChannelName=\"C" + type + "\" " + attributs + "><LPPresets LPNbPreset=\"" + presets.Length + "\">" + string.Concat(presets) + "</LPPresets></LPChannel>";
    }

    /// <summary>
    /// Builds a self-closing LPPreset that covers DMX levels debut..fin inclusive; for example
    /// Preset(8, 0, 127) spans the lower half of the range. Extra attributes are appended as raw
    /// text.
    /// </summary>
    static string Preset(int type, int debut, int fin, string attributs = "")
    {
        return "<LPPreset LPPresetType=\"" + type + "\" LPPresetDmxStart=\"" + debut + "\" LPPresetDmxEnd=\"" + fin + "\" " + attributs + "/>";
    }

    /// <summary>
    /// Returns red, green and blue rounded to 3 decimals, so float results compare exactly with
    /// literals: 128/255 = 0.50196 becomes 0.502. Alpha is dropped.
    /// </summary>
    static float[] Rvb(Color c)
    {
        return new[] { c.r, c.g, c.b }.Select(x => (float)Math.Round(x, 3)).ToArray();
    }

    [Fact]
    public void LesCanauxDuParLedComposentSaCouleur()
    {
        // The server is stopped in finally, so a failed assertion does not leave it running for
        // the next test.
        DmxServer.Serveur controleur = Scene.Controleur();
        try
        {
            Patch.Construire(controleur);
            Projecteur par = Patch.Appareil("ParLED.2");
            // With 255 on offset 1 and 128 on offset 2, the first two components read 1 and
            // 128/255, which rounds to 0.502.
            Niveau(par, 1, 255);
            Niveau(par, 2, 128);
            Assert.Equal(new[] { 1f, 0.502f, 0f }, Rvb(par.mLight.color));
            // blanc et dimmer de couleur UV : melange (max + moyenne) * 0.75 ramene a 255
            Niveau(par, 4, 255);
            Assert.Equal(new[] { 1f, 0.871f, 0.745f }, Rvb(par.mLight.color));
            Niveau(par, 4, 0);
            Niveau(par, 6, 255);
            Assert.Equal(new[] { 1f, 0.427f, 0.855f }, Rvb(par.mLight.color));
            Niveau(par, 1, 0);
            Niveau(par, 2, 0);
            Assert.Equal(new[] { 0.502f, 0f, 1f }, Rvb(par.mLight.color));
            Niveau(par, 6, 0);
            Assert.Equal(new[] { 0f, 0f, 0f }, Rvb(par.mLight.color));
            // ambre seul : le rouge suit son niveau, comme sur les appareils multi-faisceaux
            Niveau(par, 5, 255);
            Assert.Equal(new[] { 1f, 0f, 0f }, Rvb(par.mLight.color));
            Niveau(par, 5, 0);
            // TSV : valeur, saturation, puis la teinte 85 = 120 degres, 170 = 240
            Niveau(par, 9, 255);
            Assert.Equal(new[] { 1f, 1f, 1f }, Rvb(par.mLight.color));
            // Order matters here: offset 9 at full on its own gives white, and only once offset 8
            // is also at 255 does the colour turn pure red, so offset 7 can then select a pure
            // hue.
            Niveau(par, 8, 255);
            Assert.Equal(new[] { 1f, 0f, 0f }, Rvb(par.mLight.color));
            Niveau(par, 7, 85);
            Assert.Equal(new[] { 0f, 1f, 0f }, Rvb(par.mLight.color));
            Niveau(par, 7, 170);
            Assert.Equal(new[] { 0f, 0f, 1f }, Rvb(par.mLight.color));
            // la lentille suit la couleur au niveau du dimmer, que la trichromie recupere apres une demi-seconde
            Host.Frames(31);
            Niveau(par, 0, 128);
            Niveau(par, 1, 255);
            // The lens colour is the channel colour scaled by the dimmer: offset 0 at 128 gives
            // 128/255, so the full red and blue both read 0.502.
            Assert.Equal(new[] { 0.502f, 0f, 0.502f }, Rvb(par.lentilleMesh.materials[par.indiceMat].color));
        }
        finally
        {
            controleur.Arreter();
        }
    }

    [Fact]
    public void VitesseEtRotationsDesGobosEtDuPrismeDuSpot()
    {
        DmxServer.Serveur controleur = Scene.Controleur();
        try
        {
            Patch.Construire(controleur);
            Projecteur spot = Patch.Appareil("Spot.1");
            // la vitesse (500 a 20000 ms pour l'amplitude) va au pan vise et au tilt
            Niveau(spot, 0, 200);
            Host.Frame();
            // Offset 0 at 200 aims pan. At the 500 ms speed, one frame moves 540/500 degrees per
            // ms times 1000/60 ms, which is 18 degrees.
            Assert.Equal(540f / 500 * 1000 / 60, spot.pivotPan.transform.localEulerAngles.y, 2);
            Niveau(spot, 4, 255);
            // Offset 4 at 255 selects the slow end of the speed range, 20000 ms, which is stored
            // on MouvementTilt.
            Assert.Equal(20000f, spot.GetComponent<MouvementTilt>().vitesseEffets);
            // The rotation is captured before the next frame and compared with Quaternion.Angle,
            // which avoids Euler wrap-around. The expected step is 540/20000 * 1000/60 = 0.45
            // degrees.
            Quaternion avant = spot.pivotPan.transform.localRotation;
            Host.Frame();
            Assert.Equal(540f / 20000 * 1000 / 60, Quaternion.Angle(avant, spot.pivotPan.transform.localRotation), 2);

            // roue de gobos : rotation 0.5 a 30 tours/s (sens inverse au-dessus de 191), index 0..127 -> 0..360 degres
            effect eff = spot.GetComponent<effect>();
            Niveau(spot, 9, 128);
            Host.Frames(3);
            // Level 128 gives the bottom speed of 0.5 turns/s, so three frames turn 3 * 2π * 0.5 /
            // 60 ≈ 0.157 rad.
            Assert.Equal(3 * 2 * Mathf.PI * 0.5f / 60, eff.angle1, 4);
            Assert.True(eff.mat.IsKeywordEnabled("ROUE1_ROTATE"));
            Niveau(spot, 9, 200);
            float angle = eff.angle1;
            Host.Frame();
            // Level 200 is 8 steps into the 63-step upper range, so the speed is 0.5 + 8/63 * 29.5
            // ≈ 4.25 turns/s, and the minus sign is the reversed direction. Only the one-frame
            // difference is checked, because angle1 already includes the earlier rotation.
            Assert.Equal(-2 * Mathf.PI * (8 / 63f * 29.5f + 0.5f) / 60, eff.angle1 - angle, 4);
            Niveau(spot, 9, 64);
            // Level 64 switches to indexing, which sets the angle with no frame in between:
            // 360/127 * 64 ≈ 181.4 degrees.
            Assert.Equal(360f / 127 * 64, eff.angle1 * Mathf.Rad2Deg, 2);

            // le prisme tourne a 1000 * 0.5 degres/s au bas du canal de rotation, et s'arrete sans prisme
            Niveau(spot, 11, 100);
            Niveau(spot, 12, 8);
            Host.Frames(3);
            // Three frames at 500 degrees/s give 500 * 3 / 60 = 25 degrees about z.
            Assert.Equal(25f, spot.mLight.transform.localEulerAngles.z, 1);
            Niveau(spot, 11, 0);
            Host.Frame();
            // With offset 11 back at 0, the angle must stay at 25 after another frame, which shows
            // the rotation stops rather than resets.
            Assert.Equal(25f, spot.mLight.transform.localEulerAngles.z, 1);
        }
        finally
        {
            controleur.Arreter();
        }
    }

    [Fact]
    public void PulseFlashFocusFrostEtPrismeDUneLyre()
    {
        // Six channels are built in this order, and that order fixes offsets 0..5 as used by
        // Niveau below.
        string canaux = Canal(2, "", Preset(8, 0, 127, "LPPresetParamMin=\"0\" LPPresetParamMax=\"100\""), Preset(10, 128, 255, "LPPresetParamMin=\"10\" LPPresetParamMax=\"60\" LPPresetEffectType=\"1\""))
            + Canal(24, "", Preset(42, 0, 127), Preset(45, 128, 255, "LPPresetParamMin=\"10\" LPPresetParamMax=\"100\""))
            + Canal(25, "") + Canal(26, "", Preset(39, 0, 127, "LPPresetParamMin=\"20\" LPPresetParamMax=\"100\""), Preset(41, 128, 255))
            + Canal(28, "", Preset(49, 0, 127, "LPPresetPrismType=\"2\" LPPresetFunc=\"2\" LPPresetParamMin=\"0\" LPPresetParamMax=\"180\""),
                Preset(49, 128, 255, "LPPresetPrismType=\"2\" LPPresetFunc=\"1\" LPPresetParamMin=\"10\" LPPresetParamMax=\"100\" LPPresetEffectRot=\"1\""))
            + Canal(30, "");
        DmxServer.Serveur controleur = Scene.Controleur(Patch.Ecrire("System/3D/MH/MH1.png", canaux, 6, 1, 6));
        try
        {
            Patch.Construire(controleur);
            Projecteur lyre = Patch.Appareil("App.1");
            // Intensities are divided by intensityMax, so the checks hold whatever maximum the
            // fixture has.
            float max = lyre.GetComponent<Dimmer>().intensityMax;
            // pulse en dents de scie montantes, 6 Hz en haut du preset : un dixieme par frame
            Niveau(lyre, 0, 255);
            // 6 Hz at 60 frames per second is 0.1 per frame. The tenth frame wraps to 0 instead of
            // reaching 1, and rounding to 2 decimals absorbs accumulated float error.
            float[] pulse = Enumerable.Range(0, 12).Select(i => { Host.Frame(); return (float)Math.Round(lyre.mLight.intensity / max, 2); }).ToArray();
            Assert.Equal(new[] { 0.1f, 0.2f, 0.3f, 0.4f, 0.5f, 0.6f, 0.7f, 0.8f, 0.9f, 0f, 0.1f, 0.2f }, pulse);

            // le flash alterne le noir et le niveau du dimmer, l'ouverture rend ce niveau
            Niveau(lyre, 0, 64);
            // The first preset spans 0..127, so level 64 gives 64/127 ≈ 0.504 of the maximum.
            float niveau = 64 / 127f * max;
            Niveau(lyre, 1, 200);
            float[] flash = Enumerable.Range(0, 30).Select(i => { Host.Frame(); return lyre.mLight.intensity; }).ToArray();
            // Each of the 30 frames must be either dark or exactly the dimmer level, with nothing
            // in between.
            Assert.All(flash, v => Assert.True(v == 0 || Math.Abs(v - niveau) < 0.001f));
            // Waiting for a dark phase first means the check after reopening cannot pass just by
            // landing on a lit flash frame.
            Assert.True(Scene.Attendre(() => lyre.mLight.intensity == 0));
            Niveau(lyre, 1, 0);
            Assert.Equal(niveau, lyre.mLight.intensity, 3);

            // focus : niveau / 255 ; frost : 20 a 100 % sur 0..127, puis une rampe de (1 - 63/127) seconde
            Material impact = lyre.ListeProj[0].material;
            Niveau(lyre, 2, 102);
            // Focus follows level / 255 directly: 102/255 = 0.4.
            Assert.Equal(0.4f, impact.GetFloat("_Focus"), 3);
            // The frost preset maps 0..127 onto 20..100 % of the same _Focus property, so 127
            // gives 1 and 0 gives 0.2.
            Niveau(lyre, 3, 127);
            Assert.Equal(1f, impact.GetFloat("_Focus"), 3);
            Niveau(lyre, 3, 0);
            Assert.Equal(0.2f, impact.GetFloat("_Focus"), 3);
            // Level 191 is 63 steps into the 128..255 preset, so the ramp lasts 1 - 63/127 ≈ 0.504
            // s. Two consecutive frames are sampled so the per-frame step, 1/60 / 0.504 ≈ 0.033,
            // is measured whatever the starting value was.
            Niveau(lyre, 3, 191);
            Host.Frame();
            float focus = impact.GetFloat("_Focus");
            Host.Frame();
            Assert.Equal(1 / 60f / (1 - 63 / 127f), impact.GetFloat("_Focus") - focus, 4);

            // prisme : index 0..180 degres sur 0..127, rotation inverse a 1000 degres/s, canal d'index 0..360
            Transform faisceau = lyre.mLight.transform;
            Niveau(lyre, 4, 64);
            // Level 64 on the index preset gives 180 * 64 / 127 ≈ 90.7 degrees.
            Assert.Equal(180f * 64 / 127, faisceau.localEulerAngles.z, 1);
            Niveau(lyre, 4, 128);
            Host.Frame();
            float z = faisceau.localEulerAngles.z;
            Host.Frame();
            // Mathf.DeltaAngle is needed because localEulerAngles wraps into 0..360, so a plain
            // subtraction could be off by 360. The expected step is -1000/60 ≈ -16.7 degrees per
            // frame.
            Assert.Equal(-1000f / 60, Mathf.DeltaAngle(z, faisceau.localEulerAngles.z), 1);
            Niveau(lyre, 4, 0);
            // With offset 4 back at 0, offset 5 has no preset and spans the full 0..255, so 128
            // gives 360/255 * 128 ≈ 180.7 degrees.
            Niveau(lyre, 5, 128);
            Assert.Equal(360f / 255 * 128, faisceau.localEulerAngles.z, 1);
        }
        finally
        {
            controleur.Arreter();
        }
    }

    [Fact]
    public void AllerRetourDUneSeuleCouleurIndexHautsDuCanalEtFrostPulse()
    {
        // Four channels map to offsets 0..3 in this order. The second preset of the first channel
        // has equal min and max, both 300.
        string canaux = Canal(4, "", Preset(12, 0, 63, "LPPresetColor=\"255\""), Preset(14, 128, 255, "LPPresetParamMin=\"300\" LPPresetParamMax=\"300\" LPPresetEffectType=\"2\""))
            + Canal(26, "", Preset(41, 128, 255)) + Canal(30, "", Preset(51, 128, 255, "LPPresetParamMax=\"360\"")) + Canal(18, "", Preset(28, 128, 255, "LPPresetParamMax=\"360\""));
        DmxServer.Serveur controleur = Scene.Controleur(Patch.Ecrire("System/3D/MH/MH1.png", canaux, 4, 1, 4));
        try
        {
            Patch.Construire(controleur);
            Projecteur lyre = Patch.Appareil("App.1");
            // aller-retour sur une roue d'une seule couleur : l'index reste sur cette couleur
            Niveau(lyre, 0, 255);
            Host.Frames(10);
            // Ten frames at level 255 must leave the wheel index at 0.
            Assert.Equal(0, lyre.GetComponent<RoueCouleur>().index);
            // index du prisme et de la roue de gobos sur 128..255 : 0..360 degres depuis le bas du preset
            Niveau(lyre, 2, 191);
            // 191 is 63 steps above the preset floor of 128, so the angle is 360 * 63 / 127 ≈
            // 178.6 degrees. The gobo wheel on offset 3 must follow the same formula.
            Assert.Equal(360f * 63 / 127, lyre.mLight.transform.localEulerAngles.z, 1);
            Niveau(lyre, 3, 191);
            Assert.Equal(360f * 63 / 127, lyre.GetComponent<effect>().angle1 * Mathf.Rad2Deg, 2);
            // frost pulse au maximum du preset : une valeur finie ; hors preset, le frost revient a zero et y reste
            Material impact = lyre.ListeProj[0].material;
            Niveau(lyre, 1, 255);
            // Four frames at the preset maximum are sampled, and each value must stay within 0..1.
            float[] frost = Enumerable.Range(0, 4).Select(i => { Host.Frame(); return impact.GetFloat("_Focus"); }).ToArray();
            Assert.All(frost, v => Assert.InRange(v, 0f, 1f));
            Niveau(lyre, 1, 0);
            // Three frames after leaving the preset, _Focus must be back at 0 and scaleFrost at 1.
            Host.Frames(3);
            Assert.Equal(0f, impact.GetFloat("_Focus"));
            Assert.Equal(1f, lyre.scaleFrost);
        }
        finally
        {
            controleur.Arreter();
        }
    }

    [Fact]
    public void LeDimmer16BitsSansPresetVaDuNoirAuPleinFeu()
    {
        // The first channel is flagged MSB and the second LSB, so offset 0 is the high byte and
        // offset 1 the low byte. Neither has a preset, so the whole 16-bit range applies.
        string canaux = Canal(2, "LPChannelMSB=\"1\" LPChannel16BitsIndex=\"1\"") + Canal(2, "LPChannelLSB=\"1\" LPChannel16BitsIndex=\"0\"");
        DmxServer.Serveur controleur = Scene.Controleur(Patch.Ecrire("System/3D/TRAD/TRAD1.png", canaux, 2, 1, 2));
        try
        {
            Patch.Construire(controleur);
            Projecteur pc = Patch.Appareil("App.1");
            Dimmer dimmer = pc.GetComponent<Dimmer>();
            Niveau(pc, 0, 128);
            // MSB 128 with LSB 0 gives 128 * 256 = 32768 out of 65535, about 0.5.
            Assert.Equal(32768 / 65535f, dimmer.dimmer, 4);
            Niveau(pc, 1, 255);
            // Adding LSB 255 gives 32768 + 255 = 33023.
            Assert.Equal(33023 / 65535f, dimmer.dimmer, 4);
            Niveau(pc, 0, 255);
            // MSB 255 with LSB still at 255 reaches 65535, the full value, so the light must equal
            // intensityMax.
            Assert.Equal(dimmer.intensityMax, pc.mLight.intensity, 3);
        }
        finally
        {
            controleur.Arreter();
        }
    }

    [Fact]
    public void LyreDoubleFaisceauTiltRoueDeuxEtReglagesGlobaux()
    {
        string gobo = Preset(26, 0, 255, "LPPresetIcon=\"System/Gobos/Gobo01.png\"");
        // Five channels map to offsets 0..4. Offsets 2 and 3 reuse the same gobo preset, and the
        // last channel's only preset covers 128..255.
        string canaux = Canal(1, "") + Patch.Gradateur + Canal(17, "", gobo) + Canal(17, "", gobo) + Canal(18, "", Preset(27, 128, 255, "LPPresetTarget=\"3\" LPPresetParamMin=\"5\" LPPresetParamMax=\"300\""));
        string fichier = Patch.Ecrire("System/3D/MH/MH1.png", canaux, 5, 1, 5);
        // Rewrites the written patch to declare two beams and splices the Faisceaux block in
        // before LPModes. If either search text is absent, Replace leaves the file as it was and
        // no second beam is declared.
        File.WriteAllText(fichier, File.ReadAllText(fichier).Replace("LPBeamNumber=\"1\"", "LPBeamNumber=\"2\"").Replace("\"/><LPModes>", "\"/>" + Faisceaux + "<LPModes>"));
        DmxServer.Serveur controleur = Scene.Controleur(fichier);
        // ConfigManager.qualite is static, so it is set before the build and reset in finally,
        // together with TextureManager.coefGlobalIntensity, leaving later tests at 1 and 1f.
        ConfigManager.qualite = 5;
        try
        {
            PatchManager pm = Patch.Construire(controleur);
            Projecteur lyre = Patch.Appareil("App.1");
            // tilt au niveau 0 des le depart ; volumetrique de la qualite 5 sur le calque Import, pour les deux faisceaux
            Assert.Equal(-135f, lyre.GetComponent<MouvementTilt>().angleAAtteindre, 1);
            // The mask must be a single bit, the Import layer shifted into place. It is read on
            // light2 so the second beam is checked as well.
            Assert.Equal(1 << LayerMask.NameToLayer("Import"), (int)lyre.light2.mLightVolum.m_CullingMask);
            // la rotation qui vise la seconde roue active son mot-cle
            Niveau(lyre, 4, 200);
            // Level 200 falls inside the 128..255 rotation preset.
            Assert.True(lyre.GetComponent<effect>().mat.IsKeywordEnabled("ROUE2_ROTATE"));
            // la longueur du faisceau vaut pour le second faisceau ; l'intensite globale ne compte qu'une fois
            pm.SetLongFaisceauSpot(30);
            // After SetLongFaisceauSpot, both beams must share the same range.
            Assert.Equal(lyre.mLight.range, lyre.light2.mLight.range, 3);
            pm.ModifierIntensiteGlobal(50);
            Niveau(lyre, 1, 255);
            // With offset 1 at full, the expected 0.5 * (0.5 + 3) = 1.75 contains the 50 % global
            // factor exactly once.
            Assert.Equal(0.5f * (0.5f + 6 / 2f), lyre.mLight.intensity, 3);
        }
        finally
        {
            ConfigManager.qualite = 1;
            TextureManager.coefGlobalIntensity = 1f;
            controleur.Arreter();
        }
    }

    /// <summary>
    /// Two beams, at x 25 and x 75 with y 50, spliced into patch files that need a second beam.
    /// </summary>
    const string Faisceaux = "<LPBeams LPNbBeam=\"2\"><LPBeam LPBeamPosX=\"25\" LPBeamPosY=\"50\"/><LPBeam LPBeamPosX=\"75\" LPBeamPosY=\"50\"/></LPBeams>";

    static string CanalFaisceau(int type, int faisceau)
    {
        // A negative faisceau writes LPNbBeam 0 with no beam entry; otherwise the channel gets one
        // LPBeam with that index. The preset list is always empty.
        return "<LPChannel LPChannelType=\"" + type + "\" LPChannelName=\"C" + type + "\" LPChannelColorMax=\"16711808\"><LPBeams LPNbBeam=\"" + (faisceau < 0 ? "0\">" : "1\"><LPBeam LPBeamIndex=\"" + faisceau + "\"/>") + "</LPBeams><LPPresets LPNbPreset=\"0\"/></LPChannel>";
    }

    [Fact]
    public void FaisceauxDesBarresEtMatricesEtSurfaceLed()
    {
        // barre a deux faisceaux avec dimmer de couleur : la valeur TSV du faisceau passe par le melange
        string fichier = Patch.Ecrire("System/3D/LED/LED5.png", CanalFaisceau(6, 0) + CanalFaisceau(16, 0) + CanalFaisceau(3, -1), 3, 1, 3);
        // Same two-beam rewrite as in the double-beam test. The three channels map to offsets
        // 0..2, and the first two are tied to beam 0.
        File.WriteAllText(fichier, File.ReadAllText(fichier).Replace("LPBeamNumber=\"1\"", "LPBeamNumber=\"2\"").Replace("\"/><LPModes>", "\"/>" + Faisceaux + "<LPModes>"));
        DmxServer.Serveur controleur = Scene.Controleur(fichier);
        try
        {
            Patch.Construire(controleur);
            Projecteur barre = Patch.Appareil("App.1");
            Niveau(barre, 1, 255);
            // Offset 1 at 255 must drive the beam-0 colour to white.
            Assert.Equal(new[] { 1f, 1f, 1f }, Rvb(barre.GetComponent<effect>().couleursBeam[0]));
        }
        finally
        {
            controleur.Arreter();
        }
        // matrice : l'alpha du faisceau decroit avec l'angle (tangente en degres)
        controleur = Scene.Controleur(Patch.Ecrire("System/3D/MH/MH5.png", Patch.Gradateur, 1, 1, 1));
        try
        {
            Patch.Construire(controleur);
            Projecteur matrice = Patch.Appareil("App.1");
            // Each angle is written to spotAngle, then DeplacerSource recomputes alphaColor. The
            // three readings must fall strictly as the angle grows.
            float[] alphas = new[] { 10f, 12.566f, 20f }.Select(a => { matrice.mLight.spotAngle = a; matrice.DeplacerSource(); return matrice.alphaColor; }).ToArray();
            Assert.True(alphas[0] > alphas[1] && alphas[1] > alphas[2]);
        }
        finally
        {
            controleur.Arreter();
        }
        // surface led : alpha puissance / 10 ; l'obturateur rouvert rend la couleur
        controleur = Scene.Controleur(Patch.Ecrire("System/3D/LED/LED2.png", Canal(6, "") + Canal(24, "", Preset(42, 0, 127), Preset(43, 128, 255)), 2, 1, 2));
        try
        {
            Patch.Construire(controleur);
            Projecteur panneau = Patch.Appareil("App.1");
            // Right after the build, the glow alpha reads 0.6.
            Assert.Equal(0.6f, panneau.matForGlow.color.a, 3);
            // Level 200 enters the 128..255 preset and level 0 the 0..127 one. After this round
            // trip, _Color must be white again.
            Niveau(panneau, 1, 200);
            Niveau(panneau, 1, 0);
            Assert.Equal(Color.white, panneau.matForGlow.GetColor("_Color"));
        }
        finally
        {
            controleur.Arreter();
        }
    }
}
