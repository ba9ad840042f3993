/*
 * Exercises the layer manager end to end: cubes go through the object importer, and layers are
 * added and edited through their panel rows and combo boxes. Each step is checked on the imported
 * object's layer name, material colour, Unity layer and active state. Importer hands back the
 * cube's GizmoSelect, and Ligne finds a layer's row by its index. The last test instead starts a
 * local DMX controller, waits for its six projectors and checks the generated legend.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class J17_CalquesTests
{
    // un cube importe comme le fait l'importeur, son layer automatique pose (1.4 s)
    static GizmoSelect Importer(string nom)
    {
        GameObject go = GameObject.CreatePrimitive(PrimitiveType.Cube);
        go.name = nom;
        Scene.Manager<ObjectManager>().ImporterNewObjet(go, false, false);
        // At 60 frames per second, the rate the camera tests count with, 100 frames are about 1.67
        // s, which is past the 1.4 s.
        Host.Frames(100);
        return go.GetComponent<GizmoSelect>();
    }

    static StructLayer Ligne(LayerManager lm, int index)
    {
        // Only active rows are searched, and null means no row carries that index, which the tests
        // use to prove a row is gone.
        foreach (StructLayer s in lm.panelParent.GetComponentsInChildren<StructLayer>())
        {
            if (s.index == index) return s;
        }
        return null;
    }

    [Fact]
    public void UnLayerAjouteRenommeColoreCacheFilaireEtSupprimeEntraineSesObjets()
    {
        Scene.Construire();
        LayerManager lm = Scene.Manager<LayerManager>();
        lm.afficherFenetreLayer();
        GizmoSelect cube = Importer("Cube");
        Assert.Equal("None", cube.myLayer);

        lm.AjouterNouveauLayer();
        // The combo lists "None" first, so list index 3 is combo option 4; the same offset makes
        // option 0 mean "None" further down.
        Assert.Equal("New", lm.listeLayer[3].name);
        Assert.Equal("New", lm.comboLayerForObjet.options[4].text);
        // The cube is selected and a frame is run before ModifierChoixLayer gives option 4 to the
        // selection.
        cube.Select2();
        Host.Frame();
        lm.ModifierChoixLayer(4);
        Assert.Equal("New", cube.myLayer);

        StructLayer ligne = Ligne(lm, 3);
        // A rename through the row's end-edit event reaches both the combo entry and the layer
        // name that the cube reports.
        ligne.nameLayer.onEndEdit.Invoke("Decor");
        Assert.Equal("Decor", lm.comboLayer.options[4].text);
        Assert.Equal("Decor", cube.getMyLayer());

        // The colour goes through the shared picker: the row button aims it at this layer, and its
        // validate button applies the current colour to the layer, the row swatch and the cube's
        // material.
        ligne.colorButton.onClick.Invoke();
        lm.colorPicker.currentColor = Color.red;
        lm.colorPicker.boutonValider.onClick.Invoke();
        Assert.Equal(Color.red, lm.listeLayer[3].couleur);
        Assert.Equal(Color.red, ligne.color.color);
        Assert.Equal(Color.red, cube.GetComponent<MeshRenderer>().material.color);

        ligne.filaire.isOn = true;
        Assert.Equal(LayerMask.NameToLayer("Filaire"), cube.gameObject.layer);
        ligne.visible.isOn = false;
        Assert.False(cube.gameObject.activeSelf);
        ligne.visible.isOn = true;

        // Deleting the row drops both the list entry and its combo option, leaving 4 options for 3
        // layers, and the test expects the cube to fall back to "Projector".
        ligne.supprimer.onClick.Invoke();
        Assert.Equal(3, lm.listeLayer.Count);
        Assert.Null(Ligne(lm, 3));
        Assert.Equal(4, lm.comboLayer.options.Count);
        Assert.Equal("Projector", cube.myLayer);

        // le premier layer supprime, ses objets ne gardent ni son nom ni son rendu filaire
        Ligne(lm, 0).filaire.isOn = true;
        Ligne(lm, 0).supprimer.onClick.Invoke();
        Assert.Equal("None", cube.myLayer);
        Assert.Equal(LayerMask.NameToLayer("Import"), cube.gameObject.layer);
    }

    [Fact]
    public void SupprimerUnLayerDuMilieuDecaleLesLignesSuivantesEtNoneVideLeLayerDUnGroupe()
    {
        Scene.Construire();
        LayerManager lm = Scene.Manager<LayerManager>();
        ObjectManager om = Scene.Manager<ObjectManager>();
        GizmoSelect a = Importer("A"), b = Importer("B");
        lm.AjouterNouveauLayer();
        lm.AjouterNouveauLayer();
        a.Select2();
        Host.Frame();
        // The two added layers are named New and New_0, so option 5 is the second of them.
        lm.ModifierChoixLayer(5);
        Assert.Equal("New_0", a.myLayer);

        Ligne(lm, 3).supprimer.onClick.Invoke();
        StructLayer ligne = Ligne(lm, 3);
        // Deleting row 3 moves the following row up to index 3, and that row's visibility toggle
        // still controls A.
        Assert.Equal("New_0", ligne.nameLayer.text);
        ligne.visible.isOn = false;
        Assert.False(a.gameObject.activeSelf);
        ligne.visible.isOn = true;

        om.MettreDansGroupe("G", a.gameObject, -1, Vector3.zero, Vector3.zero);
        om.MettreDansGroupe("G", b.gameObject, a.parent.id, Vector3.zero, Vector3.zero);
        a.Select();
        Host.Frame();
        lm.ModifierChoixLayer(0);
        Assert.Equal("None", a.myLayer);
        // After the deletion, option 4 holds New_0, and choosing it with A selected also sets it
        // on B, A's fellow group member.
        lm.ModifierChoixLayer(4);
        Assert.Equal(new[] { "New_0", "New_0" }, new[] { a.myLayer, b.myLayer });
    }

    [Fact]
    public void LaLegendeDonneChaqueTypeDeProjecteurEtSaQuantite()
    {
        DmxServer.Serveur controleur = Scene.Controleur();
        try
        {
            Scene.Construire("--dmx", "127.0.0.1:" + controleur.Port);
            PatchManager pm = Scene.Manager<PatchManager>();
            Assert.True(Scene.Attendre(() => pm.listeProjecteur.Count == 6));
            pm.genererLegendePlanFeu();
            // Inactive legend rows are included; six rows are expected for the six projectors.
            InfosProjecteur[] lignes = Scene.Manager<LayerManager>().parent.GetComponentsInChildren<InfosProjecteur>(true);
            Assert.Equal(6, lignes.Length);
            Assert.Equal("Demo/Spot\nQuantitée : 1", lignes[0].texte.text);
        }
        finally
        {
            controleur.Arreter();
        }
    }
}
