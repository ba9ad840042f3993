using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

public class J99_H8aScratch
{
    readonly ITestOutputHelper o;
    public J99_H8aScratch(ITestOutputHelper o) { this.o = o; }
    static GizmoSelect Importer(string nom)
    {
        GameObject go = GameObject.CreatePrimitive(PrimitiveType.Cube);
        go.name = nom;
        Scene.Manager<ObjectManager>().ImporterNewObjet(go, false, false);
        return go.GetComponent<GizmoSelect>();
    }
    [Fact]
    public void Degroupe()
    {
        Scene.Construire();
        ObjectManager om = Scene.Manager<ObjectManager>();
        GizmoSelect table = Importer("Table");
        GizmoSelect chaise = Importer("Chaise");
        om.MettreDansGroupe("Salon", table.gameObject, -1, Vector3.zero, Vector3.zero);
        GroupeManager salon = table.parent;
        om.MettreDansGroupe("Salon", chaise.gameObject, salon.id, Vector3.zero, Vector3.zero);
        Scene.Manager<SceneManager>().ouvrirExplorer();
        WindowScene ws = GameObject.Find("ManagersTree").GetComponent<WindowManager>().fenetreScene;
        o.WriteLine("fils " + salon.listeFils.Count + " sel " + table.Selectionnable + chaise.Selectionnable);
        salon.listeFils[0].GetComponent<GizmoSelect>().Select();
        o.WriteLine("isSel " + table.isSelected + chaise.isSelected);
        om.majSelection();
        o.WriteLine("selected " + om.listeObjetSelected.Count);
        om.DeGrouper();
        o.WriteLine("parents " + (table.parent == null) + (chaise.parent == null));
    }
}
