/*
 * Checks automatic placement of imported objects in lines, a circle and a matrix. Panneau imports
 * nb cubes spaced 0.3 along x at height 1 and depth 2, runs one frame, and returns the
 * PlacementAuto on PanelPlacement. Saisir edits a field the way a user would, by setting the text
 * and then firing onEndEdit. Ecarts asserts that object i sits at (0,1,2) + pas * i within 1 mm,
 * so every layout is anchored on the first cube.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class J25_PlacementTests
{
    static PlacementAuto Panneau(int nb, out List<GameObject> objets)
    {
        Scene.Construire();
        SocketClient.limited = 1;
        ObjectManager om = Scene.Manager<ObjectManager>();
        objets = new List<GameObject>();
        for (int i = 0; i < nb; i++)
        {
            GameObject g = GameObject.CreatePrimitive(PrimitiveType.Cube);
            g.transform.position = new Vector3(i * 0.3f, 1, 2);
            om.ImporterNewObjet(g, true, false);
            objets.Add(g);
        }
        Host.Frame();
        return GameObject.Find("PanelPlacement").GetComponent<PlacementAuto>();
    }

    static void Saisir(UnityEngine.UI.InputField champ, string texte)
    {
        champ.text = texte;
        // Setting text alone applies nothing; the placement is updated only when onEndEdit is
        // invoked.
        champ.onEndEdit.Invoke(texte);
    }

    static void Ecarts(List<GameObject> objets, Vector3 pas)
    {
        for (int i = 0; i < objets.Count; i++)
        {
            Assert.True(Vector3.Distance(new Vector3(0, 1, 2) + pas * i, objets[i].transform.position) < 0.001f);
        }
    }

    [Fact]
    public void LesLignesEnTraversEnHauteurEtEnProfondeurSuiventLaDistance()
    {
        List<GameObject> objets;
        PlacementAuto p = Panneau(3, out objets);
        // A horizontal line starts at a spacing of 1. The plus button adds 0.1, shown as "1.10".
        p.horizontal();
        Ecarts(objets, new Vector3(1, 0, 0));
        Saisir(p.input1, "2.5");
        Ecarts(objets, new Vector3(2.5f, 0, 0));
        p.vertical();
        Ecarts(objets, new Vector3(0, 1, 0));
        p.ajouterSlider1Plus();
        Assert.Equal("1.10", p.input1.text);
        Ecarts(objets, new Vector3(0, 1.1f, 0));
        p.profondeur();
        Ecarts(objets, new Vector3(0, 0, 1));
    }

    [Fact]
    public void LeCercleSuitSonDiametreEtLesBoutonsDeLAngle()
    {
        List<GameObject> objets;
        PlacementAuto p = Panneau(4, out objets);
        // (0.45,1,2) is the centre of the four cubes: x runs from 0 to 0.9, and the midpoint is
        // 0.45.
        Vector3 centre = new Vector3(0.45f, 1, 2);
        p.cercle();
        // A diameter of "4" gives a radius of 2, and object i sits at i * 90 degrees around the
        // centre.
        Saisir(p.input1, "4");
        for (int i = 0; i < 4; i++)
        {
            float a = i * 90 * Mathf.Deg2Rad;
            Assert.True(Vector3.Distance(centre + new Vector3(Mathf.Cos(a) * 2, 0, Mathf.Sin(a) * 2), objets[i].transform.position) < 0.001f);
        }
        // le bouton - de l'angle : 360 -> 359 degres, le pas devient 359/3
        p.button2moins.OnPointerClick(null);
        Assert.Equal("359", p.input2.text);
        float b = 359f / 3 * Mathf.Deg2Rad;
        // Object 1 is checked at 359/3 degrees.
        Assert.True(Vector3.Distance(centre + new Vector3(Mathf.Cos(b) * 2, 0, Mathf.Sin(b) * 2), objets[1].transform.position) < 0.001f);
    }

    [Theory]
    [InlineData(7)]
    [InlineData(13)]
    public void LaMatriceAAssezDeLignesPourTousLesObjets(int nb)
    {
        List<GameObject> objets;
        PlacementAuto p = Panneau(nb, out objets);
        p.matrix();
        int colonnes = int.Parse(p.colonne.text), lignes = int.Parse(p.ligne.text);
        // The column and row fields must match the distinct x and z values actually used.
        Assert.Equal(colonnes, objets.Select(g => g.transform.position.x).Distinct().Count());
        Assert.Equal(lignes, objets.Select(g => g.transform.position.z).Distinct().Count());
        p.retirerColonneMatrix();
        // The expected row count is the ceiling of nb over the remaining columns. For example, 7
        // objects over 3 columns gives (7+2)/3 = 3 rows.
        Assert.Equal((nb + colonnes - 2) / (colonnes - 1), int.Parse(p.ligne.text));
        Assert.Equal(int.Parse(p.ligne.text), objets.Select(g => g.transform.position.z).Distinct().Count());
        // une colonne de moins : la deuxieme ligne commence un objet plus tot, un metre derriere
        Assert.Equal(new Vector3(0, 0, -1), objets[colonnes - 1].transform.position - objets[0].transform.position);
        // la molette sur le champ des colonnes en ajoute une
        p.fieldEventCol.focus = true;
        // With focus on the column field, one scroll step up adds a column back, updating both the
        // text and nbColonne.
        Input.Scroll(new Vector2(0, 1));
        Host.Frame();
        Assert.Equal(colonnes.ToString(), p.colonne.text);
        Assert.Equal(colonnes, p.nbColonne);
    }
}
