/*
 * Links one thumbnail to its TransfoCam and forwards clicks and drags to the CameraAnimator, which
 * is found in the scene when none is assigned. A left click selects the key and fills the duration
 * and wait fields, and a right click removes the key. Dragging moves the thumbnail along x only;
 * at the end the animator gets the start position and the pointer's screen position.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// Vignette d'une clé de l'animation caméra : clic gauche = sélection, clic droit = suppression, glisser = déplacer la clé
public class InfosCamera : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public TransfoCam tr;
    public RawImage image;
    public CameraAnimator animator;

    private Vector2 posDepart;

    private void Awake()
    {
        if (image == null)
        {
            image = GetComponentInChildren<RawImage>();
        }
    }

    CameraAnimator getAnimator()
    {
        if (animator == null)
        {
            animator = FindObjectOfType<CameraAnimator>();
        }
        return animator;
    }

    public void OnPointerClick(PointerEventData data)
    {
        // A click that ends a drag is ignored, so dropping a thumbnail neither selects nor deletes
        // a key.
        if (data.dragging) return;
        CameraAnimator ca = getAnimator();
        if (data.button == PointerEventData.InputButton.Left)
        {
            ca.indiceSelected = tr.indice;
            ca.activerSelection(tr.indice);
            ca.inputDuree.text = tr.TempsTransition.ToString();
            ca.inputAttente.text = tr.TempsAttente.ToString();
        }
        else if (data.button == PointerEventData.InputButton.Right)
        {
            ca.RetirerPoints(tr.indice);
            // After removal, -1 leaves no key selected.
            ca.indiceSelected = -1;
        }
    }

    public void OnBeginDrag(PointerEventData data)
    {
        // The position before the drag is kept for Deplacer.
        posDepart = GetComponent<RectTransform>().anchoredPosition;
    }

    public void OnDrag(PointerEventData data)
    {
        GetComponent<RectTransform>().anchoredPosition += new Vector2(data.delta.x, 0);
    }

    public void OnEndDrag(PointerEventData data)
    {
        // la destination est donnée dans la bande des vignettes, qui commence à 140 px du bord de l'écran
        getAnimator().Deplacer(posDepart, data.position);
    }
}
