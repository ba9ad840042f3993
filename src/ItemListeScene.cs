using UnityEngine;

// Element de la liste de la scene (ancien nom : ElementInfos le remplace et garde la cible)
public class ItemListeScene : MonoBehaviour
{
    public GameObject cible;  // l'objet de la scene représenté par ce bouton
}
