// Les references de l'inspecteur pour les outils : la camera et ses vues, les truss, le placement automatique.
using UnityEngine;
using UnityEngine.UI;

public static partial class Demarrage
{
    static void BrancherOutils(GameObject managers)
    {
        // la camera principale a la pose d'une nouvelle scene Unity ; les vues F1..F8 la deplacent
        GameObject camera = nommes["Main Camera"];
        camera.transform.position = new Vector3(0, 1, -10);
        camera.GetComponent<CameraManager>().cam = camera.GetComponent<Camera>();
        camera.GetComponent<movePositionCam>().cam = camera;

        // les vignettes des cles et leur cadre de selection sont dans le panneau de l'animation camera
        CameraAnimator animateur = managers.GetComponent<SceneManager>().camAnimator;
        animateur.parentForInfos.transform.SetParent(animateur.panelCamera.transform, false);
        animateur.parentForInfos.SetActive(true);
        animateur.camSelected.transform.SetParent(animateur.parentForInfos.transform, false);

        TrussManager truss = managers.GetComponent<TrussManager>();
        truss.parentObj = nommes["LesObjets"];
        truss.racineObj = nommes["LesObjets"];

        // le panneau de placement : curseurs, champs numeriques et leurs boutons + / -
        PlacementAuto p = nommes["PanelPlacement"].GetComponent<PlacementAuto>();
        p.slider1.maxValue = 100;
        p.slider2.maxValue = 100;
        p.slider1.onValueChanged.AddListener(v => p.modifierSlider1());
        p.slider2.onValueChanged.AddListener(v => p.modifierSlider2());
        p.fieldEvent1 = Champ(p.input1, p.gameObject, "ModifierInput1");
        p.fieldEvent2 = Champ(p.input2, p.gameObject, "ModifierInput2");
        p.fieldEventCol = Champ(p.colonne, p.gameObject, "ModifierColonneMatrix");
        p.fieldEventLig = Champ(p.ligne, p.gameObject, "ModifierLigneMatrix");
        // colonnes et lignes : des nombres entiers
        p.fieldEventCol.precision = 0;
        p.fieldEventLig.precision = 0;
        p.button2moins = BoutonChamp(p.fieldEvent2, false);
        p.button2plus = BoutonChamp(p.fieldEvent2, true);
        p.bouton2moinsmoins = BoutonChamp(p.fieldEvent2, false);
        p.bouton2plusplus = BoutonChamp(p.fieldEvent2, true);
    }

    // un champ numerique : la molette et les boutons changent le texte puis appellent la fonction de la cible
    static InputFieldEvent Champ(InputField champ, GameObject cible, string fonction)
    {
        InputFieldEvent e = champ.gameObject.AddComponent<InputFieldEvent>();
        e.texteInput = champ;
        e.target = cible;
        e.nomFonction = fonction;
        e.managerObjet = uniques[typeof(ObjectManager)] as ObjectManager;
        e.tr = InputFieldEvent.Tranformation._NonDefini;
        champ.onEndEdit.AddListener(s => cible.SendMessage(fonction));
        return e;
    }

    static ButtonEvent BoutonChamp(InputFieldEvent champ, bool ajouter)
    {
        GameObject g = new GameObject(ajouter ? "plus" : "moins", typeof(RectTransform), typeof(Button));
        g.transform.SetParent(champ.transform.parent, false);
        ButtonEvent b = g.AddComponent<ButtonEvent>();
        b.fieldEvent = champ;
        b.ajouter = ajouter;
        return b;
    }
}
