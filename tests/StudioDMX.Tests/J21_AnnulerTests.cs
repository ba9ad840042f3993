/*
 * Checks that ActionManager.Annuler undoes recorded actions in reverse order: a deletion, an
 * ungrouping, a new comment and the two imports, until nothing is left to undo.
 */
using UnityEngine;
using Xunit;

public class J21_AnnulerTests
{
    static GameObject Importer(string nom)
    {
        GameObject go = GameObject.CreatePrimitive(PrimitiveType.Cube);
        go.name = nom;
        Scene.Manager<ObjectManager>().ImporterNewObjet(go, false, false);
        return go;
    }

    [Fact]
    public void AnnulerDefaitLesDernieresActionsUneAUne()
    {
        Scene.Construire();
        ObjectManager om = Scene.Manager<ObjectManager>();
        ActionManager am = Scene.Manager<ActionManager>();
        outilManager outils = GameObject.Find("CanvasWorld/Panel").GetComponent<outilManager>();
        GameObject a = Importer("A"), b = Importer("B");

        a.GetComponent<GizmoSelect>().Select();
        om.supprimer();
        Assert.False(a.activeSelf);
        // Undoing the deletion reactivates A and puts it back in the object list.
        am.Annuler();
        Assert.True(a.activeSelf);
        Assert.Contains(a, om.listeObjets);

        om.MettreDansGroupe("Decor", a, -1, new Vector3(-1, 0, 1), Vector3.zero);
        om.MettreDansGroupe("Decor", b, a.GetComponent<GizmoSelect>().parent.id, new Vector3(-1, 0, 1), Vector3.zero);
        a.GetComponent<GizmoSelect>().Select();
        om.DeGrouper();
        Assert.Null(a.GetComponent<GizmoSelect>().parent);
        // Undo rebuilds the group with both members, its name and its position.
        am.Annuler();
        GroupeManager g = a.GetComponent<GizmoSelect>().parent;
        Assert.NotNull(g);
        Assert.Same(g, b.GetComponent<GizmoSelect>().parent);
        Assert.Equal("Decor", g.name);
        Assert.Equal(new Vector3(-1, 0, 1), g.transform.position);

        outils.NouveauCommentaire();
        Commentaire com = outils.listeCommentaire[0];
        am.Annuler();
        // Destroyed Unity objects compare false only after the frame ends, so a frame runs before
        // each such check.
        Host.Frame();
        Assert.False(com);
        Assert.Empty(outils.listeCommentaire);

        // puis l'import de B
        am.Annuler();
        Host.Frame();
        Assert.False(b);
        // G survives with A as its only member; the two grouping calls left no undo step of their
        // own.
        Assert.Equal(new[] { a.GetComponent<GizmoSelect>() }, g.listeFils);
        am.Annuler();
        Host.Frame();
        Assert.False(a);
        Assert.Empty(om.listeObjets);
        // AnnulerDerniere reports false once no action remains.
        Assert.False(ActionManager.AnnulerDerniere());
    }
}
