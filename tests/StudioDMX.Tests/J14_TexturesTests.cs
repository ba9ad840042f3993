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
        Scene.Manager<ObjectManager>().ImporterNewObjet(cube, true, false);
        Host.Frame();
        string dossier = J12_ImportTests.Dossier("j14", "notes.txt", "x", "clip.avi", "x");
        File.WriteAllBytes(Path.Combine(dossier, "motif.png"), Png(Color.red));

        TextureWindow2 fenetre = sm.windowTexture.GetComponent<TextureWindow2>();
        fenetre.ImporterTexture();
        J13_DialogueFichierTests.Parcourir(fenetre.gaoOpenFileDialog, dossier);
        Assert.Equal(new[] { "clip.avi", "motif.png" }, fenetre.gaoOpenFileDialog.gaoDossierParent.GetComponentsInChildren<Button>().Select(b => b.name).OrderBy(n => n));
        J12_ImportTests.Cliquer(fenetre.gaoOpenFileDialog.gaoDossierParent, "motif.png");
        Texture2D tex = sm.windowTexture.listeTextures.Single();
        Assert.Equal(Color.red, tex.GetPixel(1, 1));
        Assert.True(File.Exists(tex.name));
        RawImage element = sm.windowTexture.parent.GetComponentsInChildren<RawImage>(true).Single(r => r.name == "motif.png");

        MaterialInfos2 panneau = GameObject.Find("panelMateriau").GetComponent<MaterialInfos2>();
        panneau.init(0);
        panneau.texDrop.OnDrop(new PointerEventData(null) { pointerDrag = element.gameObject });
        Material mat = cube.GetComponent<MeshRenderer>().sharedMaterial;
        Assert.Same(tex, mat.mainTexture);
        ActionManager.AnnulerDerniere();
        Assert.Null(mat.mainTexture);
    }
}
