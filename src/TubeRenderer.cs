/*
 * Builds an LED surface under this object: a quad child with its own unlit material, a box
 * collider sized to the surface, and Projecteur and SurfaceLed components wired to that material.
 * These let the surface be driven like a glow fixture. Components already present are reused
 * rather than added again.
 */
using UnityEngine;

//surface LED chargee depuis un fichier de scene ou de patch (chemin "Surface")
public class TubeRenderer : MonoBehaviour
{
    public Vector2 taille = new Vector2(1, 1);
    public float epaisseur = 0.05f;
    public GameObject surface;
    public Material mat;

    //construit la surface et la rend pilotable tout de suite (Projecteur + SurfaceLed)
    public void chargerSurfaceObjet(string nom)
    {
        gameObject.name = nom;
        surface = GameObject.CreatePrimitive(PrimitiveType.Quad);
        surface.name = "Surface";
        // The quad's built-in collider is removed, so picking goes through the parent's box
        // instead.
        Collider c = surface.GetComponent<Collider>();
        if (c != null)
        {
            DestroyImmediate(c);
        }
        // Passing false keeps the quad's local values, so it sits centred on the parent.
        surface.transform.SetParent(transform, false);
        surface.transform.localScale = new Vector3(taille.x, taille.y, 1);
        surface.layer = LayerMask.NameToLayer("glow");
        mat = new Material(Shader.Find("Unlit/Texture"));
        mat.name = nom;
        surface.GetComponent<MeshRenderer>().sharedMaterial = mat;

        BoxCollider box = GetComponent<BoxCollider>();
        if (box == null)
        {
            box = gameObject.AddComponent<BoxCollider>();
        }
        box.center = Vector3.zero;
        // Example: taille (2,1) with epaisseur 0.05 gives a 2 x 1 x 0.05 box.
        box.size = new Vector3(taille.x, taille.y, epaisseur);

        GizmoSelect giz = GetComponent<GizmoSelect>();
        if (giz != null)
        {
            // The gizmo's starting size and current size are both set to the new box.
            giz.dimDepart = box.size;
            giz.dimActuel = box.size;
        }

        Projecteur pro = GetComponent<Projecteur>();
        if (pro == null)
        {
            pro = gameObject.AddComponent<Projecteur>();
        }
        pro.typeproj = Projecteur.TypeProjecteur._Glow;
        pro.matForGlow = mat;

        SurfaceLed led = GetComponent<SurfaceLed>();
        if (led == null)
        {
            led = gameObject.AddComponent<SurfaceLed>();
        }
        led.projecteur = pro;
        led.gaoForMaterial = surface;
        led.indiceForMaterial = 0;
        led.mat = mat;
    }
}
