/*
 * Exercises the camera animator through its public fields and methods: keys are recorded from the
 * main camera's pose, reordered by dragging their thumbnails, retimed or removed by clicks, and
 * played back with loop, pause and video capture. Each test builds a fresh scene with Animateur
 * and adds keys with Cle, which must advance its frames so the thumbnail exists before the next
 * step. The tests then drive time with Host.Frames and read positions, flags and UI state between
 * steps. Clic sends a pointer click straight to a thumbnail's InfosCamera handler, bypassing any
 * event system.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class J23_AnimationCameraTests
{
    /// <summary>
    /// Builds a fresh scene, takes the animator held by SceneManager and shows its panel with
    /// afficherCameraAnimator before any key is added.
    /// </summary>
    static CameraAnimator Animateur()
    {
        Scene.Construire();
        CameraAnimator ca = Scene.Manager<SceneManager>().camAnimator;
        ca.afficherCameraAnimator();
        return ca;
    }

    // la camera est placee, duree et attente saisies, puis "ajouter" ; la vignette arrive 0.3 s apres
    static void Cle(CameraAnimator ca, Vector3 pos, float yaw, string duree = "1", string attente = "0")
    {
        // Cle records whatever pose the main camera has, so position and yaw are set on
        // Camera.main before Ajouter is called.
        Camera.main.transform.position = pos;
        Camera.main.transform.rotation = Quaternion.Euler(0, yaw, 0);
        ca.inputDuree.text = duree;
        ca.inputAttente.text = attente;
        ca.Ajouter();
        Host.Frames(30);
    }

    static void Clic(CameraAnimator ca, int i, PointerEventData.InputButton bouton)
    {
        // The event has no event system and only its button set. A left click selects the key at
        // index i and a right click removes it, as the third test checks.
        PointerEventData d = new PointerEventData(null);
        d.button = bouton;
        ca.listeUIkey[i].GetComponent<InfosCamera>().OnPointerClick(d);
    }

    [Fact]
    public void LesClesAjouteesAvecLeurVignetteSontJoueesDansLOrdre()
    {
        CameraAnimator ca = Animateur();
        Cle(ca, new Vector3(0, 2, -10), 0);
        Cle(ca, new Vector3(10, 2, 0), -90, "2");
        Assert.Equal(2, ca.listeKey.Count);
        Assert.Equal(2f, ca.listeKey[1].TempsTransition);
        Assert.NotNull(ca.listeKey[1].visu);
        // The thumbnail shows the very texture object stored in the key's visu, not a copy.
        Assert.Same(ca.listeKey[1].visu, ca.listeUIkey[1].GetComponent<InfosCamera>().image.texture);
        // The camera is moved away first, so its later positions can only come from Play.
        Camera.main.transform.position = Vector3.zero;
        ca.Play();
        Host.Frames(60);
        Assert.True(ca.MovingEnCours);
        Assert.Same(ca.imageStop, ca.buttonPlay.sprite);
        // After 60 frames the camera is expected within 0.2 of (5,2,-5), the midpoint of the two
        // key positions, with the play button showing its stop sprite.
        Assert.True(Vector3.Distance(new Vector3(5, 2, -5), Camera.main.transform.position) < 0.2f);
        Host.Frames(65);
        // After 65 more frames playback has ended exactly on the last key, and the add button is
        // enabled again.
        Assert.False(ca.MovingEnCours);
        Assert.Equal(new Vector3(10, 2, 0), Camera.main.transform.position);
        Assert.True(ca.buttonAdd.enabled);
    }

    [Fact]
    public void UneCleGlisseeApresLaDerniereDevientLaDerniere()
    {
        CameraAnimator ca = Animateur();
        for (int i = 0; i < 3; i++)
        {
            // Three keys at x = 0, 1 and 2, all facing yaw 0.
            Cle(ca, new Vector3(i, 0, 0), 0);
        }
        TransfoCam premiere = ca.listeKey[0];
        InfosCamera vignette = ca.listeUIkey[0].GetComponent<InfosCamera>();
        vignette.OnBeginDrag(new PointerEventData(null));
        PointerEventData fin = new PointerEventData(null);
        // The drop x is 140 + 105 * 8 = 980. The test expects this point to lie after every
        // thumbnail, so the first key moves to the end.
        fin.position = new Vector2(140 + 105 * 8, 0);
        ConfigManager.dejaSauvegarderScene = true;
        vignette.OnEndDrag(fin);
        Assert.False(ConfigManager.dejaSauvegarderScene);
        Assert.Same(premiere, ca.listeKey[2]);
        // After the move, the indices are renumbered 0,1,2 and the key at (1,0,0) becomes the
        // first.
        Assert.Equal(new[] { 0, 1, 2 }, ca.listeKey.ConvertAll(t => t.indice).ToArray());
        Assert.Equal(new Vector3(1, 0, 0), ca.listeKey[0].position);
    }

    [Fact]
    public void UneCleChoisieSeRetimeEtUnClicDroitLaRetire()
    {
        CameraAnimator ca = Animateur();
        Cle(ca, new Vector3(1, 0, 0), 0, "1", "0.5");
        Cle(ca, new Vector3(2, 0, 0), 0, "3");
        Clic(ca, 0, PointerEventData.InputButton.Left);
        Assert.Equal("0.5", ca.inputAttente.text);
        ca.inputDuree.text = "4";
        ConfigManager.dejaSauvegarderScene = true;
        // ModifierDuree retimes only the selected key: key 0 becomes 4 s while key 1 keeps its 3
        // s.
        ca.ModifierDuree();
        Assert.False(ConfigManager.dejaSauvegarderScene);
        Assert.Equal(4f, ca.listeKey[0].TempsTransition);
        Assert.Equal(3f, ca.listeKey[1].TempsTransition);
        ConfigManager.dejaSauvegarderScene = true;
        Clic(ca, 0, PointerEventData.InputButton.Right);
        // The removal is checked only after a frame has passed. The remaining key is then
        // renumbered to index 0, and the UI list shrinks with it.
        Host.Frame();
        Assert.False(ConfigManager.dejaSauvegarderScene);
        Assert.Single(ca.listeKey);
        Assert.Equal(0, ca.listeKey[0].indice);
        Assert.Equal(new Vector3(2, 0, 0), ca.listeKey[0].position);
        Assert.Single(ca.listeUIkey);
    }

    [Fact]
    public void EnBoucleLaPauseFigeLaCameraEtLEnregistrementSuitLaLecture()
    {
        CameraAnimator ca = Animateur();
        Cle(ca, new Vector3(0, 0, 0), 0);
        Cle(ca, new Vector3(6, 0, 0), 0);
        ca.toggleBoucle.isOn = true;
        ca.boucler();
        ca.Play();
        // Looping keeps playback going after 180 frames. The first Pause freezes the camera and
        // the second Pause resumes it.
        Host.Frames(60 * 3);
        Assert.True(ca.MovingEnCours);
        ca.Pause();
        Vector3 fige = Camera.main.transform.position;
        Host.Frames(30);
        Assert.Equal(fige, Camera.main.transform.position);
        ca.Pause();
        Host.Frames(10);
        Assert.NotEqual(fige, Camera.main.transform.position);
        // Play during playback stops it instead of restarting it.
        ca.Play();
        Assert.False(ca.MovingEnCours);

        // l'enregistrement video retire la boucle et s'arrete avec la lecture
        ca.toggleEnreg.isOn = true;
        ca.enregistrer();
        Assert.False(ca.toggleBoucle.isOn);
        Assert.False(ca.toggleBoucle.interactable);
        // boucler is called again after recording has been switched on, and looping must stay off.
        ca.boucler();
        ca.Play();
        // Capture is running one frame after Play, and it ends by itself when playback finishes.
        Host.Frame();
        Assert.True(VRCapture.VRCapture.Instance.enCapture);
        Host.Frames(90);
        Assert.False(ca.MovingEnCours);
        Assert.False(VRCapture.VRCapture.Instance.enCapture);
        Assert.Equal(new Vector2(0f, 95f), ca.panelCamera.GetComponent<RectTransform>().anchoredPosition);

        // arretee par la barre d'espace en cours de lecture, le panneau revient aussi
        ca.Play();
        Host.Frames(30);
        Assert.Equal(-200f, ca.panelCamera.GetComponent<RectTransform>().anchoredPosition.y);
        Input.Press(KeyCode.Space);
        Host.Frame();
        Assert.False(ca.MovingEnCours);
        Assert.False(VRCapture.VRCapture.Instance.enCapture);
        Assert.Equal(new Vector2(0f, 95f), ca.panelCamera.GetComponent<RectTransform>().anchoredPosition);
    }

    [Fact]
    public void LesClesChargeesSansVignetteLaRecoiventALaLecture()
    {
        CameraAnimator ca = Animateur();
        // chargerKey adds a key with no thumbnail. init then gives it a pose and timing values so
        // it can be played.
        ca.chargerKey();
        ca.listeKey[0].init(new Vector3(0, 0, -5), Quaternion.identity, 1, 0);
        Cle(ca, new Vector3(5, 0, 0), 0);
        // Until that key is played, its thumbnail slot shows texDefault.
        Assert.False(ca.listeKey[0].textureOk);
        Assert.Same(ca.texDefault, ca.listeUIkey[0].GetComponent<InfosCamera>().image.texture);
        ca.Play();
        Host.Frames(90);
        // Playing through the key captures its thumbnail, and its UI image switches to visu.
        Assert.True(ca.listeKey[0].textureOk);
        Assert.Same(ca.listeKey[0].visu, ca.listeUIkey[0].GetComponent<InfosCamera>().image.texture);
    }
}
