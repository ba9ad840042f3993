using UnityEngine;
using UnityEngine.EventSystems;

// Bouton + / - d'un champ numérique : ajoute ou retire incr à la valeur du champ
public class ButtonEvent : MonoBehaviour, IPointerClickHandler
{
    public InputFieldEvent fieldEvent;
    public float incr = 1f;
    public bool ajouter = true;

    public void OnPointerClick(PointerEventData data)
    {
        // A click adds incr when ajouter is true and subtracts it otherwise. fieldEvent must be
        // assigned.
        if (ajouter)
            fieldEvent.Plus(incr);
        else
            fieldEvent.Moins(incr);
    }
}
