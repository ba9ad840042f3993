/*
 * Builds the scene-list and layer interface prefabs by field name, and supplies the default layer
 * list. Interface returns null for names it does not build, and ListeInterface does the same for
 * anything other than a List<MyLayer> named listeLayer. Every child is created through
 * EnfantInterface, so the order of those calls sets each prefab's child order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Prefabs
{
    static void EnregistrerInterface()
    {
    }

    static GameObject Interface(string champ)
    {
        // gaoRetour is just an Image and a Button. The three element names all share ElementListe.
        switch (champ)
        {
            case "prefabGroupe":
            case "prefabDecor":
            case "prefabLight":
                return ElementListe(champ);
            case "gaoRetour":
                return Host.NewPrefab(champ, typeof(RectTransform), typeof(Image), typeof(Button));
            case "prefabLayerElement":
                return LigneLayer();
            case "prefabProj":
                return LigneLegende();
        }
        return null;
    }

    static object ListeInterface(string champ, Type type)
    {
        // les layers par defaut de la scene (GizmoSelect.affecterLayerAuto les cherche par nom)
        if (champ == "listeLayer" && type == typeof(List<MyLayer>))
        {
            // The three layers carry indexes 0, 1 and 2 and are looked up by name, so these names
            // must stay as they are.
            return new List<MyLayer>
            {
                new MyLayer("Projector", true, false, Color.white, 0, null),
                new MyLayer("Truss", true, false, Color.white, 1, null),
                new MyLayer("None", true, false, Color.white, 2, null),
            };
        }
        return null;
    }

    /// <summary>
    /// The components are added before the object is reparented. SetParent with false keeps the
    /// child's local values, and each call appends the child after its existing siblings.
    /// </summary>
    static GameObject EnfantInterface(GameObject parent, string nom, params Type[] composants)
    {
        GameObject g = new GameObject(nom, typeof(RectTransform));
        foreach (Type t in composants)
        {
            g.AddComponent(t);
        }
        g.transform.SetParent(parent.transform, false);
        return g;
    }

    // bouton de la liste de la scene (gaoRetour : le bouton pour sortir d'un groupe) : le nom (enfant 0) et l'icone (enfant 1)
    static GameObject ElementListe(string nom)
    {
        // The Text child is created first so it becomes child 0, and the icon becomes child 1.
        // ElementInfos.nomObjet points at that Text.
        GameObject go = Host.NewPrefab(nom, typeof(RectTransform), typeof(Image), typeof(Button), typeof(ElementInfos));
        go.GetComponent<ElementInfos>().nomObjet = EnfantInterface(go, "Text", typeof(Text)).GetComponent<Text>();
        EnfantInterface(go, "Image", typeof(Image));
        return go;
    }

    // ligne d'un layer : nom, visible, filaire, la pastille de couleur (bouton du picker), supprimer
    static GameObject LigneLayer()
    {
        GameObject go = Host.NewPrefab("prefabLayerElement", typeof(RectTransform), typeof(StructLayer));
        StructLayer s = go.GetComponent<StructLayer>();
        s.nameLayer = EnfantInterface(go, "Nom", typeof(Image), typeof(InputField)).GetComponent<InputField>();
        // The input's text component is its own Text child, nested one level below the row.
        s.nameLayer.textComponent = EnfantInterface(s.nameLayer.gameObject, "Text", typeof(Text)).GetComponent<Text>();
        s.visible = EnfantInterface(go, "Visible", typeof(Toggle)).GetComponent<Toggle>();
        s.filaire = EnfantInterface(go, "Filaire", typeof(Toggle)).GetComponent<Toggle>();
        s.colorButton = EnfantInterface(go, "Couleur", typeof(Image), typeof(Button)).GetComponent<Button>();
        // color is the Image already on the Couleur button, so tinting the swatch tints the button
        // itself.
        s.color = s.colorButton.image;
        s.supprimer = EnfantInterface(go, "Supprimer", typeof(Image), typeof(Button)).GetComponent<Button>();
        return go;
    }

    // ligne de la legende : le type de projecteur et son icone
    static GameObject LigneLegende()
    {
        // The row carries InfosProjecteur, whose texte and image fields point at its two children.
        GameObject go = Host.NewPrefab("prefabProj", typeof(RectTransform), typeof(InfosProjecteur));
        InfosProjecteur info = go.GetComponent<InfosProjecteur>();
        info.texte = EnfantInterface(go, "Text", typeof(Text)).GetComponent<Text>();
        info.image = EnfantInterface(go, "Image", typeof(Image)).GetComponent<Image>();
        return go;
    }
}
