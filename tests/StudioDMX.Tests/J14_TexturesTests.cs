/*
 * Covers textures on objects and gobos. Png encodes a plain 4×4 image of one colour. The first
 * test imports a PNG through the texture window, drops it on the material panel of a cube, and
 * undoes the change. The second checks gobo lookup by path, its blurred variant and its cache. The
 * third imports a two-part OBJ and checks that texture, colour and UV changes reach only the
 * material chosen in the panel.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class J14_TexturesTests
{
    public static byte[] Png(Color couleur)
    {
        Texture2D t = new Texture2D(4, 4);
        // Sixteen copies fill the 4×4 texture.
        t.SetPixels(Enumerable.Repeat(couleur, 16).ToArray());
        t.Apply();
        return t.EncodeToPNG();
    }

    [Fact]
    public void LaTextureChoisieVaDansLaFenetrePuisSurLObjetEtLAnnulationLaRetire()
    {
        Scene.Construire();
        SceneManager sm = Scene.Manager<SceneManager>();
        GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
        // The cube is registered as a scene object before the frame runs, so the material panel
        // can act on it.
        Scene.Manager<ObjectManager>().ImporterNewObjet(cube, true, false);
        Host.Frame();
        string dossier = J12_ImportTests.Dossier("j14", "notes.txt", "x", "clip.avi", "x");
        File.WriteAllBytes(Path.Combine(dossier, "motif.png"), Png(Color.red));

        TextureWindow2 fenetre = sm.windowTexture.GetComponent<TextureWindow2>();
        fenetre.ImporterTexture();
        J13_DialogueFichierTests.Parcourir(fenetre.gaoOpenFileDialog, dossier);
        J12_ImportTests.Cliquer(fenetre.gaoOpenFileDialog.gaoDossierParent, "motif.png");
        Texture2D tex = sm.windowTexture.listeTextures.Single();
        Assert.Equal(Color.red, tex.GetPixel(1, 1));
        // The loaded texture keeps the pixel colour, and its name is the path of a file that
        // exists on disk.
        Assert.True(File.Exists(tex.name));
        // The window shows the texture as a RawImage named after the file; inactive children are
        // searched too.
        RawImage element = sm.windowTexture.parent.GetComponentsInChildren<RawImage>(true).Single(r => r.name == "motif.png");

        MaterialInfos2 panneau = GameObject.Find("panelMateriau").GetComponent<MaterialInfos2>();
        // init(0) points the panel at the first material of the selection.
        panneau.init(0);
        panneau.texDrop.OnDrop(new PointerEventData(null) { pointerDrag = element.gameObject });
        Material mat = cube.GetComponent<MeshRenderer>().sharedMaterial;
        Assert.Same(tex, mat.mainTexture);
        ActionManager.AnnulerDerniere();
        // Undo takes the texture off the same material again.
        Assert.Null(mat.mainTexture);
    }

    [Fact]
    public void LeGoboIntrouvableNEstPasGardeEtLeFlouEstCalculeUneFois()
    {
        Scene.Construire();
        // A gobo path that does not resolve returns null, and nothing is kept.
        Assert.Null(TextureManager.ajouterTexture("System/Gobos/absent"));
        Texture2D rond = new Texture2D(8, 8) { name = "rond" };
        for (int x = 0; x < 8; x++)
        {
            for (int y = 0; y < 8; y++)
            {
                // The left half is black and the right half white, so blurring puts a value
                // between 0.1 and 0.9 at x = 4, on the edge.
                rond.SetPixel(x, y, x < 4 ? Color.black : Color.white);
            }
        }
        rond.Apply();
        Resources.Register("System/Gobos/rond", rond);
        Assert.Same(rond, TextureManager.ajouterTexture("System/Gobos/rond"));
        Texture2D flou = TextureManager.ajouterTextureFlou("System/Gobos/rond");
        // The blurred texture is named after the source with "Flou" appended.
        Assert.Equal("rondFlou", flou.name);
        Assert.InRange(flou.GetPixel(4, 4).r, 0.1f, 0.9f);
        // A second request returns the same instance, so the blur is computed only once.
        Assert.Same(flou, TextureManager.ajouterTextureFlou("System/Gobos/rond"));
    }

    [Fact]
    public void SurUnModeleADeuxPiecesSeulLeMateriauChoisiChange()
    {
        // Two objects, a and b, each with its own usemtl, give two renderers with separate
        // materials.
        string dossier = J12_ImportTests.Dossier("j14", "deux.obj", "v 0 0 0\nv 1 0 0\nv 0 1 0\nv 0 0 1\no a\nusemtl rouge\nf 1 2 3\no b\nusemtl bleu\nf 1 2 4\n");
        ImportGeneric ig = J12_ImportTests.Ouvrir();
        SocketClient.limited = 1;
        J12_ImportTests.Parcourir(ig, dossier);
        J12_ImportTests.Cliquer(ig.gaoDossier, "deux.obj");
        ig.importer();
        Host.Frame();
        GameObject modele = Scene.Manager<ObjectManager>().listeObjets.Single(g => g.name == "deux.obj");
        // The model is selected with a click so that the material panel works on it.
        Host.mouseOver = modele;
        Input.PressMouse(0);
        Host.Frames(2);
        Material[] mats = modele.GetComponentsInChildren<MeshRenderer>().Select(r => r.sharedMaterial).ToArray();
        Assert.Equal(2, mats.Length);

        MaterialInfos2 panneau = GameObject.Find("panelMateriau").GetComponent<MaterialInfos2>();
        panneau.init(0);
        HSVPicker pick = ObjectManager.gColorPicker.GetComponent<HSVPicker>();
        // The picker acts on the first material only.
        Assert.Equal(new[] { mats[0] }, pick.tabMat);
        Texture2D tex = new Texture2D(2, 2);
        panneau.modifierTex(tex);
        panneau.couleur.onClick.Invoke();
        pick.currentColor = Color.green;
        pick.boutonValider.onClick.Invoke();
        panneau.sliderUV.value = 0.5f;
        // The slider sets both axes, 0.5 giving (0.5, 0.5); the two fields below then set U and V
        // separately, giving (2, 5).
        panneau.modifierUV();
        Assert.Equal(new Vector2(0.5f, 0.5f), mats[0].mainTextureScale);
        panneau.inputU.text = "2";
        panneau.inputV.text = "5";
        panneau.ModifierUVInput();
        Assert.Same(tex, mats[0].mainTexture);
        Assert.Equal(Color.green, mats[0].color);
        Assert.Equal(new Vector2(2, 5), mats[0].mainTextureScale);
        Assert.Null(mats[1].mainTexture);
        Assert.NotEqual(Color.green, mats[1].color);
        // The second material keeps no texture, its own colour and a scale of one.
        Assert.Equal(Vector2.one, mats[1].mainTextureScale);
    }
}
