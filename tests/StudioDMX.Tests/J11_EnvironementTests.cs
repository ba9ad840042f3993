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
        Assert.Equal(new Vector3(12f, 6f, 0.1f), salle.gaoFond.transform.localScale);
        salle.ModifierCouleur(salle.murGauche, new Color(1f, 0f, 0f, 0.5f));
        Assert.Equal("Transparent/Diffuse", salle.murGauche.shader.name);
        string dossier = J06_SauvegardeTests.Dossier();
        string image = Path.Combine(dossier, "parquet.png");
        File.WriteAllBytes(image, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg=="));
        salle.sol.mainTexture = sm.windowTexture.getTexture(image);
        salle.sol.mainTextureScale = new Vector2(4f, 4f);
        string fichier = Path.Combine(dossier, "salle.csd");
        sm.panelSauvegarde.GetComponent<OpenFileDialog2>().listeExtension[0] = ".csd";
        sm.sauvegarder(fichier);

        sm.NouvelleScene();
        Assert.Null(salle.sol.mainTexture);
        sm.panelCharger.GetComponent<OpenFileDialog2>().listeExtension[0] = ".csd";
        sm.charger(fichier);
        Host.Frames(2);
        Assert.Equal(new Vector3(12f, 6f, 18f), salle.dimension);
        Assert.True(salle.gaoPlafond.activeSelf);
        Assert.Equal(new Color(1f, 0f, 0f, 0.5f), salle.murGauche.color);
        Assert.Equal("Transparent/Diffuse", salle.murGauche.shader.name);
        Assert.Equal(image, salle.sol.mainTexture.name);
        Assert.Equal(new Vector2(4f, 4f), salle.sol.mainTextureScale);
    }
}
