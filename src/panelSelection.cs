using UnityEngine;
using UnityEngine.EventSystems;

// Le fond de la scene : un clic dans le vide deselectionne tout, sauf si un objet a pris le clic (Selectionnable = false)
public class panelSelection : MonoBehaviour, IPointerDownHandler
{
    public bool Selectionnable = true;
    public ObjectManager managerObjet;

    public void OnPointerDown(PointerEventData data)
    {
        if (data.button != PointerEventData.InputButton.Left || !Selectionnable)
        {
            return;
        }
        // A shift-click on the background keeps the current selection.
        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
        {
            return;
        }
        if (managerObjet == null)
        {
            // Looked up on the first click, which needs an object named Managers that carries an
            // ObjectManager.
            managerObjet = GameObject.Find("Managers").GetComponent<ObjectManager>();
        }
        managerObjet.DeSelectionner(true);
        GlobalManager.mGizmo.refreshPanel(false);
    }
}
