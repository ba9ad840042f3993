/*
 * Start-up tests build the scene with a --dmx address that points at a local test controller. They
 * then check the splash screen's texts, the limited flag and that the splash is hidden after 300
 * frames. One test runs with the controller listening and one with its port already closed.
 */
using UnityEngine;
using Xunit;

public class J01_DemarrageTests
{
    [Fact]
    public void LaSceneSeConnecteAuControleurEnModeLimite()
    {
        DmxServer.Serveur controleur = Scene.Controleur();
        try
        {
            // The address passed to the scene is built from the controller's own port, so the
            // scene connects to this test's controller and no other.
            Scene.Construire("--dmx", "127.0.0.1:" + controleur.Port);
            SplashScreenManager splash = GameObject.Find("SplashScreen").GetComponent<SplashScreenManager>();
            Assert.Equal("Studio DMX v0.1.0", splash.nomLogicielVersion.text);
            // The wait compares with the translated string for "connecter", and the next assertion
            // fixes that translation to "Connecté".
            Assert.True(Scene.Attendre(() => splash.textConnect.text == LangueManager.get("connecter")));
            Assert.Equal("Connecté", splash.textConnect.text);
            Assert.Equal("Mode limité", splash.modeText.text);
            // The test expects the "Mode limité" text and a limited value of 0 together.
            Assert.Equal(0, SocketClient.limited);
            Host.Frames(60 * 5);
            Assert.False(splash.splash.activeSelf);
        }
        finally
        {
            // Stopping in finally shuts the controller down even when an assertion above throws.
            controleur.Arreter();
        }
    }

    [Fact]
    public void SansControleurLeSplashDitNonConnecteEtLeProgrammeContinue()
    {
        // A controller is started only to get a port number and is stopped at once, so nothing
        // listens on that port when the scene tries to connect.
        DmxServer.Serveur occupe = Scene.Controleur();
        int port = occupe.Port;
        occupe.Arreter();
        Scene.Construire("--dmx", "127.0.0.1:" + port);
        SplashScreenManager splash = GameObject.Find("SplashScreen").GetComponent<SplashScreenManager>();
        Host.Frames(60 * 5);
        Assert.Equal("Non connecté", splash.textConnect.text);
        Assert.False(splash.splash.activeSelf);
        // A failed connection must leave the splash hidden after 300 frames without requesting the
        // application to quit.
        Assert.False(Application.quitRequested);
    }
}
