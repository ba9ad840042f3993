/*
 * Drives the main camera through its function keys and the 360-degree turn, counting time in
 * frames at 60 per second. Touche presses a key once and runs the given number of frames. Views
 * are checked against the start pose (0, 1, -10), whose distance d from the origin, about 10.05,
 * sets where the views land.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class J22_CamerasTests
{
    static void Touche(KeyCode k, int frames)
    {
        Input.Press(k);
        Host.Frames(frames);
    }

    [Fact]
    public void LesTouchesFChangentLaVueEtF8LaProjection()
    {
        Scene.Construire();
        Transform cam = Camera.main.transform;
        float d = new Vector3(0, 1, -10).magnitude;
        Touche(KeyCode.F3, 60 * 4);
        // After 4 s, F3 has put the camera at (d, 3, 0), turned -90 degrees about Y so that it
        // looks along -X.
        Assert.True(Vector3.Distance(new Vector3(d, 3, 0), cam.position) < 0.01f);
        Assert.True(Quaternion.Angle(Quaternion.Euler(0, -90, 0), cam.rotation) < 0.1f);
        // la distance au centre est reprise de la pose courante
        d = cam.position.magnitude;
        Touche(KeyCode.F6, 60 * 4);
        Assert.True(Vector3.Distance(new Vector3(0, d, 0), cam.position) < 0.01f);
        Assert.True(Quaternion.Angle(Quaternion.Euler(90, 0, 0), cam.rotation) < 0.1f);
        Touche(KeyCode.F8, 2);
        Assert.True(Camera.main.orthographic);
        // F8 switches to an orthographic camera of size 8, and pressed again goes back to a
        // 60-degree perspective.
        Assert.Equal(8f, Camera.main.orthographicSize);
        Touche(KeyCode.F8, 2);
        Assert.False(Camera.main.orthographic);
        Assert.Equal(60f, Camera.main.fieldOfView);
    }

    [Fact]
    public void LaVueEnCoursDeTrajetPasseParLeMilieuEtSansClavierRienNeBouge()
    {
        Scene.Construire();
        Transform cam = Camera.main.transform;
        Touche(KeyCode.F2, 60 * 3 / 2);
        // a mi-chemin (1.5 s sur 3 s) entre le depart et la vue de face
        float d = new Vector3(0, 1, -10).magnitude;
        Assert.True(Vector3.Distance(Vector3.Lerp(new Vector3(0, 1, -10), new Vector3(0, 3, -d), 0.5f), cam.position) < 0.1f);
        Host.Frames(60 * 2);
        // With the keyboard off, F5 and F8 have no effect, and the camera stays on the finished
        // front view, in perspective.
        Scene.Manager<SceneManager>().clavierActif = false;
        Touche(KeyCode.F5, 60 * 4);
        Touche(KeyCode.F8, 2);
        Assert.True(Vector3.Distance(new Vector3(0, 3, -d), cam.position) < 0.01f);
        Assert.False(Camera.main.orthographic);
    }

    [Fact]
    public void LeTourA360DegresEcritLePngDesQuinzeVues()
    {
        Scene.Construire();
        string png = Path.Combine(Application.dataPath, "../Media/Screenshots3D/screen.png");
        // The old file is deleted first, so the read below succeeds only if the turn writes a new
        // one.
        File.Delete(png);
        Vector3 depart = Camera.main.transform.position;
        GameObject.Find("Main Camera").GetComponent<CameraManager>().tournerAutour();
        // 16 s of frames leave time for every view to be captured and the file to be written.
        Host.Frames(60 * 16);
        byte[] b = File.ReadAllBytes(png);
        // en-tete PNG : largeur 1920 (15 vues de 128), hauteur 128
        Assert.Equal(1920, (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19]);
        Assert.Equal(128, (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23]);
        // 14 pas de 24 degres autour de l'axe vertical
        Vector3 attendu = Quaternion.Euler(0, 14 * 24, 0) * depart;
        Assert.True(Vector3.Distance(attendu, Camera.main.transform.position) < 0.01f);
    }
}
