/*
 * Covers three tools: mouse-wheel editing of a numeric placement field while it has focus,
 * showing, hiding and sizing the grid from the room dimensions, and dragging the rotation sphere
 * of a fixture's sub-object. The third test starts a local DMX controller, builds the scene
 * connected to it, and waits for six fixtures. It stops the controller in finally even when an
 * assertion fails.
 */
using UnityEngine;
using Xunit;

public class J26_OutilsTests
{
    [Fact]
    public void LaMoletteSurUnChampNumeriqueChangeSaValeurDansSesBornes()
    {
        Scene.Construire();
        ObjectManager om = Scene.Manager<ObjectManager>();
        GameObject a = GameObject.CreatePrimitive(PrimitiveType.Cube), b = GameObject.CreatePrimitive(PrimitiveType.Cube);
        om.ImporterNewObjet(a, true, false);
        om.ImporterNewObjet(b, true, false);
        PlacementAuto p = GameObject.Find("PanelPlacement").GetComponent<PlacementAuto>();
        p.horizontal();
        // Clicking the field locks the wheel away from MouseOrbit. One scroll step up then changes
        // 1.00 to 1.10, and the spacing between the two cubes follows it.
        p.fieldEvent1.OnPointerClick(null);
        Assert.True(MouseOrbit.lockWheel);
        Input.Scroll(new Vector2(0, 1));
        Host.Frame();
        Assert.Equal("1.10", p.input1.text);
        Assert.Equal(1.1f, b.transform.position.x - a.transform.position.x, 3);
        // au-dela de valmax (10 m) la molette ne change rien
        p.input1.text = "10.00";
        Input.Scroll(new Vector2(0, 1));
        Host.Frame();
        Assert.Equal("10.00", p.input1.text);
        // sans le focus, la molette revient a la camera
        p.fieldEvent1.OnDeselect(null);
        Assert.False(MouseOrbit.lockWheel);
        p.input1.text = "2.00";
        Input.Scroll(new Vector2(0, -1));
        Host.Frame();
        Assert.Equal("2.00", p.input1.text);
    }

    [Fact]
    public void LaGrilleSAfficheSeCacheEtSuitLaSalle()
    {
        Scene.Construire();
        ReglageScene env = Scene.Manager<SceneManager>().gaoEnv.GetComponent<ReglageScene>();
        GrilleManager grille = env.grille;
        // With true the cube grid is used and cacherGrille(true) hides both grids. With false the
        // flat plan grid is shown instead, and hiding it leaves grilleVisible false.
        Assert.True(grille.afficherGrille(true));
        Assert.True(grille.cubeGrille.activeSelf);
        grille.cacherGrille(true);
        Assert.False(grille.cubeGrille.activeSelf);
        Assert.False(grille.planGrille.activeSelf);
        grille.afficherGrilleForcing(false);
        Assert.True(grille.planGrille.activeSelf);
        Assert.False(grille.cubeGrille.activeSelf);
        grille.cacherGrille(false);
        Assert.False(grille.planGrille.activeSelf);
        Assert.False(grille.grilleVisible);

        // For a 10 x 4 x 6 room, the cube is scaled to 0.995 of each dimension. The floor texture
        // tiles 10 by 6 (width by depth) and the side texture 6 by 4 (depth by height).
        env.changeDim(new Vector3(10, 4, 6));
        Assert.Equal(new Vector3(10, 4, 6) * 0.995f, grille.cubeGrille.transform.localScale);
        Assert.Equal(new Vector2(10, 6), grille.sol.mainTextureScale);
        Assert.Equal(new Vector2(6, 4), grille.cote.mainTextureScale);
        // la vue de face couche la grille exterieure face a la camera
        Input.Press(KeyCode.F2);
        Host.Frame();
        Assert.True(Quaternion.Angle(Quaternion.Euler(-90, 0, 0), grille.planGrille.transform.localRotation) < 0.1f);
    }

    [Fact]
    public void GlisserLaSphereDUnSousObjetTourneCeluiDesProjecteursChoisis()
    {
        DmxServer.Serveur controleur = Scene.Controleur();
        try
        {
            Scene.Construire("--dmx", "127.0.0.1:" + controleur.Port);
            PatchManager pm = Scene.Manager<PatchManager>();
            Assert.True(Scene.Attendre(() => pm.listeProjecteur.Count == 6));
            Projecteur spot = pm.listeProjecteur[0];
            // la lyre du projecteur, sous-objet tournant autour de X
            RotationXobjet lyre = spot.pivotPan.AddComponent<RotationXobjet>();
            lyre.mat = new Material(Shader.Find("Standard"));
            spot.listeSousObjet.Add(lyre);
            Host.Frame();
            // Hover plus click selects the fixture, which is needed before ActiverNextFils shows
            // its sphere and pivot.
            Host.mouseOver = spot.gameObject;
            Input.PressMouse(0);
            Host.Frames(2);
            Assert.Contains(spot.gameObject, Scene.Manager<ObjectManager>().listeObjetSelected);
            spot.ActiverNextFils();
            GameObject sphere = lyre.transform.Find("SpherePivoX").gameObject;
            Assert.True(sphere.activeSelf);
            Assert.True(lyre.transform.Find("PivoX").gameObject.activeSelf);

            Host.mouseOver = sphere;
            // Holding the mouse button on the sphere makes the sub-object active.
            Input.Hold(KeyCode.Mouse0);
            Host.Frame();
            Assert.True(lyre.actif);
            Input.mousePosition = new Vector3(10, 0, 0);
            Host.Frame();
            // The expected angle uses the Time.deltaTime of that same frame, and both sides are
            // truncated to int so float rounding cannot fail the comparison.
            int angle = (int)(5000 * 2 * 1f * Time.deltaTime * Mathf.PI / 180);
            Assert.Equal(angle, (int)lyre.angle);
            Assert.True(Quaternion.Angle(Quaternion.Euler(angle, 0, 0), lyre.transform.localRotation) < 0.1f);
            Input.Release(KeyCode.Mouse0);
            // After the release and two frames, the drag has ended and the selection panel accepts
            // selections again.
            Host.Frames(2);
            Assert.False(lyre.actif);
            Assert.True(GameObject.Find("Canvas/BackgroundSelection").GetComponent<panelSelection>().Selectionnable);
        }
        finally
        {
            controleur.Arreter();
        }
    }
}
