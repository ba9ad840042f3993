using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Le patch d'exemple du controleur, ou un patch ecrit par le test (appareils d'une bibliotheque donnee)
public static class Patch
{
    /// <summary>
    /// This returns only after PatchOK, so callers read a built fixture list. The 10000 wait is
    /// longer than the default.
    /// </summary>
    public static PatchManager Construire(DmxServer.Serveur controleur)
    {
        Scene.Construire("--dmx", "127.0.0.1:" + controleur.Port);
        PatchManager pm = Scene.Manager<PatchManager>();
        Assert.True(Scene.Attendre(() => pm.client.PatchOK, 10000));
        Host.Frames(2);
        return pm;
    }

    public static Projecteur Appareil(string nom)
    {
        // First throws if no fixture has that name, so a wrong name fails loudly.
        return Scene.Manager<PatchManager>().listeProjecteur.First(p => p.name == nom);
    }

    // une bibliotheque LPLibrary : proprietes, canaux (xml) et nb appareils aux adresses 0, pas, 2*pas...
    public static string Ecrire(string objet3D, string canaux, int nbCanaux, int nb, int pas)
    {
        // With nb = 3 and pas = 2 the fixtures are App.1..App.3 at addresses 0, 2 and 4, all in
        // universe 0.
        StringBuilder sb = new StringBuilder("<LPPatch LPNumber=\"" + nb + "\"><LPLibrary LPName=\"Test/Appareil.cp1\" LPMatrixId=\"-1\">");
        sb.Append("<LPProperties LPFixtPath=\"Test/Appareil.cp1\" LPFixtType=\"0\" LPShapeType=\"1\" LPPictureIndex=\"0\" LPBeamOpening=\"20\" LPAmpliPan=\"540\" LPAmpliTilt=\"270\" LPTimePan=\"3000\" LPTimeTilt=\"2000\" LP3DObject=\"" + objet3D + "\" LPIntensity=\"6\" LPBeamClr=\"16777215\" LPDim=\"0\" LPSizeX=\"30\" LPSizeY=\"30\" LPSizeZ=\"30\" LPBeamNumber=\"1\" LPBeamNumberY=\"1\" LPPanTiltRot=\"1\"/>");
        sb.Append("<LPModes><LPMode LPNbChannel=\"" + nbCanaux + "\">" + canaux + "</LPMode></LPModes><LPFixtures>");
        for (int i = 0; i < nb; i++)
        {
            sb.Append("<LPFixture LPAddress=\"" + (i * pas) + "\" LPId=\"" + (i + 1) + "\" LPName=\"App." + (i + 1) + "\" LPUniverse=\"0\" LPInvTilt=\"0\" LPInvPan=\"0\" LPPosX=\"0\" LPPosY=\"0\" LPUpdated=\"0\"/>");
        }
        sb.Append("</LPFixtures></LPLibrary></LPPatch>");
        // Each file gets a unique name, so tests never share a patch file.
        string fichier = Path.Combine(Path.GetTempPath(), "patch-" + Guid.NewGuid() + ".xml");
        File.WriteAllText(fichier, sb.ToString());
        return fichier;
    }

    /// <summary>
    /// This is one dimmer channel whose single preset spreads DMX 0-255 over parameter 0-100.
    /// </summary>
    public const string Gradateur = "<LPChannel LPChannelType=\"2\" LPChannelName=\"Dimmer\"><LPPresets LPNbPreset=\"1\"><LPPreset LPPresetType=\"8\" LPPresetDmxStart=\"0\" LPPresetDmxEnd=\"255\" LPPresetParamMin=\"0\" LPPresetParamMax=\"100\"/></LPPresets></LPChannel>";
}

public class J02_PatchTests
{
    [Fact]
    public void LePatchDuControleurConstruitSesAppareilsEtLaLegende()
    {
        DmxServer.Serveur controleur = Scene.Controleur();
        try
        {
            PatchManager pm = Patch.Construire(controleur);
            Assert.Equal(new[] { "Spot.1", "ParLED.2", "WashCMY.3", "BarreLED.4", "PC.5", "Laser.6" }, pm.listeProjecteur.Select(p => p.name).ToArray());
            // In the sample patch the fixtures sit every 20 channels, starting at 0.
            Assert.Equal(new[] { 0, 20, 40, 60, 80, 100 }, pm.listeProjecteur.Select(p => p.adresseDmxDepart).ToArray());
            Assert.Equal(new[] { 17, 10, 7, 13, 1, 8 }, pm.listeProjecteur.Select(p => p.listeChannel.Count).ToArray());
            Projecteur spot = pm.listeProjecteur[0];
            // There is one PresetData component under "LesPresets" for every preset of every
            // channel.
            Assert.Equal(spot.listeChannel.Sum(c => c.listePreset.Count), spot.transform.Find("LesPresets").GetComponents<PresetData>().Length);
            Assert.All(pm.listeProjecteur.SelectMany(p => p.listeChannel).SelectMany(c => c.listePreset), pd => Assert.NotNull(pd.effets));
            Assert.Equal(new[] { "MouvementPan", "MouvementTilt", "Dimmer", "Trichromie", "Trichromie", "Trichromie", "Zoom" },
                pm.listeProjecteur[2].listeEffets.Select(e => e.nameEffets).ToArray());
            Assert.True(pm.listeProjecteur[1].transform.IsChildOf(Scene.Manager<ObjectManager>().racineObjets.transform));
            // Address 20 is labelled "21", so the world label is one-based.
            Assert.Equal("21", pm.listeProjecteur[1].worldUi.texte.text);

            InfosProjecteur[] legende = Scene.Manager<LayerManager>().parent.GetComponentsInChildren<InfosProjecteur>(true);
            Assert.Equal(6, legende.Length);
            Assert.Equal("Demo/WashCMY\nQuantitée : 1", legende[2].texte.text);
        }
        finally
        {
            controleur.Arreter();
        }
    }

    [Fact]
    public void EnModeLimiteLePatchSArreteALimiteEtMontreLaFenetreDemo()
    {
        // This writes nbProj + 2 one-channel dimmers at consecutive addresses, which is two more
        // than the limit.
        DmxServer.Serveur controleur = Scene.Controleur(Patch.Ecrire("System/3D/TRAD/TRAD1.png", Patch.Gradateur, 1, SocketClient.Limit.nbProj + 2, 1));
        try
        {
            PatchManager pm = Patch.Construire(controleur);
            Assert.Equal(0, SocketClient.limited);
            // In limited mode the patch keeps the first nbProj fixtures and drops the rest.
            Assert.Equal(SocketClient.Limit.nbProj, pm.listeProjecteur.Count);
            Assert.True(pm.fenetreDemo.activeSelf);
        }
        finally
        {
            controleur.Arreter();
        }
    }

    [Fact]
    public void SansPatchAutoLaFenetreDePatchAttendPatcher()
    {
        DmxServer.Serveur controleur = Scene.Controleur();
        // patchAuto is static and is restored in finally, so later tests see the default.
        ConfigManager.patchAuto = false;
        try
        {
            Scene.Construire("--dmx", "127.0.0.1:" + controleur.Port);
            PatchManager pm = Scene.Manager<PatchManager>();
            Assert.True(Scene.Attendre(() => pm.windowPatch.activeSelf));
            // After 120 more frames the list is still empty, so nothing patches until Patcher is
            // called.
            Host.Frames(120);
            Assert.Empty(pm.listeProjecteur);
            pm.Patcher();
            Assert.Equal(6, pm.listeProjecteur.Count);
            Assert.False(pm.windowPatch.activeSelf);
        }
        finally
        {
            ConfigManager.patchAuto = true;
            controleur.Arreter();
        }
    }

    [Fact]
    public void PatcherDeNouveauRendAChaqueAppareilSesCouleurs()
    {
        DmxServer.Serveur controleur = Scene.Controleur();
        try
        {
            PatchManager pm = Patch.Construire(controleur);
            GizmoSelect gs = Patch.Appareil("Spot.1").GetComponent<GizmoSelect>();
            // Only Spot.1 is recoloured; after the re-patch it must stay red, and ParLED.2 must
            // keep its own colours.
            for (int k = 0; k < gs.couleurParDefaut.Count; k++) gs.couleurParDefaut[k] = Color.red;
            Color[] couleursPar = Patch.Appareil("ParLED.2").GetComponent<GizmoSelect>().couleurParDefaut.ToArray();
            pm.Patcher();
            Assert.All(Patch.Appareil("Spot.1").GetComponent<GizmoSelect>().couleurParDefaut, c => Assert.Equal(Color.red, c));
            Assert.Equal(couleursPar, Patch.Appareil("ParLED.2").GetComponent<GizmoSelect>().couleurParDefaut.ToArray());
        }
        finally
        {
            controleur.Arreter();
        }
    }

    [Fact]
    public void UnAppareilSansObjet3DConnuEstSaute()
    {
        // An unknown 3D object skips that fixture instead of failing the whole patch.
        DmxServer.Serveur controleur = Scene.Controleur(Patch.Ecrire("Inconnu.png", Patch.Gradateur, 1, 1, 1));
        try
        {
            Assert.Empty(Patch.Construire(controleur).listeProjecteur);
        }
        finally
        {
            controleur.Arreter();
        }
    }

    [Fact]
    public void UnPatchVideNEmpechePasLePatchSuivant()
    {
        // This file has a fixed name rather than a Guid.
        string vide = Path.Combine(Path.GetTempPath(), "patch-vide.xml");
        File.WriteAllText(vide, "");
        DmxServer.Serveur controleur = Scene.Controleur(vide);
        try
        {
            Scene.Construire("--dmx", "127.0.0.1:" + controleur.Port);
            PatchManager pm = Scene.Manager<PatchManager>();
            Assert.True(Scene.Attendre(() => pm.client.connecte));
            // This waits in real time as well as in frames, so the empty patch is received and
            // handled before the next one is fed.
            System.Threading.Thread.Sleep(300);
            Host.Frames(150);
            // fichierName is given the XML text itself, not a path.
            pm.fichierName = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "patch-exemple.xml"));
            pm.necessiteUpdatePatch = true;
            Host.Frames(120);
            Assert.Equal(6, pm.listeProjecteur.Count);
        }
        finally
        {
            controleur.Arreter();
        }
    }
}

public class J02_RepatchTests
{
    [Fact]
    public void UnNouveauPatchGardeLaPoseEtLeGroupeDesAppareils()
    {
        DmxServer.Serveur controleur = Scene.Controleur();
        try
        {
            PatchManager pm = Patch.Construire(controleur);
            Projecteur spot = Patch.Appareil("Spot.1");
            spot.transform.localPosition = new Vector3(1, 2, 3);
            Scene.Manager<ObjectManager>().MettreDansGroupe("Face", spot.gameObject, 7, Vector3.zero, Vector3.zero);
            pm.DupliquerProjecteur(spot);
            Projecteur clone = pm.listeProjecteur.Last();
            pm.necessiteUpdatePatch = true;
            // The old Spot compares equal to null once the re-patch has destroyed it.
            Assert.True(Scene.Attendre(() => spot == null && pm.client.PatchOK));
            Projecteur nouveau = Patch.Appareil("Spot.1");
            Assert.Equal(new Vector3(1, 2, 3), nouveau.transform.localPosition);
            // The group is matched by name only.
            Assert.Equal("Face", nouveau.transform.parent.name);
            // le clone garde ses canaux sans doublons
            Assert.Equal(17, clone.GetComponents<ChannelData>().Length);
        }
        finally
        {
            controleur.Arreter();
        }
    }
}
