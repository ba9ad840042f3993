using UnityEngine;
using UnityEngine.EventSystems;

// zoom de la camera de previsualisation avec la molette quand la souris est sur l'apercu
public class ZoomForPreview : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Camera cameraPreview;
    public float vitesse = 20;
    public float fovMin = 5;
    public float fovMax = 90;
    public bool actif;      // la souris est sur l'apercu
    public bool actif2;     // un objet est charge

    public void OnPointerEnter(PointerEventData data)
    {
        actif = true;
    }

    public void OnPointerExit(PointerEventData data)
    {
        actif = false;
    }

    void Update()
    {
        // Zoom needs both conditions: the pointer is over the preview and an object is loaded.
        if (!actif || !actif2 || cameraPreview == null)
        {
            return;
        }
        float molette = Input.GetAxis("Mouse ScrollWheel");
        if (molette != 0)
        {
            // Scrolling up makes the axis positive and lowers the field of view, which zooms in.
            // From 60 with molette 0.1 and vitesse 20 it becomes 58, clamped to [fovMin, fovMax].
            cameraPreview.fieldOfView = Mathf.Clamp(cameraPreview.fieldOfView - molette * vitesse, fovMin, fovMax);
        }
    }
}
