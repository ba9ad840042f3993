/*
 * Renders the chosen camera, or the main camera if none is set, into a screen-sized texture and
 * copies the result into screenShot2 at the end of the frame.
 */
using UnityEngine;
using System.Collections;

// Capture de la vue de la caméra pour la vignette d'une clé (CameraAnimator attend 0.3 s avant de lire screenShot2)
public class captureEcran : MonoBehaviour
{
    public Camera cam;
    public Texture2D screenShot2;

    public void capturerImage()
    {
        StartCoroutine("capturer");
    }

    IEnumerator capturer()
    {
        // Waits for the end of the frame before rendering and reading back.
        yield return new WaitForEndOfFrame();
        Camera c = cam != null ? cam : Camera.main;
        int largeur = Screen.width;
        int hauteur = Screen.height;
        RenderTexture rt = new RenderTexture(largeur, hauteur, 24);
        RenderTexture cibleAvant = c.targetTexture;
        c.targetTexture = rt;
        c.Render();
        RenderTexture.active = rt;
        Texture2D tex = new Texture2D(largeur, hauteur, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, largeur, hauteur), 0, 0);
        tex.Apply();
        // Restores the camera's previous target and the active render texture, then frees the
        // temporary one.
        c.targetTexture = cibleAvant;
        RenderTexture.active = null;
        rt.Release();
        Destroy(rt);
        screenShot2 = tex;
    }
}
