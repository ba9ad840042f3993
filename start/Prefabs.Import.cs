/*
 * Builds the import-side assets: an empty GUI skin and blank icon textures registered in
 * Resources, the list buttons and the texture-window item made on request by field name, and the
 * ImportGeneric primitives together with the dialog's extension list. Import and ListeImport
 * return null for any field name they don't handle. The primitives come either from Unity's own
 * meshes in Primitive or from vertex arrays passed through Maillage, and every one ends up with a
 * BoxCollider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Prefabs
{
    // FileGUI : le skin et les icones du navigateur, vides
    static void EnregistrerImport()
    {
        GUISkin skin = new GUISkin { name = "FileIO_Skin" };
        // Gives the skin one empty GUIStyle per listed name, so lookups by these style names find
        // something.
        skin.customStyles = new[] { "BrowserFileBox", "BrowserItem", "BrowserExtList", "BrowserRoundButton", "BrowserErrorText" }.Select(s => new GUIStyle { name = s }).ToArray();
        Resources.Register("FileIO_Skin", skin);
        foreach (string icone in new[] { "ProjectLoadLogo", "folder", "folder_s", "folder_ps", "file", "file_project", "file_3d", "file_art", "file_movie", "file_sound" })
        {
            // Each icon is registered under FILEIO_<name>_img as a blank 2x2 texture carrying that
            // same name.
            Resources.Register("FILEIO_" + icone + "_img", new Texture2D(2, 2) { name = "FILEIO_" + icone + "_img" });
        }
    }

    // les boutons des listes d'ImportGeneric et d'OpenFileDialog2, l'element de la fenetre des textures
    static GameObject Import(string champ)
    {
        switch (champ)
        {
            case "prefabBoutonForFichier":
            case "prefabBoutonForDossier":
            case "prefabBoutonDossier":
            case "prefabBoutonFichier":
            case "prefabDisqueDur":
                // All five button names share one shape: an Image and a Button, with a Text child.
                GameObject bt = Host.NewPrefab(champ, typeof(RectTransform), typeof(Image), typeof(Button));
                EnfantInterface(bt, "Text", typeof(Text));
                return bt;
            case "prefabTexture":
                GameObject el = Host.NewPrefab(champ, typeof(RectTransform), typeof(RawImage));
                EnfantInterface(el, "Text", typeof(Text));
                return el;
        }
        return null;
    }

    // ImportGeneric.listePrefab : cube, sphere, cylindre, cone, pyramide, plan ; les extensions d'OpenFileDialog2
    static object ListeImport(string champ, Type type)
    {
        if (champ == "listePrefab")
        {
            // The list order is cube, sphere, cylinder, cone, pyramid, double plane.
            return new List<GameObject> { Primitive("Cube", PrimitiveType.Cube), Primitive("Sphere", PrimitiveType.Sphere),
                Primitive("Cylinder", PrimitiveType.Cylinder), Cone("Cone", 24, 0.5f, 0), Cone("pyramide", 4, 0.7071f, Mathf.PI / 4),
                PlanDouble() };
        }
        // The type check keeps any other field named listeExtension empty.
        if (champ == "listeExtension" && type == typeof(List<string>))
        {
            return new List<string> { ".csd" };
        }
        return null;
    }

    // les primitives de Unity, avec le BoxCollider que lit GizmoSelect et leur GizmoSelect a leur taille
    // (CreateCube et consorts ne l'ajoutent pas)
    static GameObject Primitive(string nom, PrimitiveType type)
    {
        GameObject g = GameObject.CreatePrimitive(type);
        g.name = nom;
        g.GetComponent<MeshRenderer>().sharedMaterial.shader = Shader.Find("Legacy Shaders/Diffuse");
        g.transform.SetParent(Host.prefabs, false);
        // The cube already has a BoxCollider. The other shapes have their built-in collider
        // destroyed at once and replaced by a box.
        if (g.GetComponent<BoxCollider>() == null)
        {
            UnityEngine.Object.DestroyImmediate(g.GetComponent<Collider>());
            g.AddComponent<BoxCollider>();
        }
        GizmoSelect gz = g.AddComponent<GizmoSelect>();
        // Both sizes come from the mesh bounds, e.g. 1 x 1 x 1 for the cube and 1 x 2 x 1 for the
        // cylinder.
        gz.dimDepart = gz.dimActuel = g.GetComponent<MeshFilter>().sharedMesh.bounds.size;
        return g;
    }

    // cone (ou pyramide a 4 cotes) de hauteur 1, centre a l'origine
    static GameObject Cone(string nom, int cotes, float rayon, float depart)
    {
        // Index 0 is the base centre, 1..cotes are the rim points, and cotes + 1 is the apex.
        Vector3[] v = new Vector3[cotes + 2];
        List<int> t = new List<int>();
        v[cotes + 1] = new Vector3(0, 0.5f, 0);
        v[0] = new Vector3(0, -0.5f, 0);
        for (int i = 0; i < cotes; i++)
        {
            float a = depart + 2 * Mathf.PI * i / cotes;
            v[i + 1] = new Vector3(rayon * Mathf.Cos(a), -0.5f, rayon * Mathf.Sin(a));
            // Wraps back to the first rim point: with cotes = 4 and i = 3, suivant is 1.
            int suivant = (i + 1) % cotes + 1;
            // Two triangles per side: a base triangle from the centre, and a side triangle to the
            // apex whose rim pair runs in the opposite order.
            t.AddRange(new[] { 0, i + 1, suivant, cotes + 1, suivant, i + 1 });
        }
        return Maillage(nom, v, t.ToArray());
    }

    // plan de 1 x 1 a deux faces
    static GameObject PlanDouble()
    {
        Vector3[] v = new Vector3[8];
        for (int i = 0; i < 8; i++)
        {
            // i % 4 gives the corners 0 (-0.5,-0.5), 1 (0.5,-0.5), 2 (0.5,0.5), 3 (-0.5,0.5).
            // Vertices 4..7 repeat the same corners.
            v[i] = new Vector3(i % 4 == 1 || i % 4 == 2 ? 0.5f : -0.5f, 0, i % 4 >= 2 ? 0.5f : -0.5f);
        }
        // The two copies are wound in opposite directions (0,2,1 against 4,5,6). Because they use
        // separate vertices, RecalculateNormals gives each face its own normal.
        return Maillage("Plane_Double", v, new[] { 0, 2, 1, 0, 3, 2, 4, 5, 6, 4, 6, 7 });
    }

    static GameObject Maillage(string nom, Vector3[] sommets, int[] triangles)
    {
        GameObject g = Host.NewPrefab(nom, typeof(MeshFilter), typeof(MeshRenderer));
        // The initializer sets vertices before triangles, so the triangle indices refer to
        // vertices that already exist.
        Mesh mesh = new Mesh { name = nom, vertices = sommets, triangles = triangles };
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        g.GetComponent<MeshFilter>().sharedMesh = mesh;
        g.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Legacy Shaders/Diffuse")) { name = "Default-Material" };
        g.AddComponent<BoxCollider>();
        return g;
    }
}
