// Les references de l'inspecteur pour l'import et les fichiers : les boites de dialogue, la fenetre des textures.
using System.Collections.Generic;
using UnityEngine;

public static partial class Demarrage
{
    static void BrancherImport(GameObject managers)
    {
        SceneManager sm = managers.GetComponent<SceneManager>();
        sm.panelCharger.GetComponent<OpenFileDialog2>().typeWindow = OpenFileDialog2.TypeFenetre._Chargement;
        sm.panelSauvegarde.GetComponent<OpenFileDialog2>().FenetreCurrent = sm.panelSauvegarde;
        sm.panelImporter.nbElement.text = "1";
        // la fenetre d'import reste fermee jusqu'a ouvrirImporter
        sm.panelImporter.gameObject.SetActive(false);

        // la fenetre des textures ouvre sa propre boite de dialogue (images et videos)
        Queue<Component> aFaire = new Queue<Component>();
        TextureWindow2 fenetre = sm.windowTexture.gameObject.AddComponent<TextureWindow2>();
        fenetre.gaoOpenFileDialog = Remplacant("panelTexture", aFaire, false, typeof(OpenFileDialog2)).GetComponent<OpenFileDialog2>();
        fenetre.gaoOpenFileDialog.typeWindow = OpenFileDialog2.TypeFenetre._Texture;
        aFaire.Enqueue(fenetre);
        sm.windowTexture.parent.SetActive(true);
        // le panneau des materiaux de la selection
        Remplacant("panelMateriau", aFaire, true, typeof(MaterialInfos2));
        while (aFaire.Count > 0)
        {
            Remplir(aFaire.Dequeue(), aFaire);
        }
    }
}
