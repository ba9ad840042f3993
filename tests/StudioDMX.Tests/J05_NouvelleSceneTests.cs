/*
 * Checks that Ctrl+N, simulated by holding LeftControl across one frame, opens the new-scene
 * panel. It then checks that NouvelleScene, with the type chosen by SceneInterieur, empties
 * imported objects. An interior room is 15×8×20 with a ceiling and no sky; an exterior one is
 * 20×1×20 with a 200×200 floor, a sky and no ceiling.
 */
using UnityEngine;
using Xunit;

public class J05_NouvelleSceneTests
{
    [Fact]
    public void CtrlNPuisInterieurOuExterieurVideLaScene()
    {
        Scene.Construire();
        SceneManager sm = Scene.Manager<SceneManager>();
        ObjectManager om = Scene.Manager<ObjectManager>();
        om.ImporterNewObjet(GameObject.CreatePrimitive(PrimitiveType.Cube), false, true);
        Input.Hold(KeyCode.LeftControl);
        Input.Press(KeyCode.N);
        Host.Frame();
        Input.Release(KeyCode.LeftControl);
        Assert.True(sm.panelNewScene.activeSelf);

        sm.SceneInterieur(true);
        sm.NouvelleScene();
        Assert.Empty(om.listeObjets);
        Assert.True(sm.sceneReg.interieurEnv);
        Assert.Equal(new Vector3(15, 8, 20), sm.sceneReg.dimension);
        Assert.False(sm.sky.enabled);
        Assert.True(sm.sceneReg.gaoPlafond.activeSelf);

        sm.SceneInterieur(false);
        sm.NouvelleScene();
        Assert.False(sm.sceneReg.interieurEnv);
        Assert.Equal(new Vector3(20, 1, 20), sm.sceneReg.dimension);
        Assert.Equal(new Vector3(200, 0.1f, 200), sm.sceneReg.gaoSol.transform.localScale);
        Assert.True(sm.sky.enabled);
        Assert.False(sm.sceneReg.gaoPlafond.activeSelf);
        // After 30 frames, the new scene must count as already saved.
        Host.Frames(30);
        Assert.True(ConfigManager.dejaSauvegarderScene);
    }
}
