/*
 * Orbits the camera around the target, or around the world origin when there is none, in
 * LateUpdate. Holding the right mouse button turns it. The scroll wheel changes its distance
 * unless the static lockWheel is set. Angles and distance are read back from the current transform
 * each frame, so no orbit state is kept between frames.
 */
using UnityEngine;

// Caméra en orbite autour de la cible : bouton droit pour tourner, molette pour zoomer (sauf si un champ numérique a pris la molette)
public class MouseOrbit : MonoBehaviour
{
    public static bool lockWheel;

    public Transform target;
    public float xSpeed = 250f;
    public float ySpeed = 120f;
    public float yMinLimit = -20f;
    public float yMaxLimit = 80f;
    public float distanceMin = 1f;
    public float distanceMax = 100f;
    public float vitesseZoom = 5f;

    private void LateUpdate()
    {
        bool tourner = Input.GetMouseButton(1);
        float molette = lockWheel ? 0f : Input.GetAxis("Mouse ScrollWheel");
        if (!tourner && molette == 0f)
        {
            return;
        }
        Vector3 centre = target != null ? target.position : Vector3.zero;
        Vector3 angles = transform.eulerAngles;
        float x = angles.y;
        // Euler x comes back in the range 0 to 360; 350 becomes -10 here, so the pitch clamp
        // against yMinLimit and yMaxLimit works.
        float y = angles.x > 180f ? angles.x - 360f : angles.x;
        float distance = Vector3.Distance(transform.position, centre);
        if (tourner)
        {
            x += Input.GetAxis("Mouse X") * xSpeed * 0.02f;
            y -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;
            y = Mathf.Clamp(y, yMinLimit, yMaxLimit);
        }
        // A positive wheel value moves the camera closer: 0.1 × 5 shortens the distance by 0.5,
        // kept within distanceMin..distanceMax.
        distance = Mathf.Clamp(distance - molette * vitesseZoom, distanceMin, distanceMax);
        Quaternion rotation = Quaternion.Euler(y, x, 0);
        transform.rotation = rotation;
        transform.position = rotation * new Vector3(0f, 0f, -distance) + centre;
    }
}
