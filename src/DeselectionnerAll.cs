using UnityEngine;
using UnityEngine.EventSystems;

// Un clic en dehors du champ numérique qui a le focus le lui retire (la molette revient à la caméra)
public class DeselectionnerAll : MonoBehaviour, IPointerDownHandler
{
    /// <summary>
    /// Set by the field that takes focus. It is cleared after one use, so a second click deselects
    /// nothing.
    /// </summary>
    public static InputFieldEvent forFocus;

    public void OnPointerDown(PointerEventData data)
    {
        if (forFocus != null)
        {
            forFocus.OnDeselect(data);
            forFocus = null;
        }
    }
}
