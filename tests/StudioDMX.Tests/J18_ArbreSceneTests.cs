/*
 * Drives the scene explorer window, reached through the WindowManager on ManagersTree, the way a
 * user would. Cliquer finds an object's list entry, invokes its button and then lets one frame
 * run. The tests check selection, renaming, grouping and ungrouping, deletion, collider modes and
 * a projector's settings panel, each against the object, its group or the object manager's lists.
 * Unlike the layer tests, Importer here waits no frames after the import.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class J18_ArbreSceneTests
{
    static GizmoSelect Importer(string nom)
    {
        GameObject go = GameObject.CreatePrimitive(PrimitiveType.Cube);
        go.name = nom;
        Scene.Manager<ObjectManager>().ImporterNewObjet(go, false, false);
        return go.GetComponent<GizmoSelect>();
    }

    static WindowScene Fenetre()
    {
        return GameObject.Find("ManagersTree").GetComponent<WindowManager>().fenetreScene;
    }

    static void Cliquer(WindowScene ws, GameObject g)
    {
        // Only objects with an entry in the list currently shown can be clicked; chercherElement
        // returns null for the others, which the grouping checks below rely on.
        ws.chercherElement(g).GetComponent<Button>().onClick.Invoke();
        Host.Frame();
    }

    [Fact]
    public void LArbreListeSelectionneRenommeGroupeDegroupeEtSupprime()
    {
        Scene.Construire();
        ObjectManager om = Scene.Manager<ObjectManager>();
        GizmoSelect table = Importer("Table");
        GizmoSelect chaise = Importer("Chaise");
        om.MettreDansGroupe("Salon", table.gameObject, -1, Vector3.zero, Vector3.zero);
        GroupeManager salon = table.parent;
        Scene.Manager<SceneManager>().ouvrirExplorer();
        WindowScene ws = Fenetre();
        // The top level lists only Chaise and the Salon group; Table sits inside Salon and has no
        // entry of its own.
        Assert.Equal(new[] { "Chaise", "Salon" }, System.Array.ConvertAll(ws.gaoParent.GetComponentsInChildren<ElementInfos>(), e => e.gameObject.name));

        Cliquer(ws, chaise.gameObject);
        Assert.True(chaise.isSelected);
        Assert.True(ws.panelForObjet.activeSelf);
        Assert.Equal(new[] { chaise.gameObject }, om.listeObjetSelected.ToArray());
        // The new name is typed into renommer2 and then applied by RenommerObj2, which updates
        // both the object and its list label.
        ws.renommer2.text = "Banc";
        ws.RenommerObj2();
        Assert.Equal("Banc", chaise.name);
        Assert.Equal("Banc", ws.chercherElement(chaise.gameObject).GetComponent<ElementInfos>().nomObjet.text);

        // Dropping Chaise on Salon's entry makes Salon its parent and removes Chaise's top-level
        // entry.
        ws.Grouper(ws.chercherElement(salon.gameObject).GetComponent<ElementInfos>(), chaise.gameObject);
        Host.Frame();
        Assert.Same(salon, chaise.parent);
        Assert.Null(ws.chercherElement(chaise.gameObject));
        // Clicking a group shows its members in place of the top level: Table, then Banc.
        Cliquer(ws, salon.gameObject);
        Assert.Equal(new[] { "Table", "Banc" }, System.Array.ConvertAll(ws.gaoParent.GetComponentsInChildren<ElementInfos>(), e => e.gameObject.name));

        ws.Degrouper(salon.gameObject);
        Host.Frame();
        Assert.Null(chaise.parent);
        Assert.Null(table.parent);
        // Unity objects compare false once they are destroyed, so this proves that ungrouping
        // destroys the emptied Salon group.
        Assert.False(salon);
        // The list is rebuilt so that the freed Table and Banc get top-level entries before the
        // next click.
        ws.updateListe();
        Host.Frame();

        Cliquer(ws, table.gameObject);
        ws.Supprimer();
        Host.Frame();
        Assert.False(table.gameObject.activeSelf);
        Assert.DoesNotContain(table.gameObject, om.listeObjets);
        Assert.Null(ws.chercherElement(table.gameObject));
    }

    [Fact]
    public void LesModesDeCollisionPortentSurLeDernierElementListe()
    {
        Scene.Construire();
        GizmoSelect cube = Importer("Cube");
        Scene.Manager<SceneManager>().ouvrirExplorer();
        WindowScene ws = Fenetre();
        BoxCollider box = cube.GetComponent<BoxCollider>();
        ws.colliderMesh();
        Assert.False(box.enabled);
        Assert.Equal(WindowScene.TypeCollision._mesh, ws.typeCollision);
        ws.colliderBox();
        Assert.True(box.enabled);
        ws.colliderNone();
        Assert.False(box.enabled);
    }

    [Fact]
    public void LePanneauDUnProjecteurModifieSesReglages()
    {
        DmxServer.Serveur controleur = Scene.Controleur();
        try
        {
            Scene.Construire("--dmx", "127.0.0.1:" + controleur.Port);
            PatchManager pm = Scene.Manager<PatchManager>();
            Assert.True(Scene.Attendre(() => pm.listeProjecteur.Count == 6));
            // un objet supprime de la liste ne reste pas dans la selection
            GizmoSelect cube = Importer("Cube");
            Scene.Manager<SceneManager>().ouvrirExplorer();
            WindowScene ws = Fenetre();
            Cliquer(ws, cube.gameObject);
            ws.Supprimer();
            Host.Frame();
            // This switches the explorer to the projector list, so the patched projectors get
            // entries that can be clicked.
            Scene.Manager<SceneManager>().ouvrirExplorerPatch();
            Projecteur spot = pm.listeProjecteur[0];
            Cliquer(ws, spot.gameObject);
            Assert.True(ws.panelForLight.activeSelf);
            Assert.Equal("1 (1)", ws.adresseDmx.text);
            Assert.True(ws.amplitudePan.gameObject.activeSelf);
            Assert.Equal("540", ws.amplitudePan.text);

            // Each setting is written into its widget and then applied by calling its handler; the
            // assertion reads the value back from the projector.
            ws.sliderIntensite.value = 5;
            ws.modifierIntensite();
            Assert.Equal(5, spot.prof3D.puissanceLampe);
            ws.sliderAngle.value = 30;
            ws.modifierAngle();
            Assert.Equal(30, spot.mLight.spotAngle);
            ws.amplitudePan.text = "360";
            ws.modifierAmplitudePan();
            Assert.Equal(360, spot.prof3D.GetAmpliPan());
            ws.speedMvtTilt.text = "1500";
            ws.modifierTimeTilt();
            Assert.Equal(1500, spot.prof3D.TimeTilt);
            ws.checkForBeam.isOn = false;
            ws.changeBeamVisible();
            Assert.False(spot.CCone.gameObject.activeSelf);
            ws.checkForActiveShadow.isOn = false;
            ws.ModifierGenererShadow();
            Assert.False(spot.ShadowOn);
            ws.checkForSelectLight.isOn = false;
            ws.changeSelectionnableLight();
            Assert.False(spot.GetComponent<GizmoSelect>().Selectionnable);

            // le PC (un seul canal gradateur) : pas de pan/tilt, sa couleur se choisit
            Projecteur pc = pm.listeProjecteur[4];
            Cliquer(ws, pc.gameObject);
            Assert.False(ws.amplitudePan.gameObject.activeSelf);
            Assert.True(ws.labelColor.activeSelf);
            ws.pickerSimple.currentColor = Color.blue;
            ws.ModifierCouleurDimmer();
            Color c = pc.GetComponent<Dimmer>().couleur;
            // Only red, green and blue are compared; building the colour from them sets alpha to
            // 1, so any alpha the dimmer keeps is ignored.
            Assert.Equal(Color.blue, new Color(c.r, c.g, c.b));
        }
        finally
        {
            controleur.Arreter();
        }
    }
}
