// Prefabs des outils : vignette d'une cle camera (InfosCamera), les truss (TrussAuto, ses attaches et leurs spheres).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Prefabs
{
    static List<GameObject> listeTruss;

    static void EnregistrerOutils()
    {
        // Order matters: index 0 is what "trussSelected" returns and is the only imageFond that
        // starts active.
        listeTruss = new List<GameObject>
        {
            Truss("Truss1m", TrussAuto.TypeTruss._Line, 0.5f, 180f, 0f),
            Truss("Truss2m", TrussAuto.TypeTruss._Line, 1f, 180f, 0f),
            Truss("Angle", TrussAuto.TypeTruss._Angle, 0.25f, 180f, 90f),
        };
    }

    static GameObject Outils(string champ)
    {
        switch (champ)
        {
            case "prefabInfosCam":
                return InfosCam();
            case "trussSelected":
                return listeTruss[0];
            case "prefabCotation":
                return Cotation();
            case "prefabCommentaire":
                return Commentaire();
        }
        // An unknown field name gives null.
        return null;
    }

    static object ListeOutils(string champ, Type type)
    {
        if (champ == "listeTruss")
        {
            // This returns a copy, so callers can't change the shared list.
            return new List<GameObject>(listeTruss);
        }
        if (champ == "imageFond")
        {
            List<GameObject> fonds = new List<GameObject>();
            for (int i = 0; i < listeTruss.Count; i++)
            {
                GameObject g = new GameObject("imageFond" + i, typeof(RectTransform), typeof(Image));
                // One background per truss, and only the first starts visible.
                g.SetActive(i == 0);
                fonds.Add(g);
            }
            return fonds;
        }
        return null;
    }

    // la vignette d'une cle de l'animation camera : l'image de la vue dans un RawImage
    static GameObject InfosCam()
    {
        GameObject g = Host.NewPrefab("InfosCamera", typeof(RectTransform), typeof(Image), typeof(InfosCamera));
        g.GetComponent<InfosCamera>().image = EnfantInterface(g, "Image", typeof(RawImage)).GetComponent<RawImage>();
        return g;
    }

    // une cotation du plan de feu : la barre (panelCot) dont la largeur est la mesure
    static GameObject Cotation()
    {
        GameObject g = Host.NewPrefab("Cotation", typeof(RectTransform), typeof(Cotation));
        Cotation c = g.GetComponent<Cotation>();
        c.myCotation = g;
        GameObject barre = EnfantInterface(g, "panelCot", typeof(Image));
        c.panelCot = barre.GetComponent<RectTransform>();
        c.imageCot = barre.GetComponent<Image>();
        return g;
    }

    // un commentaire du plan de feu : le champ de texte et son cadre
    static GameObject Commentaire()
    {
        GameObject g = Host.NewPrefab("Commentaire", typeof(RectTransform), typeof(Commentaire));
        Commentaire c = g.GetComponent<Commentaire>();
        c.myCommentaire = g;
        GameObject cadre = EnfantInterface(g, "Texte", typeof(Image), typeof(InputField));
        c.inputTexte = cadre.GetComponent<InputField>();
        c.inputTexte.textComponent = EnfantInterface(cadre, "Text", typeof(Text)).GetComponent<Text>();
        c.RectTexte = cadre.GetComponent<RectTransform>();
        return g;
    }

    // une truss : le corps (collider pour le gizmo) et ses attaches ; chaque attache regarde vers l'exterieur
    // (la premiere vers l'arriere) et porte une sphere a demiLongueur, cachee jusqu'a l'ajout de la truss
    static GameObject Truss(string nom, TrussAuto.TypeTruss type, float demiLongueur, params float[] anglesAttaches)
    {
        GameObject g = Host.NewPrefab(nom, typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider), typeof(TrussAuto));
        // The collider depth spans both attaches: 2 × demiLongueur, e.g. 1 for Truss1m and 2 for
        // Truss2m.
        g.GetComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 2f * demiLongueur);
        TrussAuto auto = g.GetComponent<TrussAuto>();
        auto.typeTruss = type;
        auto.ListeAttach = new List<TrussAttach>();
        for (int i = 0; i < anglesAttaches.Length; i++)
        {
            GameObject a = new GameObject("Attach" + i);
            a.transform.SetParent(g.transform, false);
            // The attach is turned by its yaw, so a first angle of 180 makes the first attach face
            // backwards.
            a.transform.localRotation = Quaternion.Euler(0, anglesAttaches[i], 0);
            TrussAttach attach = a.AddComponent<TrussAttach>();
            // The angle is relative to the first attach: for Angle (180, 90) this gives 0 and -90.
            attach.angle = new Vector3(0, anglesAttaches[i] - anglesAttaches[0], 0);

            GameObject s = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            s.name = "Sphere";
            s.transform.SetParent(a.transform, false);
            // Along the attach's forward axis at demiLongueur, the sphere sits at the truss end.
            s.transform.localPosition = new Vector3(0, 0, demiLongueur);
            s.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
            s.GetComponent<MeshRenderer>().material.color = new Color(0f, 0.131f, 1f, 0.337f);
            s.SetActive(false);
            trussSelected ts = s.AddComponent<trussSelected>();
            ts.parent = g.transform;
            // pivots autour de l'axe de la truss, les valeurs x y z sont lues comme des angles
            ts.listePivot = new List<Quaternion> { new Quaternion(0, 0, 0, 0), new Quaternion(0, 0, 90, 0), new Quaternion(0, 0, 180, 0), new Quaternion(0, 0, 270, 0) };
            // Each attach offers exactly one orientation sphere.
            attach.ListeOrientation = new List<trussSelected> { ts };
            auto.ListeAttach.Add(attach);
        }
        return g;
    }
}
