/*
 * Tests the truss builder. A truss type is chosen, the first one is added at a fixed start point,
 * and further trusses are attached by hovering an attach sphere to preview and clicking it to
 * confirm. Truss sets SocketClient.limited before returning the manager; 0 puts the scene into the
 * limited mode that caps the object count. Sphere reaches the first orientation object of a given
 * attach point on a truss's TrussAuto. The tests check the Structure list,
 * ObjectManager.listeObjets and which spheres stay active.
 */
using UnityEngine;
using Xunit;

public class J24_TrussTests
{
    static TrussManager Truss(int limited = 1)
    {
        Scene.Construire();
        SocketClient.limited = limited;
        return Scene.Manager<TrussManager>();
    }

    static GameObject Sphere(GameObject truss, int attache)
    {
        // Attach point 1 is the end that the next truss extends from (+Z for the first truss) and
        // point 0 the other end, as the tests use them.
        return truss.GetComponent<TrussAuto>().ListeAttach[attache].ListeOrientation[0].gameObject;
    }

    // survol d'une sphere d'attache (apercu) puis clic (validation)
    static void Attacher(GameObject sphere)
    {
        // Attacher hovers the sphere for one frame to show the preview, clicks and waits two
        // frames to confirm, then clears the hover for one more frame.
        Host.mouseOver = sphere;
        Host.Frame();
        Input.PressMouse(0);
        Host.Frames(2);
        Host.mouseOver = null;
        Host.Frame();
    }

    [Fact]
    public void UneTrussChoisieSAjouteSAttacheEtLaDerniereSAnnule()
    {
        TrussManager tm = Truss();
        ObjectManager om = Scene.Manager<ObjectManager>();
        // Choosing entry 1 highlights only that entry's background.
        tm.changerSelection(1);
        Assert.True(tm.imageFond[1].activeSelf);
        Assert.False(tm.imageFond[0].activeSelf);
        tm.AjouterTruss();
        GameObject t1 = tm.Structure[0];
        // The first truss is placed at (0,2,0) under LesObjets and is registered as a scene
        // object.
        Assert.Equal(new Vector3(0, 2, 0), t1.transform.position);
        Assert.Same(GameObject.Find("LesObjets").transform, t1.transform.parent);
        Assert.Contains(t1, om.listeObjets);
        Assert.True(Sphere(t1, 1).activeSelf);

        // une truss de 2 m au bout (+Z) de la premiere
        Attacher(Sphere(t1, 1));
        Assert.Equal(2, tm.Structure.Count);
        GameObject t2 = tm.Structure[1];
        Assert.True(Vector3.Distance(new Vector3(0, 2, 2), t2.transform.position) < 0.001f);
        Assert.Contains(t2, om.listeObjets);
        // Once used, the attach sphere hides and is linked through trussSelected.attacher to the
        // new truss's sphere 0. Only the new truss's free end stays clickable.
        Assert.False(Sphere(t1, 1).activeSelf);
        Assert.Same(Sphere(t2, 0), Sphere(t1, 1).GetComponent<trussSelected>().attacher);
        Assert.False(Sphere(t2, 0).activeSelf);
        Assert.True(Sphere(t2, 1).activeSelf);

        tm.AnnulerLastTruss();
        // The frame lets Unity complete the deferred Destroy, after which the destroyed object
        // compares equal to null.
        Host.Frame();
        Assert.Single(tm.Structure);
        Assert.True(t2 == null);
        Assert.DoesNotContain(t2, om.listeObjets);
        Assert.True(Sphere(t1, 1).activeSelf);

        // une embase ajoutee se pose a plat
        tm.listeTruss[0].name = "embase";
        tm.changerSelection(0);
        tm.AjouterTruss();
        Assert.True(Quaternion.Angle(Quaternion.Euler(90, 0, 0), tm.Structure[1].transform.localRotation) < 0.1f);
    }

    [Fact]
    public void LeClicDroitTourneLApercuEtUnAngleSAttacheDerriere()
    {
        TrussManager tm = Truss();
        tm.AjouterTruss();
        GameObject t1 = tm.Structure[0];
        tm.changerSelection(2);
        Host.mouseOver = Sphere(t1, 0);
        Host.Frame();
        // Each right click on the hovered sphere turns the preview before the left click confirms
        // it.
        Input.PressMouse(1);
        Host.Frame();
        Input.PressMouse(1);
        Host.Frame();
        // derriere la truss d'un metre, tourne de 180 degres puis de 90 autour de son axe
        Input.PressMouse(0);
        Host.Frames(2);
        GameObject angle = tm.Structure[1];
        Assert.True(Vector3.Distance(new Vector3(0, 2, -0.75f), angle.transform.position) < 0.001f);
        Assert.True(Quaternion.Angle(Quaternion.Euler(0, 180, 0) * Quaternion.Euler(0, 0, 90), angle.transform.rotation) < 0.1f);
    }

    [Fact]
    public void EnModeLimiteLesTrussSArretentATrenteObjets()
    {
        // limited = 0. One truss plus 29 imported cubes makes 30 objects, after which both adding
        // and attaching are refused and the demo window opens.
        TrussManager tm = Truss(0);
        ObjectManager om = Scene.Manager<ObjectManager>();
        tm.AjouterTruss();
        GameObject t1 = tm.Structure[0];
        for (int i = 0; i < 29; i++)
        {
            om.ImporterNewObjet(GameObject.CreatePrimitive(PrimitiveType.Cube), false, false);
        }
        tm.AjouterTruss();
        Assert.Single(tm.Structure);
        Assert.True(om.fenetreDemo.activeSelf);
        Attacher(Sphere(t1, 1));
        Assert.Single(tm.Structure);
        Assert.Equal(30, om.listeObjets.Count);
    }

    [Fact]
    public void SupprimerUneTrussDuMilieuRetireCelleCiDeLaStructure()
    {
        TrussManager tm = Truss();
        ObjectManager om = Scene.Manager<ObjectManager>();
        tm.AjouterTruss();
        Attacher(Sphere(tm.Structure[0], 1));
        Attacher(Sphere(tm.Structure[1], 1));
        GameObject milieu = tm.Structure[1];
        // Hover and click select the middle truss alone. supprimer then removes it from Structure
        // and shows the first truss's end sphere again.
        Host.mouseOver = milieu;
        Input.PressMouse(0);
        Host.Frames(2);
        Host.mouseOver = null;
        Assert.Equal(new[] { milieu }, om.listeObjetSelected.ToArray());
        om.supprimer();
        Assert.Equal(2, tm.Structure.Count);
        Assert.DoesNotContain(milieu, tm.Structure);
        Assert.True(Sphere(tm.Structure[0], 1).activeSelf);
    }
}
