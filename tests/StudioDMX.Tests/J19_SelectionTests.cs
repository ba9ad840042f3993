/*
 * Tests selection through simulated input. Cliquer holds any modifier keys, points Host.mouseOver
 * at an object and presses the left button for one frame. Selection refreshes the object manager
 * before it returns the selected list. The tests cover plain, Shift and Ctrl-digit selection of
 * imported objects and projectors, and deselection by a pointer-down on the selection panel. They
 * also check that textures, colours and shaders changed by selection or shader swaps are restored.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class J19_SelectionTests
{
    static void Cliquer(GameObject g, params KeyCode[] touches)
    {
        foreach (KeyCode k in touches) Input.Hold(k);
        Host.mouseOver = g;
        Input.PressMouse(0);
        Host.Frame();
        // The keys are released only after the click frame, so the modifier is still held when the
        // click is handled; a second frame lets the release register.
        foreach (KeyCode k in touches) Input.Release(k);
        Host.Frame();
    }

    static List<GameObject> Selection()
    {
        ObjectManager om = Scene.Manager<ObjectManager>();
        // majSelection runs first so that the returned list reflects the latest clicks.
        om.majSelection();
        return om.listeObjetSelected;
    }

    [Fact]
    public void ClicShiftClicEtCtrlChiffreSelectionnentEtLeFondDeselectionne()
    {
        DmxServer.Serveur controleur = Scene.Controleur();
        try
        {
            Scene.Construire("--dmx", "127.0.0.1:" + controleur.Port);
            PatchManager pm = Scene.Manager<PatchManager>();
            Assert.True(Scene.Attendre(() => pm.listeProjecteur.Count == 6));
            GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
            Scene.Manager<ObjectManager>().ImporterNewObjet(cube, false, false);
            Host.Frames(100);
            Material mat = cube.GetComponent<MeshRenderer>().material;
            Color avant = mat.color;

            Cliquer(cube);
            Assert.Equal(new[] { cube }, Selection());
            // A selected object is tinted pure green with zero alpha, and the gizmo is shown.
            Assert.Equal(new Color(0, 1, 0, 0), mat.color);
            Assert.True(GlobalManager.mGizmo.visible);

            // le clic sur un projecteur remplace la selection ; avec Shift, tous ceux du meme type
            Cliquer(pm.listeProjecteur[1].gameObject);
            Assert.Equal(new[] { pm.listeProjecteur[1].gameObject }, Selection());
            // Selecting something else gives the cube back the colour it had before selection.
            Assert.Equal(avant, mat.color);
            Cliquer(pm.listeProjecteur[0].gameObject);
            // Duplicating the selected projector 0 appends a seventh projector, of the same type,
            // at index 6.
            Scene.Manager<ObjectManager>().Dupliquer();
            Assert.Equal(7, pm.listeProjecteur.Count);
            Cliquer(pm.listeProjecteur[1].gameObject);
            Cliquer(pm.listeProjecteur[6].gameObject, KeyCode.LeftShift);
            // The Shift-click on the duplicate replaces projector 1 with every projector of that
            // type, here 0 and its copy 6.
            Assert.Equal(new[] { pm.listeProjecteur[0].gameObject, pm.listeProjecteur[6].gameObject }, Selection());

            Input.Hold(KeyCode.LeftControl);
            Input.Press(KeyCode.Alpha5);
            Host.Frame();
            Input.Release(KeyCode.LeftControl);
            // Ctrl with digit 5 selects the projector at list index 4, one less than the digit.
            Assert.Equal(new[] { pm.listeProjecteur[4].gameObject }, Selection());

            Host.mouseOver = null;
            GlobalManager.mPanelSelection.OnPointerDown(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });
            Assert.Empty(Selection());
            Assert.False(GlobalManager.mGizmo.visible);
        }
        finally
        {
            controleur.Arreter();
        }
    }

    [Fact]
    public void LaTextureDOrigineEstRemiseSurLeMateriau()
    {
        Scene.Construire();
        GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
        Material mat = cube.GetComponent<MeshRenderer>().material;
        Texture2D origine = new Texture2D(2, 2);
        mat.mainTexture = origine;
        Scene.Manager<ObjectManager>().ImporterNewObjet(cube, false, false);
        Host.Frames(100);
        mat.mainTexture = new Texture2D(4, 4);
        // ReInitTexture(0) both returns the texture the material had at import and puts it back,
        // undoing the later 4x4 replacement.
        Assert.Same(origine, cube.GetComponent<GizmoSelect>().ReInitTexture(0));
        Assert.Same(origine, mat.mainTexture);
    }

    [Fact]
    public void UnObjetSansBoxColliderAuReveilSeDeselectionneEtRetrouveSesShaders()
    {
        Scene.Construire();
        GameObject objet = new GameObject("Deux");
        Shader[] origine = { Shader.Find("Standard"), Shader.Find("Legacy Shaders/Specular") };
        objet.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material(origine[0]), new Material(origine[1]) };
        // le GizmoSelect se reveille avant que l'import ajoute le BoxCollider
        GizmoSelect gs = objet.AddComponent<GizmoSelect>();
        Scene.Manager<ObjectManager>().ImporterNewObjet(objet, false, false);
        Host.Frames(100);
        Color avant = gs.arrayRenderer[0].materials[0].color;
        Cliquer(objet);
        Assert.Equal(new[] { objet }, Selection());
        Host.mouseOver = null;
        GlobalManager.mPanelSelection.OnPointerDown(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });
        Assert.Empty(Selection());
        Assert.False(gs.isSelected);
        // Deselection gives back the colour the first material had before the click.
        Assert.Equal(avant, gs.arrayRenderer[0].materials[0].color);

        // deux changements de shader puis le retour : chaque materiau retrouve le sien
        gs.ModifierShader(Shader.Find("Unlit/Color"));
        gs.ModifierShader(Shader.Find("Unlit/Texture"));
        gs.ModifierShader();
        // The call with no argument returns to the import shaders, not to the intermediate
        // Unlit/Color, and keeps each material's own shader in order.
        Assert.Equal(origine, System.Array.ConvertAll(gs.arrayRenderer[0].materials, m => m.shader));
    }
}
