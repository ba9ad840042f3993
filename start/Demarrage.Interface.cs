// Les references de l'inspecteur pour l'interface : les bornes des curseurs de la liste de la scene, le panneau
// environement (une ligne de materiau par face de la salle, les champs de sa taille).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Demarrage
{
    static void BrancherInterface()
    {
        // puissance de la lampe 1..25 (le glow en tire 0.2 + (p - 1) / 25), ouverture du faisceau en degres
        WindowScene ws = (WindowScene)uniques[typeof(WindowScene)];
        ws.sliderIntensite.minValue = 1;
        ws.sliderIntensite.maxValue = 25;
        ws.sliderAngle.minValue = 1;
        ws.sliderAngle.maxValue = 90;

        // la taille de la salle est validee par Entree dans chacun de ses champs
        ReglageScene salle = (ReglageScene)uniques[typeof(ReglageScene)];
        foreach (InputField champ in new[] { salle.inputLargeur, salle.inputHauteur, salle.inputProfondeur })
        {
            champ.onEndEdit.AddListener(t => salle.ValiderDimension());
        }

        // les lignes materialInfos : couleur, texture deposee, UV
        Queue<Component> aFaire = new Queue<Component>();
        RectTransform panneau = ((SceneManager)uniques[typeof(SceneManager)]).panelEnvironement;
        Material[] mats = salle.materiaux();
        materialInfos[] lignes = new materialInfos[mats.Length];
        for (int i = 0; i < mats.Length; i++)
        {
            lignes[i] = Remplacant("ligne" + mats[i].name, aFaire, true, typeof(materialInfos)).GetComponent<materialInfos>();
            lignes[i].transform.SetParent(panneau, false);
        }
        while (aFaire.Count > 0)
        {
            Remplir(aFaire.Dequeue(), aFaire);
        }
        for (int i = 0; i < mats.Length; i++)
        {
            materialInfos ligne = lignes[i];
            Material mat = mats[i];
            ligne.texDrop = ligne.textur.gameObject.AddComponent<DropTexture>();
            ligne.texDrop.mat = mat;
            ligne.texDrop.containerImage = ligne.textur;
            ligne.sliderUV.maxValue = 10;
            ligne.sliderUV.onValueChanged.AddListener(v => ligne.modifierUV());
            ligne.inputU.onEndEdit.AddListener(t => ligne.ModifierUVInput());
            ligne.inputV.onEndEdit.AddListener(t => ligne.ModifierUVInput());
            // les appels de la scene sur le bouton couleur : la ligne s'initialise avec son materiau, le selecteur s'ouvre
            ligne.couleur.onClick.AjouterPersistant(() => { ligne.init(mat); ObjectManager.gColorPicker.SetActive(true); });
        }
    }
}
