/*
 * On a left-button drag, a copy of this object is put under the canvas as the top 24×24 icon, with
 * an IgnoreRaycast component added, and it follows the pointer until the drag ends and it is
 * destroyed. OnBeginDrag must create the icon first, because OnDrag moves the mRectTransform it
 * stores. SetDraggedPosition projects the pointer onto the hovered rectangle, or onto the canvas
 * when nothing is hovered, and moves the icon there.
 */
using UnityEngine;using UnityEngine.EventSystems;public class DragColor:MonoBehaviour,IBeginDragHandler,IDragHandler,IEndDragHandler 

{

    /// <summary>
    /// Holds the clone for the current drag; OnEndDrag destroys it only when it is set.
    /// </summary>
    public GameObject m_DraggingIcon;
    public RectTransform mRectTransform;
    public Vector2 posDepart;
    public Canvas canvas;
    /// <summary>
    /// When false, OnBeginDrag creates no icon.
    /// </summary>
    public bool dragOnSurfaces=true;

    /// <summary>
    /// OnDrag first shifts the icon by the pointer delta, then SetDraggedPosition replaces that
    /// position with the projected pointer point whenever the icon exists and the projection
    /// succeeds.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData){if(eventData.button==PointerEventData.InputButton.Left&&dragOnSurfaces){m_DraggingIcon=Instantiate(gameObject);m_DraggingIcon.transform.SetParent(canvas.transform,false);m_DraggingIcon.transform.SetAsLastSibling();m_DraggingIcon.AddComponent<IgnoreRaycast>();mRectTransform=m_DraggingIcon.GetComponent<RectTransform>();posDepart=mRectTransform.anchoredPosition;mRectTransform.anchoredPosition=posDepart;mRectTransform.sizeDelta=new Vector2(24,24);SetDraggedPosition(eventData);}}public void OnDrag(PointerEventData data){if(data.button==PointerEventData.InputButton.Left){mRectTransform.anchoredPosition+=data.delta;if(dragOnSurfaces&&m_DraggingIcon!=null){SetDraggedPosition(data);}}}private void SetDraggedPosition(PointerEventData data){if(data.button==PointerEventData.InputButton.Left){var rt=(data.pointerEnter!=null?data.pointerEnter.transform:canvas.transform) as RectTransform;Vector3 globalMousePos;if(RectTransformUtility.ScreenPointToWorldPointInRectangle(rt,data.position,data.pressEventCamera,out globalMousePos)){mRectTransform.position=globalMousePos;}}}public void OnEndDrag(PointerEventData eventData){if(eventData.button==PointerEventData.InputButton.Left&&m_DraggingIcon!=null){Destroy(m_DraggingIcon);}}}
