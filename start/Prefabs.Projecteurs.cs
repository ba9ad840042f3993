// Les appareils du patch (PatchManager.tabPrefab par indice), l'etiquette d'adresse DMX, les vignettes et les gobos.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static partial class Prefabs
{
    /// <summary>
    /// Decides which parts Appareil builds. Surface stops after the LED panel, Barre adds a
    /// MultiBeam, Matrice adds a MultibeamLyre, and Laser adds a LaserRenderer but no light. Fixe
    /// and Lyre take the default path.
    /// </summary>
    enum Famille { Fixe, Lyre, Surface, Barre, Matrice, Laser }

    static void EnregistrerProjecteurs()
    {
        // The DMX address label is a WorldToUi with a Text child, registered under its Resources
        // path.
        GameObject etiquette = Host.NewPrefab("panelAdresse", typeof(RectTransform), typeof(WorldToUi));
        etiquette.GetComponent<WorldToUi>().texte = EnfantInterface(etiquette, "Text", typeof(Text)).GetComponent<Text>();
        Resources.Register("modele/Prefab/panelAdresse", etiquette);

        // gobos nommes par les profils : une image vierge si le dossier n'en a pas
        string gobos = Application.dataPath + "/../System/Gobos/";
        // The folder sits one level above dataPath.
        Directory.CreateDirectory(gobos);
        // open and Open both appear in the list, so a case-sensitive file system ends up with two
        // files. Files that already exist are never overwritten.
        foreach (string nom in new[] { "open", "Open", "Gobo01", "Gobo02", "Gobo03" })
        {
            if (!File.Exists(gobos + nom + ".png"))
            {
                // A 16 x 16 plain white image without mipmaps, saved as PNG.
                Texture2D t = new Texture2D(16, 16, TextureFormat.ARGB32, false);
                Color[] pix = new Color[16 * 16];
                for (int i = 0; i < pix.Length; i++)
                {
                    pix[i] = Color.white;
                }
                t.SetPixels(pix);
                t.Apply();
                File.WriteAllBytes(gobos + nom + ".png", t.EncodeToPNG());
            }
        }
    }

    static GameObject Projecteurs(string champ)
    {
        return null;
    }

    static object ListeProjecteurs(string champ, Type type)
    {
        if (champ == "tabPrefab" && type == typeof(GameObject[]))
        {
            return TableProjecteurs();
        }
        if (champ == "listeImageProjecteur" && type == typeof(List<Sprite>))
        {
            List<Sprite> images = new List<Sprite>();
            // Builds 26 sprites named projecteur0 to projecteur25, each on its own 2x2 texture.
            for (int i = 0; i < 26; i++)
            {
                Sprite s = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero);
                s.name = "projecteur" + i;
                images.Add(s);
            }
            return images;
        }
        return null;
    }

    // indice -> appareil, comme PatchManager.getPrefabViaPatch les choisit (LP3DObject et LPDim)
    static GameObject[] TableProjecteurs()
    {
        Projecteur.TypeProjecteur beam = Projecteur.TypeProjecteur._Beam;
        Projecteur.TypeProjecteur wash = Projecteur.TypeProjecteur._Wash;
        Projecteur.TypeProjecteur autre = Projecteur.TypeProjecteur._Other;
        // The table has 39 slots. Only 5 and 6 are not assigned below, so the final loop fills
        // them as Appareil5 and Appareil6.
        GameObject[] table = new GameObject[39];
        // TRAD1, TRAD2 and TRAD3 also go through LyreFixe, which adds the hand-tilted head.
        table[0] = LyreFixe(Appareil("TRAD1", Famille.Fixe, wash));
        table[1] = LyreFixe(Appareil("TRAD2", Famille.Fixe, wash));
        table[31] = LyreFixe(Appareil("TRAD3", Famille.Fixe, wash));
        table[2] = Appareil("SCAN1", Famille.Lyre, beam);
        table[22] = Appareil("SCAN1_0", Famille.Lyre, beam);
        table[3] = Appareil("MH1", Famille.Lyre, beam);
        table[23] = Appareil("MH1_0", Famille.Lyre, beam);
        table[14] = Appareil("MH2_0", Famille.Lyre, wash);
        table[24] = Appareil("MH2", Famille.Lyre, wash);
        table[25] = Appareil("MH3_0", Famille.Lyre, beam);
        table[16] = Appareil("MH3", Famille.Lyre, beam);
        table[26] = Appareil("MH4_0", Famille.Lyre, beam);
        table[15] = Appareil("MH4_1", Famille.Lyre, beam);
        table[27] = Appareil("MH4", Famille.Lyre, beam);
        table[18] = Appareil("MH5_0", Famille.Matrice, Projecteur.TypeProjecteur._MultiBeam);
        table[36] = Appareil("MH5_1", Famille.Matrice, Projecteur.TypeProjecteur._MultiBeam);
        table[37] = Appareil("MH5", Famille.Matrice, Projecteur.TypeProjecteur._MultiBeam);
        table[32] = Appareil("MH6", Famille.Lyre, beam);
        table[34] = Appareil("MH7", Famille.Lyre, beam);
        table[10] = Appareil("LED1", Famille.Fixe, wash);
        table[30] = Appareil("LED10", Famille.Fixe, wash);
        table[35] = Appareil("LED11", Famille.Fixe, wash);
        table[11] = Appareil("LED5", Famille.Barre, Projecteur.TypeProjecteur._MultiBeam);
        table[12] = Appareil("LED6", Famille.Barre, Projecteur.TypeProjecteur._MultiBeam);
        table[13] = Appareil("LED7", Famille.Barre, Projecteur.TypeProjecteur._MultiBeam);
        table[7] = Appareil("LED2", Famille.Surface, Projecteur.TypeProjecteur._Glow);
        table[8] = Appareil("LED3", Famille.Surface, Projecteur.TypeProjecteur._Glow);
        table[9] = Appareil("LED4", Famille.Surface, Projecteur.TypeProjecteur._Glow);
        table[28] = Appareil("LED8", Famille.Surface, Projecteur.TypeProjecteur._Glow);
        table[29] = Appareil("LED9", Famille.Surface, Projecteur.TypeProjecteur._Glow);
        table[17] = Appareil("OTHER1", Famille.Fixe, autre);
        table[20] = Appareil("OTHER2", Famille.Fixe, autre);
        table[19] = Appareil("OTHER3", Famille.Fixe, autre);
        table[21] = Appareil("OTHER4", Famille.Fixe, autre);
        table[33] = Appareil("OTHER11", Famille.Fixe, autre);
        table[4] = Appareil("LASER1", Famille.Laser, autre);
        table[38] = Appareil("LASER2", Famille.Laser, autre);
        for (int i = 0; i < table.Length; i++)
        {
            if (table[i] == null)
            {
                table[i] = Appareil("Appareil" + i, Famille.Fixe, wash);
            }
        }
        return table;
    }

    // corps, lyre (pan) et tete (tilt) avec lentille, lumiere a faisceau volumetrique et projecteur d'impact
    static GameObject Appareil(string nom, Famille famille, Projecteur.TypeProjecteur type)
    {
        // The root holds the Projecteur, its GizmoSelect, the collider and the body mesh.
        GameObject gao = Host.NewPrefab(nom, typeof(Projecteur), typeof(GizmoSelect), typeof(BoxCollider), typeof(MeshFilter), typeof(MeshRenderer));
        Projecteur p = gao.GetComponent<Projecteur>();
        p.typeproj = type;
        p.shaderImpact = Shader.Find("Projector/Impact");
        p.shaderForVolumetric = Shader.Find("Projector/Volumetric");
        // A bar is 1 x 0.1 x 0.1 and every other fixture is 0.4 x 0.5 x 0.4. The same size goes to
        // the collider and to both GizmoSelect sizes.
        Vector3 taille = famille == Famille.Barre ? new Vector3(1f, 0.1f, 0.1f) : new Vector3(0.4f, 0.5f, 0.4f);
        gao.GetComponent<BoxCollider>().size = taille;
        gao.GetComponent<GizmoSelect>().dimDepart = taille;
        gao.GetComponent<GizmoSelect>().dimActuel = taille;
        Materiau(gao, "corps");

        // The nesting is root, then Pan, then Tilt. Every head part is created under Tilt, so it
        // follows both rotations.
        p.pivotPan = Enfant("Pan", gao, typeof(MeshFilter), typeof(MeshRenderer));
        Materiau(p.pivotPan, "lyre");
        p.pivotTilt = Enfant("Tilt", p.pivotPan, typeof(MeshFilter), typeof(MeshRenderer));
        Materiau(p.pivotTilt, "tete");
        GameObject tete = p.pivotTilt;

        // Returns early, so a surface fixture has no impact projector, lens or light.
        if (famille == Famille.Surface)
        {
            GameObject surface = Enfant("Surface", tete, typeof(MeshFilter), typeof(MeshRenderer));
            surface.layer = LayerMask.NameToLayer("glow");
            Materiau(surface, "surfaceLed");
            SurfaceLed led = gao.AddComponent<SurfaceLed>();
            led.gaoForMaterial = surface;
            p.gaoForShutter = surface;
            // matForGlow is the surface's shared material itself, not a copy.
            p.matForGlow = surface.GetComponent<MeshRenderer>().sharedMaterial;
            return gao;
        }

        if (famille == Famille.Barre)
        {
            // The bar holds three children, and only the centre segment gets the impact projector.
            GameObject barre = Enfant("Barre", tete);
            MultiBeam mb = gao.AddComponent<MultiBeam>();
            mb.parent = barre;
            mb.decalage = 0.25f;
            mb.bordGauche = Enfant("BordGauche", barre);
            mb.centre = Enfant("Segment", barre);
            mb.bordDroit = Enfant("BordDroit", barre);
            p.ListeProj.Add(Impact(mb.centre));
        }
        else if (famille == Famille.Laser)
        {
            GameObject laser = Enfant("Laser", tete, typeof(MeshFilter), typeof(MeshRenderer), typeof(LaserRenderer));
            laser.layer = LayerMask.NameToLayer("projector");
            laser.GetComponent<MeshRenderer>().sharedMaterial = new Material(p.shaderForVolumetric) { name = "laser" };
            p.laserRenderer = laser.GetComponent<LaserRenderer>();
            p.laserRenderer.proj = p;
            p.laserRenderer.scaleProportion = Vector3.one;
            p.ListeProj.Add(Impact(tete));
            // The laser projects through the projector added just above, which is ListeProj[0].
            p.laserRenderer.projection = p.ListeProj[0];
        }
        else
        {
            p.ListeProj.Add(Impact(tete));
        }

        // Every family except Surface reaches this point and gets a lens.
        GameObject lentille = Enfant("Lentille", tete, typeof(MeshFilter), typeof(MeshRenderer));
        Materiau(lentille, "lentille");
        p.lentilleMesh = lentille.GetComponent<MeshRenderer>();
        if (famille == Famille.Matrice)
        {
            MultibeamLyre ml = gao.AddComponent<MultibeamLyre>();
            ml.modeleLentille = lentille;
        }
        // Stops before the light block, so a laser has no spot light and no cone.
        if (famille == Famille.Laser)
        {
            return gao;
        }

        // The spot light and its light-shaft component share one child under the head, with the
        // cone beside it.
        p.parentForLight = Enfant("Lumiere", tete, typeof(Light), typeof(LightShafts));
        p.mLight = p.parentForLight.GetComponent<Light>();
        p.mLight.type = LightType.Spot;
        p.mLightVolum = p.parentForLight.GetComponent<LightShafts>();
        p.CCone = Enfant("Cone", tete, typeof(CreateCone)).GetComponent<CreateCone>();
        return gao;
    }

    // traditionnel : la tete s'incline a la main dans sa lyre (sous-objet tourne autour de X, poignee, touche Tab)
    static GameObject LyreFixe(GameObject gao)
    {
        // Expects a fixture built by Appareil, because it relies on pivotTilt being set.
        Projecteur p = gao.GetComponent<Projecteur>();
        RotationXobjet r = p.pivotTilt.AddComponent<RotationXobjet>();
        r.mat = new Material(Shader.Find("Standard")) { name = "poignee" };
        p.listeSousObjet.Add(r);
        return gao;
    }

    static Projector Impact(GameObject parent)
    {
        // Each impact projector gets its own material and an empty child named Impact.
        GameObject g = Enfant("Projector", parent, typeof(Projector));
        g.layer = LayerMask.NameToLayer("projector");
        g.GetComponent<Projector>().material = new Material(Shader.Find("Projector/Impact")) { name = "impact" };
        Enfant("Impact", g);
        return g.GetComponent<Projector>();
    }

    static GameObject Enfant(string nom, GameObject parent, params Type[] composants)
    {
        // Unlike EnfantInterface, the child has a plain Transform and is parented before its
        // components are added.
        GameObject g = new GameObject(nom);
        g.transform.SetParent(parent.transform, false);
        foreach (Type t in composants)
        {
            g.AddComponent(t);
        }
        return g;
    }

    static void Materiau(GameObject g, string nom)
    {
        // Each call creates a new material, so no two parts share one.
        g.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard")) { name = nom };
    }
}
