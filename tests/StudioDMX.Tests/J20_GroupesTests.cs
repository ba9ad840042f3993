/*
 * Tests groups built by the object manager: the id each group gets, its node in the WindowManager
 * tree and the content type it reports. MettreDansGroupe takes -1 to ask for a fresh id, or an
 * explicit id to join or create that group. The scene window, clicks and ungrouping then act on
 * the groups built this way. Importer places each cube before importing it and waits no frames.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class J20_GroupesTests
{
    static GameObject Importer(string nom, Vector3 pos)
    {
        GameObject go = GameObject.CreatePrimitive(PrimitiveType.Cube);
        go.name = nom;
        go.transform.position = pos;
        Scene.Manager<ObjectManager>().ImporterNewObjet(go, false, false);
        return go;
    }

    [Fact]
    public void UnGroupeALePremierIdLibreSonNoeudEtSeSelectionneEnEntier()
    {
        Scene.Construire();
        ObjectManager om = Scene.Manager<ObjectManager>();
        WindowManager arbre = GameObject.Find("ManagersTree").GetComponent<WindowManager>();
        GameObject a = Importer("A", Vector3.zero), b = Importer("B", Vector3.right), c = Importer("C", Vector3.up);
        om.MettreDansGroupe("G1", a, -1, Vector3.zero, Vector3.zero);
        GroupeManager g1 = a.GetComponent<GizmoSelect>().parent;
        om.MettreDansGroupe("G2", c, -1, Vector3.zero, Vector3.zero);
        GroupeManager g2 = c.GetComponent<GizmoSelect>().parent;
        // The first two fresh groups get ids 0 and 1.
        Assert.Equal(new[] { 0, 1 }, new[] { g1.id, g2.id });
        // The group's tree node maps back to the group object, and a group of plain objects is
        // filed under the object nodes.
        Assert.Same(g1.gameObject, arbre.getCible(g1.targetUI));
        Assert.Contains(g1.targetUI, arbre.noeudsObjets);
        Assert.Equal(GroupeManager.TypeContenu._Objet, g1.type);

        // la fenetre de la scene range B dans G1 ; un clic sur A selectionne tout le groupe
        arbre.afficherFenetre(true, false);
        WindowScene ws = arbre.fenetreScene;
        ws.Grouper(ws.chercherElement(g1.gameObject).GetComponent<ElementInfos>(), b);
        Assert.Equal(2, g1.listeFils.Count);
        Host.mouseOver = a;
        Input.PressMouse(0);
        // Two frames let the click be handled; a click on one member selects the whole group, A
        // and B.
        Host.Frames(2);
        om.majSelection();
        Assert.Equal(new[] { a, b }, om.listeObjetSelected);
        GlobalManager.mPanelSelection.OnPointerDown(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });
        Assert.Empty(om.listeObjetSelected);

        // degrouper G1 libere l'id 0, que le groupe suivant reprend
        ws.Degrouper(g1.gameObject);
        Host.Frame();
        Assert.False(g1);
        om.MettreDansGroupe("G3", b, -1, Vector3.zero, Vector3.zero);
        // The freed id 0 is reused instead of 2, the next id after G2's 1.
        Assert.Equal(0, b.GetComponent<GizmoSelect>().parent.id);
    }

    [Fact]
    public void LIdDUnGroupeChargeEstReserveEtLeTypeSuitSesFils()
    {
        DmxServer.Serveur controleur = Scene.Controleur();
        try
        {
            Scene.Construire("--dmx", "127.0.0.1:" + controleur.Port);
            PatchManager pm = Scene.Manager<PatchManager>();
            Assert.True(Scene.Attendre(() => pm.listeProjecteur.Count == 6));
            ObjectManager om = Scene.Manager<ObjectManager>();
            WindowManager arbre = GameObject.Find("ManagersTree").GetComponent<WindowManager>();
            GameObject a = Importer("A", Vector3.zero), b = Importer("B", Vector3.zero);
            // Id 1 is given for a group that does not exist yet, so the fresh groups after it get
            // 0 and then 2, skipping 1.
            om.MettreDansGroupe("Charge", a, 1, Vector3.zero, Vector3.zero);
            om.MettreDansGroupe("Nouveau", b, -1, Vector3.zero, Vector3.zero);
            om.MettreDansGroupe("Nouveau2", pm.listeProjecteur[0].gameObject, -1, Vector3.zero, Vector3.zero);
            GroupeManager charge = a.GetComponent<GizmoSelect>().parent;
            GroupeManager lum = pm.listeProjecteur[0].GetComponent<GizmoSelect>().parent;
            Assert.Equal(new[] { 1, 0, 2 }, new[] { charge.id, b.GetComponent<GizmoSelect>().parent.id, lum.id });
            Assert.Equal(GroupeManager.TypeContenu._Light, lum.type);
            Assert.Contains(lum.targetUI, arbre.noeudsLights);
            // Passing Charge's id 1 adds a projector to that group, and the mix of objects and
            // lights makes its type _Both.
            om.MettreDansGroupe("Charge", pm.listeProjecteur[1].gameObject, 1, Vector3.zero, Vector3.zero);
            Assert.Equal(GroupeManager.TypeContenu._Both, charge.type);
        }
        finally
        {
            controleur.Arreter();
        }
    }
}
