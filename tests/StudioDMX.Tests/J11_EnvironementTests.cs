/*
 * Exercises the room settings. The first test sets the room size, a semi-transparent wall colour
 * and a floor texture read from a PNG written to disk. It saves, clears the room with a new scene,
 * reloads, and expects all of these back. The texture name is the file path. The second test
 * drives the six material rows of the environment panel through the colour picker, a texture drop,
 * the UV slider and texture removal, then checks that typing a width in feet changes only the
 * width.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class J11_EnvironementTests
{
    [Fact]
    public void LaSalleSesCouleursEtTexturesSontSauvees()
    {
        Scene.Construire();
        SceneManager sm = Scene.Manager<SceneManager>();
        ReglageScene salle = sm.sceneReg;
        sm.config.menubar.AfficherNouvelleScene();
        sm.SceneInterieur(true);
        sm.NouvelleScene();
        salle.changeDim(new Vector3(12f, 6f, 18f));
        // The back wall takes the room width and height and keeps a fixed depth: (12, 6, 18) gives
        // a scale of (12, 6, 0.1).
        Assert.Equal(new Vector3(12f, 6f, 0.1f), salle.gaoFond.transform.localScale);
        salle.ModifierCouleur(salle.murGauche, new Color(1f, 0f, 0f, 0.5f));
        // An alpha below 1 switches the wall material to the transparent shader, and the reload is
        // expected to keep it.
        Assert.Equal("Transparent/Diffuse", salle.murGauche.shader.name);
        string dossier = J06_SauvegardeTests.Dossier();
        string image = Path.Combine(dossier, "parquet.png");
        // Writes the PNG given inline as base64 so that getTexture reads a real file from disk.
        File.WriteAllBytes(image, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg=="));
        salle.sol.mainTexture = sm.windowTexture.getTexture(image);
        salle.sol.mainTextureScale = new Vector2(4f, 4f);
        string fichier = Path.Combine(dossier, "salle.csd");
        sm.panelSauvegarde.GetComponent<OpenFileDialog2>().listeExtension[0] = ".csd";
        sm.sauvegarder(fichier);

        sm.NouvelleScene();
        // A new scene clears the floor texture, so the later check can only pass if the reload
        // restores it.
        Assert.Null(salle.sol.mainTexture);
        sm.panelCharger.GetComponent<OpenFileDialog2>().listeExtension[0] = ".csd";
        sm.charger(fichier);
        // Two frames are run before the checks, so that any work left after the load can finish.
        Host.Frames(2);
        Assert.Equal(new Vector3(12f, 6f, 18f), salle.dimension);
        Assert.True(salle.gaoPlafond.activeSelf);
        Assert.Equal(new Color(1f, 0f, 0f, 0.5f), salle.murGauche.color);
        Assert.Equal("Transparent/Diffuse", salle.murGauche.shader.name);
        // The texture is named after its full file path, which is what the reload needs to find it
        // again.
        Assert.Equal(image, salle.sol.mainTexture.name);
        Assert.Equal(new Vector2(4f, 4f), salle.sol.mainTextureScale);
    }

    [Fact]
    public void LesLignesDuPanneauColorentTexturentEtLaTailleSeValideParEntree()
    {
        Scene.Construire();
        SceneManager sm = Scene.Manager<SceneManager>();
        ReglageScene salle = sm.sceneReg;
        sm.OuvrirScene();
        materialInfos[] lignes = sm.panelEnvironement.GetComponentsInChildren<materialInfos>();
        Assert.Equal(6, lignes.Length);
        HSVPicker picker = ObjectManager.gColorPicker.GetComponent<HSVPicker>();
        // des couleurs de suite, chacune sur sa face, deux fois sur le mur gauche
        int[] faces = { 2, 0, 2 };
        for (int k = 0; k < faces.Length; k++)
        {
            lignes[faces[k]].couleur.onClick.Invoke();
            Assert.True(picker.gameObject.activeSelf);
            picker.inputR.text = "255";
            picker.inputG.text = k.ToString();
            picker.inputB.text = "0";
            // Firing onEndEdit applies the typed R, G and B values to the picker before the colour
            // is validated.
            picker.inputB.onEndEdit.Invoke("0");
            picker.boutonValider.onClick.Invoke();
            Assert.False(picker.gameObject.activeSelf);
        }
        Assert.Equal(new Color(1, 2 / 255f, 0), salle.murGauche.color);
        Assert.Equal(new Color(1, 1 / 255f, 0), salle.sol.color);
        // The row's colour swatch follows the material it edits.
        Assert.Equal(new Color(1, 1 / 255f, 0), lignes[0].imageColor.color);

        GameObject image = new GameObject("parquet", typeof(RectTransform), typeof(UnityEngine.UI.RawImage));
        image.GetComponent<UnityEngine.UI.RawImage>().texture = new Texture2D(2, 2);
        // Dropping the RawImage gives its texture to the floor only; the ceiling stays without
        // one.
        lignes[0].texDrop.OnDrop(new UnityEngine.EventSystems.PointerEventData(null) { pointerDrag = image });
        Assert.NotNull(salle.sol.mainTexture);
        Assert.Null(salle.plafond.mainTexture);
        // The slider value is used for both texture scale axes: 3 gives (3, 3).
        lignes[0].sliderUV.value = 3;
        Assert.Equal(new Vector2(3, 3), salle.sol.mainTextureScale);
        salle.plafond.mainTexture = new Texture2D(2, 2);
        // Removing the texture from the floor row leaves the ceiling texture set just above
        // untouched.
        lignes[0].retirerTexture();
        Assert.Null(salle.sol.mainTexture);
        Assert.NotNull(salle.plafond.mainTexture);

        // en pieds, seule la largeur tapee change
        ConvertisseurManager.unitee = ConvertisseurManager.TypeUnitee._Pieds;
        try
        {
            salle.UpdateInfos();
            salle.inputLargeur.text = "40";
            salle.inputLargeur.onEndEdit.Invoke("40");
            // Only the typed width of 40 ft is converted; the height of 8 and the depth of 20 stay
            // in metres.
            Assert.Equal(new Vector3(ConvertisseurManager.Convert(40), 8, 20), salle.dimension);
        }
        finally
        {
            // Puts the shared static unit back to metric for the other tests.
            ConvertisseurManager.unitee = ConvertisseurManager.TypeUnitee._Metrique;
        }
    }
}
