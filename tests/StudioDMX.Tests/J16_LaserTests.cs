/*
 * Tests the laser fixture and ILDA reading. EcrireIlda writes a big-endian ILDA file: an optional
 * palette section, then identical frames holding the three points of Points in the requested
 * format. Pixels counts the pixels of one exact colour. The fixture test follows DMX channels for
 * pattern, colour, render mode, zoom and rotation, then loads an ILDA frame. A theory reads each
 * format back, another test covers a missing pattern followed by one larger than the texture, and
 * a missing file is refused.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class J16_LaserTests
{
    // un point ILDA : x, y, z, statut (0x40 eteint, 0x80 dernier), couleur r g b, index palette
    struct P
    {
        public short x, y, z; public byte statut, r, g, b, index;
        public P(short x, short y, short z, byte statut, byte r, byte g, byte b, byte index)
        {
            this.x = x; this.y = y; this.z = z; this.statut = statut; this.r = r; this.g = g; this.b = b; this.index = index;
        }
    }

    // orange (palette 8), bleu eteint (palette 40), rouge dernier point (palette 0)
    static readonly P[] Points =
    {
        new P(1000, -2000, 300, 0, 255, 128, 0, 8),
        new P(-32768, 32767, -5, 0x40, 0, 0, 255, 40),
        new P(16384, 0, 0, 0x80, 255, 0, 0, 0),
    };

    /// <summary>
    /// Writes the low 16 bits, high byte first: -2000 is 0xF830, written as F8 then 30.
    /// </summary>
    static void Be(BinaryWriter w, int v)
    {
        w.Write((byte)(v >> 8));
        w.Write((byte)v);
    }

    // fichier .ild (gros-boutiste) : une palette de nbCouleurs (format 2, total de frames reserve a 0) si > 0,
    // puis nbFrames frames identiques au format donne
    static string EcrireIlda(int format, int nbFrames, int nbCouleurs = 0)
    {
        // The file name carries the format, frame count and colour count, so each theory case
        // writes its own file.
        string chemin = Path.Combine(Path.GetTempPath(), "j16-format" + format + "-" + nbFrames + "-" + nbCouleurs + ".ild");
        using (BinaryWriter w = new BinaryWriter(File.Create(chemin)))
        {
            if (nbCouleurs > 0)
            {
                // The header is "ILDA", three zero bytes and the format byte, here 2 for a palette
                // section.
                w.Write(new byte[] { (byte)'I', (byte)'L', (byte)'D', (byte)'A', 0, 0, 0, 2 });
                // This string fills the 16-byte name field.
                w.Write(System.Text.Encoding.ASCII.GetBytes("palette NovaBeam"));
                Be(w, nbCouleurs);
                // Fills the six remaining header bytes and three bytes per palette colour, all
                // with zeros.
                w.Write(new byte[4 + 2 + nbCouleurs * 3]);
            }
            for (int f = 0; f < nbFrames; f++)
            {
                w.Write(new byte[] { (byte)'I', (byte)'L', (byte)'D', (byte)'A', 0, 0, 0, (byte)format });
                // The frame name fills 16 bytes while f is a single digit.
                w.Write(System.Text.Encoding.ASCII.GetBytes("frame" + f + "  NovaBeam"));
                // The frame header carries the record count (3 points), the frame number and the
                // frame total, then the projector byte and the reserved byte.
                Be(w, Points.Length);
                Be(w, f);
                Be(w, nbFrames);
                w.Write((byte)0);
                w.Write((byte)0);
                foreach (P p in Points)
                {
                    Be(w, p.x);
                    Be(w, p.y);
                    // Only formats 0 and 4 carry z.
                    if (format == 0 || format == 4) Be(w, p.z);
                    w.Write(p.statut);
                    // Formats 0 and 1 use a palette index; the other formats write true colour as
                    // blue, green, red.
                    if (format < 2) w.Write(p.index);
                    else w.Write(new byte[] { p.b, p.g, p.r });
                }
            }
        }
        return chemin;
    }

    /// <summary>
    /// Colours must match exactly to be counted.
    /// </summary>
    static int Pixels(Texture2D tex, Color c)
    {
        int n = 0;
        foreach (Color p in tex.GetPixels())
        {
            if (p == c) n++;
        }
        return n;
    }

    [Fact]
    public void LeLaserDuPatchDessineSonPatternEtSuitSesCanaux()
    {
        DmxServer.Serveur controleur = Scene.Controleur();
        try
        {
            Scene.Construire("--dmx", "127.0.0.1:" + controleur.Port);
            PatchManager pm = Scene.Manager<PatchManager>();
            LaserRenderer lr = null;
            // Waits up to 10000 for a patched fixture with a laser renderer whose pattern is
            // loaded; lr is set inside the condition.
            Assert.True(Scene.Attendre(() =>
            {
                Projecteur p = pm.listeProjecteur.Find(x => x.laserRenderer != null);
                lr = p == null ? null : p.laserRenderer;
                return lr != null && lr.mLogos != null;
            }, 10000));
            Host.Frames(2);
            // niveaux a 0 : pattern 1, rouge, rendu points
            Assert.Same(PatternManager.getPattern("Pattern0003"), lr.mLogos);
            Assert.Equal(LaserRenderer.TypeRendu._Point, lr.typeRendu);
            Assert.True(Pixels(lr.impactLaser, Color.red) > 20);
            // The impact texture is also the shadow texture of the first projector material.
            Assert.Same(lr.impactLaser, lr.proj.ListeProj[0].material.GetTexture("_ShadowTex"));

            // Laser.6 a l'adresse 100 : pattern 102, couleur 103, rendu 104, zoom 105, rotation X 106
            controleur.ModifierNiveau(0, 102, 200);
            controleur.ModifierNiveau(0, 103, 130);
            controleur.ModifierNiveau(0, 104, 100);
            controleur.ModifierNiveau(0, 105, 255);
            controleur.ModifierNiveau(0, 106, 32);
            // Waits until the zoom and colour channels have taken effect before checking the
            // drawing.
            Assert.True(Scene.Attendre(() => lr.projection.fieldOfView == 45f && lr.currentColor1 == Color.blue));
            Host.Frames(2);
            Assert.Same(PatternManager.getPattern("Pattern00033"), lr.mLogos);
            Assert.Equal(LaserRenderer.TypeRendu._Ligne, lr.typeRendu);
            // After the change to blue, no red pixel is left in the impact texture.
            Assert.Equal(0, Pixels(lr.impactLaser, Color.red));
            Assert.True(Pixels(lr.impactLaser, Color.blue) > 100);
            Assert.Equal(Color.blue, lr.proj.listeMatVolumetric[0].GetColor("_Color"));
            Assert.Equal(1.5f, lr.transform.localScale.x, 3);
            // A channel value of 32 gives 32 / 127 × 360 ≈ 90.7 degrees on x.
            Assert.Equal(32 / 127f * 360f, lr.totalAngles.x, 1);

            // la distance seule ne tourne pas le dessin
            lr.transformationZ(30);
            Vector3 avant = lr.points[0];
            pm.SetLongFaisceauLaser(TextureManager.coefGlobalLongLaser);
            // Changing the beam length leaves the first point where it was.
            Assert.Equal(avant, lr.points[0]);
            Host.Frames(2);

            // une frame ILDA au format 4 : le faisceau part de ses points, a ses couleurs
            lr.chargerIlda(EcrireIlda(4, 1));
            Assert.True(lr.chargement);
            Mesh m = lr.GetComponent<MeshFilter>().mesh;
            // Coordinates are scaled by 2 / 32768, and z is shifted back by the distance: 1000
            // gives about 0.061 and -2000 about -0.122.
            Assert.Equal(new Vector3(1000 / 32768f * 2, -2000 / 32768f * 2, 300 / 32768f * 2 - lr.distance), m.vertices[0]);
            // The vertex colour has alpha 0, and the blanked second point is fully clear.
            Assert.Equal(new Color(1f, 128 / 255f, 0f, 0f), m.colors[0]);
            Assert.Equal(Color.clear, m.colors[1]);
            // puis une couleur : 3 points au lieu des 49 du pattern
            controleur.ModifierNiveau(0, 103, 0);
            Assert.True(Scene.Attendre(() => lr.currentColor1 == Color.red));
            Host.Frames(2);
            Assert.Equal(Color.red, lr.proj.listeMatVolumetric[0].GetColor("_Color"));
        }
        finally
        {
            controleur.Arreter();
        }
    }

    /// <summary>
    /// Cases cover the palette-index formats 0 and 1, the true-colour formats 4 and 5, and format 4
    /// preceded by a three-colour palette.
    /// </summary>
    [Theory]
    [InlineData(0, 0)]
    [InlineData(1, 0)]
    [InlineData(4, 0)]
    [InlineData(5, 0)]
    [InlineData(4, 3)]
    public void ChaqueFormatDonneSesFramesPointsCouleursEtExtinctions(int format, int nbCouleurs)
    {
        IldaFile ilda = IldaFileManager.ChargerFichierIlda(EcrireIlda(format, 2, nbCouleurs));
        // The palette section is not counted as a frame; only the two frames are.
        Assert.Equal(2, ilda.GetFrameCount());
        IldaFrame frame = ilda.GetFrame(1);
        Assert.Equal(3, frame.GetPointCount());
        bool en3D = format == 0 || format == 4;
        for (int i = 0; i < Points.Length; i++)
        {
            IldaPoint p = frame.GetPoint(i);
            Assert.Equal(Points[i].x, p.GetX());
            Assert.Equal(Points[i].y, p.GetY());
            // 2D formats give z = 0.
            Assert.Equal(en3D ? Points[i].z : 0, p.GetZ());
            // Only status 0x40 means blanked; the 0x80 last-point flag does not.
            Assert.Equal(Points[i].statut == 0x40, p.getBlanked());
        }
        // Orange and red are expected for every format, including the palette formats 0 and 1
        // through indexes 8 and 0.
        Assert.Equal(new Color(1f, 128 / 255f, 0f), frame.GetPoint(0).GetColor());
        Assert.Equal(new Color(1f, 0f, 0f), frame.GetPoint(2).GetColor());
        Assert.Equal(0, frame.GetPoint(1).GetB());
        // The blanked point reads as black with blue 0, even though blue 255 was written.
        Assert.Equal(Color.black, frame.GetPoint(1).GetColor());
    }

    // pattern 1 introuvable : le laser reste sans dessin, ses remises a zero et son ouverture passent ;
    // pattern 2 d'un fichier de l'utilisateur qui deborde de la texture, en rendu points
    [Fact]
    public void UnLaserSansPatternPuisAvecUnPatternQuiDeborde()
    {
        string patch = Path.Combine(Path.GetTempPath(), "j16-patch-patterns.xml");
        // A copy of the example patch names an unknown file for the first pattern and the user
        // file for the second.
        File.WriteAllText(patch, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "patch-exemple.xml"))
            .Replace("Pattern0003.png", "Inconnu.png").Replace("Pattern00033.png", "J16Grand.png"));
        string grand = Path.Combine(Application.dataPath, "../data/Patterns/J16Grand.txt");
        // Three points at x = ±200 and y = 150, written to the data folder's Patterns directory.
        File.WriteAllText(grand, "-200 0 0 1 1 1\n0 150 0 1 1 1\n200 0 0 1 1 1\n");
        DmxServer.Serveur controleur = Scene.Controleur(patch);
        try
        {
            Scene.Construire("--dmx", "127.0.0.1:" + controleur.Port);
            PatchManager pm = Scene.Manager<PatchManager>();
            Projecteur p = null;
            // Waits up to 10000 for a laser fixture that has finished loading.
            Assert.True(Scene.Attendre(() => (p = pm.listeProjecteur.Find(x => x.laserRenderer != null)) != null
                && p.laserRenderer.chargerOk, 10000));
            Host.Frames(2);
            Assert.Null(p.laserRenderer.mLogos);
            p.laserRenderer.reinitX();
            p.laserRenderer.reinitY();
            p.laserRenderer.reinitZ();
            p.ModifierOpenBeam(20);
            // With no pattern, the resets and the beam opening still work; an opening of 20 sets
            // the field of view to 20.
            Assert.Equal(20f, p.laserRenderer.projection.fieldOfView);

            controleur.ModifierNiveau(0, 102, 200);
            Assert.True(Scene.Attendre(() => p.laserRenderer.mLogos != null));
            Host.Frames(2);
            // The three-point user pattern gives six mesh vertices.
            Assert.Equal(6, p.laserRenderer.GetComponent<MeshFilter>().mesh.vertices.Length);
            // In point mode only three red pixels are drawn.
            Assert.Equal(3, Pixels(p.laserRenderer.impactLaser, Color.red));
        }
        finally
        {
            controleur.Arreter();
            // Deletes the pattern file written into the data folder.
            File.Delete(grand);
        }
    }

    [Fact]
    public void UnFichierAbsentNeSeChargePas()
    {
        string absent = Path.Combine(Path.GetTempPath(), "j16-absent.ild");
        // Load returns false for a missing file, and the manager returns null.
        Assert.False(new IldaFile().Load(absent));
        Assert.Null(IldaFileManager.ChargerFichierIlda(absent));
    }
}
