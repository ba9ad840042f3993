using UnityEngine;
using UnityEngine.UI;

// Bouton de la liste de la scene (WindowScene) : l'objet représenté et son nom affiché
public class ElementInfos : ItemListeScene
{
    public Text nomObjet;

    /// <summary>
    /// Alias for cible from ItemListeScene; get and set use the same field.
    /// </summary>
    public GameObject target
    {
        get { return cible; }
        set { cible = value; }
    }
}
