/*
 * Checks skinning. Panneaux finds every SkinGeneric subclass in its assembly, adds each to an
 * inactive panel under the given parent, and fills its public fields. Image and Text fields get a
 * new child, Sprite fields a 2x2 sprite named after the field, Color fields a distinct colour,
 * other component types the first scene object found, and anything else null. Oem puts a
 * SkinManager and an OEMManager on one object, links them with the panel parent and runs a frame
 * so the chosen OEM skin is applied. The tests then compare the panels' images and texts with
 * their sprite and colour fields, and also check the splash texts and the limited-mode window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class J28_SkinsTests
{
    // chaque panneau habillable, cache sous le canvas, ses images, textes, sprites et couleurs remplis comme dans l'inspecteur
    static List<SkinGeneric> Panneaux(GameObject parent)
    {
        List<SkinGeneric> skins = new List<SkinGeneric>();
        int n = 0;
        foreach (Type t in typeof(SkinGeneric).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(SkinGeneric))))
        {
            GameObject p = new GameObject(t.Name, typeof(RectTransform));
            p.transform.SetParent(parent.transform, false);
            // The panel is deactivated before the skin is added, so the component's Awake does not
            // run while the test fills its fields.
            p.SetActive(false);
            SkinGeneric skin = (SkinGeneric)p.AddComponent(t);
            foreach (FieldInfo f in t.GetFields())
            {
                object v = null;
                if (f.FieldType == typeof(Image) || f.FieldType == typeof(Text))
                {
                    GameObject e = new GameObject(f.Name, typeof(RectTransform), f.FieldType);
                    e.transform.SetParent(p.transform, false);
                    v = e.GetComponent(f.FieldType);
                }
                else if (f.FieldType == typeof(Sprite))
                {
                    Sprite s = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero);
                    s.name = f.Name;
                    v = s;
                }
                else if (f.FieldType == typeof(Color))
                {
                    // Each colour gets its own red value (1/64, 2/64, and so on), so
                    // Assert.Contains can tell which field ended up on which image or text.
                    v = new Color(++n / 64f, 0.5f, 0.25f, 1f);
                }
                else if (typeof(Component).IsAssignableFrom(f.FieldType))
                {
                    // Any other component field gets the first such object in the scene, or null
                    // if there is none.
                    v = UnityEngine.Object.FindObjectOfType(f.FieldType);
                }
                f.SetValue(skin, v);
            }
            skins.Add(skin);
        }
        return skins;
    }

    static IEnumerable<T> Champs<T>(SkinGeneric skin)
    {
        // Champs returns the values of every public field whose type is exactly T.
        return skin.GetType().GetFields().Where(f => f.FieldType == typeof(T)).Select(f => (T)f.GetValue(skin));
    }

    static SkinManager Oem(GameObject panneaux, IdOEM id)
    {
        GameObject g = new GameObject("OEM");
        SkinManager skin = g.AddComponent<SkinManager>();
        skin.parent = panneaux;
        OEMManager oem = g.AddComponent<OEMManager>();
        oem.idOem = id;
        oem.managerSkin = skin;
        Host.Frame();
        return skin;
    }

    [Fact]
    public void LaVersionPelbetecHabilleChaquePanneauDeSesSpritesEtDeSesCouleurs()
    {
        Scene.Construire();
        GameObject panneaux = new GameObject("Panneaux", typeof(RectTransform));
        panneaux.transform.SetParent(GameObject.Find("Canvas").transform, false);
        List<SkinGeneric> skins = Panneaux(panneaux);
        SkinManager manager = Oem(panneaux, IdOEM.OEM_PELBETEC_LIGHTING);
        // The Pelbetec skin registers 19 panel skins.
        Assert.Equal(19, manager.lesSkins.Length);
        foreach (SkinGeneric skin in skins)
        {
            List<Sprite> poses = Champs<Image>(skin).Select(i => i.sprite).ToList();
            List<Color> teintes = Champs<Image>(skin).Select(i => i.color).Concat(Champs<Text>(skin).Select(t => t.color)).ToList();
            // Every sprite field except pasVerrous must be on some Image of its own panel. The
            // failure message names the panel and the sprite.
            foreach (Sprite s in Champs<Sprite>(skin).Where(s => s.name != "pasVerrous"))
            {
                Assert.True(poses.Contains(s), skin.GetType().Name + "." + s.name);
            }
            // Every colour field must appear as the colour of some Image or Text in its panel.
            foreach (Color c in Champs<Color>(skin))
            {
                Assert.Contains(c, teintes);
            }
        }
    }

    [Fact]
    public void SansOemRienNeChangeEtLesFenetresTransparentesGardentUnFondA30Pourcent()
    {
        Scene.Construire();
        GameObject panneaux = new GameObject("Panneaux", typeof(RectTransform));
        List<SkinGeneric> skins = Panneaux(panneaux);
        SkinManager manager = Oem(panneaux, IdOEM.OEM_NONE);
        // With OEM_NONE, no image receives a sprite.
        Assert.All(skins.SelectMany(Champs<Image>), i => Assert.Null(i.sprite));

        Scene.Manager<ConfigManager>().windowTransparente = true;
        SkinForPanelMenuBar barre = skins.OfType<SkinForPanelMenuBar>().Single();
        barre.menuBar.VerrousBarre = true;
        manager.GenererSkinPelbetecLighting();
        Assert.Equal(0.3f, skins.OfType<SkinForPanelEnv>().Single().imFondWindow.color.a);
        Assert.Equal(0.3f, skins.OfType<SkinForPanelInfos>().Single().imFondWindow.color.a);
        Assert.Equal(1f, skins.OfType<SkinForPanelScene>().Single().imFondWindow.color.a);
        Assert.Same(barre.pasVerrous, barre.imVerrous.sprite);
    }

    [Fact]
    public void LeSplashDecritLeModeDeLaLicenceDansLaLangueChoisie()
    {
        Scene.Construire();
        SplashScreenManager splash = GameObject.Find("SplashScreen").GetComponent<SplashScreenManager>();
        Scene.Manager<LangueManager>().menuBar.ChangerLangueAnglais();
        // Mode 2 shows "Ultimate mode" with four lines. Mode 1 shows "Full mode" and clears the
        // fourth line. Connexion(false) shows "Not connected" in red.
        splash.Mode3D(2);
        Assert.Equal("Ultimate mode", splash.modeText.text);
        Assert.Equal(new[] { "All features", "Unlimited fixtures", "Unlimited objects", "Videos and capture" },
            new[] { splash.modeDesc.text, splash.modeDesc1.text, splash.modeDesc2.text, splash.modeDesc3.text });
        splash.Mode3D(1);
        Assert.Equal("Full mode", splash.modeText.text);
        Assert.Equal("No fixture limit", splash.modeDesc.text);
        Assert.Equal("", splash.modeDesc3.text);
        splash.Connexion(false);
        Assert.Equal("Not connected", splash.textConnect.text);
        Assert.Equal(Color.red, splash.textConnect.color);
    }

    [Fact]
    public void EnModeLimiteTrenteObjetsOuvrentLaFenetreDeLimiteQuUnClicFermeApres08s()
    {
        Scene.Construire();
        ObjectManager objets = Scene.Manager<ObjectManager>();
        for (int i = 0; i < 29; i++)
        {
            GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
            cube.tag = "OBJET";
            // The cubes are tagged OBJET and imported at the origin. 29 objects stay under the
            // limit.
            objets.ImporterNewObjet(cube, Vector3.zero);
        }
        GameObject fenetre = objets.fenetreDemo;
        Assert.False(objets.verifierLimited());
        Assert.False(fenetre.activeSelf);
        GameObject dernier = GameObject.CreatePrimitive(PrimitiveType.Cube);
        dernier.tag = "OBJET";
        objets.ImporterNewObjet(dernier, Vector3.zero);
        Assert.True(objets.verifierLimited());
        Assert.True(fenetre.activeSelf);
        // At 30 objects the window opens as the last sibling of its parent.
        Assert.Equal(fenetre.transform.parent.childCount - 1, fenetre.transform.GetSiblingIndex());
        Host.Frames(30);
        // A click after 30 frames leaves the window open, while one after 60 frames closes it.
        Input.PressMouse(0);
        Host.Frame();
        Assert.True(fenetre.activeSelf);
        Host.Frames(30);
        Input.PressMouse(0);
        Host.Frame();
        Assert.False(fenetre.activeSelf);
        // sans clic, elle se ferme seule apres 3,8 s
        objets.verifierLimited();
        Host.Frames(60 * 3 + 40);
        Assert.True(fenetre.activeSelf);
        Host.Frames(20);
        Assert.False(fenetre.activeSelf);
    }
}
