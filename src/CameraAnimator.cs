/*
 * Records camera keyframes and plays them back as a camera path. Each key stores the main camera's
 * pose, a transition time, a wait time and a thumbnail, and gets a widget in a horizontal strip at
 * 105 units per slot. listeKey and listeUIkey are parallel lists whose indices must stay aligned,
 * and TransfoCam.indice is renumbered after each removal or move. Play starts the moving
 * coroutine, which interpolates Camera.main from key to key and can loop or drive VRCapture
 * recording. Thumbnails come from capture.capturerImage and are read from capture.screenShot2 0.3
 * s later; keys without one get it captured when playback reaches them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VRCapture;
using System.Collections;
using DG.Tweening;
using System;

public class CameraAnimator : MonoBehaviour
{
    public captureEcran capture;

    // Use this for initialization
    private void Start()
    {
        // The lists are recreated here, so any keys set in the Inspector are dropped at startup.
        listeKey = new List<TransfoCam>();
        listeUIkey = new List<GameObject>();
        scroll.refresh();
    }


    public List<TransfoCam> listeKey;

    public List<GameObject> listeUIkey;

    /// <summary>
    /// Pose at the start of the current segment; the destination fields below hold the pose being
    /// moved toward.
    /// </summary>
    private Vector3 positionDepart;

    private Vector3 positionDestination;

    private Quaternion rotationDepart;

    private Quaternion rotationDestination;

    /// <summary>
    /// Scaled seconds spent in the current segment; reset to 0 at each new segment.
    /// </summary>
    public float temps;

    /// <summary>
    /// Fraction of the current segment: temps divided by the destination key's TempsTransition.
    /// Reaching 1 ends the segment.
    /// </summary>
    public float progress;

    /// <summary>
    /// Playback rate multiplier: 1 while playing, 0 while paused through Pause.
    /// </summary>
    public float speed = 1f;

    public bool loop;

    public Toggle toggleBoucle;

    public bool enregistrement;


    public Toggle toggleEnreg;

    public bool MovingEnCours;

    public GameObject prefabInfosCam;

    public GameObject parentForInfos;

    public InputField inputDuree;

    public InputField inputAttente;

    /// <summary>
    /// Index of the key edited by ModifierDuree and ModifierAttente; -1 means none is selected.
    /// </summary>
    public int indiceSelected = -1;

    /// <summary>
    /// X where the next thumbnail is placed and, after each add, the strip's content width; grows
    /// by 105 per key.
    /// </summary>
    private float decalx = 0f;

    public GameObject panelCamera;

    public ResizeScrollBar scroll;

    /// <summary>
    /// Index of the key the camera is moving toward during playback; capturer reads the key just
    /// before it.
    /// </summary>
    private int indiceCourant = 0;

    /// <summary>
    /// Left margin used when the strip is laid out again by refreshIndice or replacerUI.
    /// </summary>
    private int decal = 5;

    public GameObject buttonAnimation;

    public GameObject buttonAnimation2;


    public SceneManager sceneManag;

    public Button buttonAdd;

    public Image buttonPlay;

    public Sprite imageStop;

    public Sprite imagePlay;

    public GameObject camSelected;

    public Texture2D texDefault;

    public void LateUpdate()
    {
        // Space toggles playback the same way the play button does, but only while
        // sceneManag.clavierActif is set.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (sceneManag.clavierActif)
            {
                Play();
            }
        }


    }

    /// <summary>
    /// Clears every key: stops playback, hides the selection marker, destroys the thumbnail widgets
    /// immediately and resets the layout to an empty strip.
    /// </summary>
    public void reinit()
    {
        Stop();
        camSelected.SetActive(false);
        foreach (var item in listeUIkey)
        {
            DestroyImmediate(item);
        }
        listeKey.Clear();
        listeUIkey.Clear();
        indiceSelected = -1;
        indiceCourant = 0;
        decalx = 0f;
        parentForInfos.GetComponent<RectTransform>().sizeDelta = new Vector2(decalx, 140f);
        scroll.refresh();
        buttonPlay.sprite = imagePlay;
    }

    public void afficherCameraAnimator()
    {
        // Toggles the panel and places it above sceneManag.decalageBarreEtat; opening it also
        // hides other scene panels through sceneManag.
        panelCamera.SetActive(!panelCamera.activeSelf);
        panelCamera.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 70f + sceneManag.decalageBarreEtat);
        if (panelCamera.activeSelf)
        {
            sceneManag.CacherPanelObjet();
            sceneManag.FermerScene();
            sceneManag.CacherInfosPlanFeu();
        }
    }

    public void cacherCameraAnimator()
    {
        if (panelCamera.activeSelf)
        {
            panelCamera.SetActive(false);
            buttonAnimation.SetActive(false);
            buttonAnimation2.SetActive(false);
        }
    }

    public void Ajouter()
    {
        AjouterPoints();
    }

    /// <summary>
    /// Acts as a toggle. With at least two keys and no playback running it starts playback;
    /// otherwise it stops it, so a press with zero or one key only resets the controls.
    /// </summary>
    public void Play()
    {

        if (!MovingEnCours && listeKey.Count > 1)
        {
            speed = 1f;
            buttonAdd.enabled = false;
            // Started by name because StopCoroutine with a string only stops coroutines started
            // with that same string. MovingEnCours becomes true inside moving before its first
            // yield, so it is already set when this call returns.
            StartCoroutine("moving");
            buttonPlay.sprite = imageStop;
            if (enregistrement)
            {
                // While recording, the panel is moved down to y -200. It only comes back to y 95
                // when capture stops.
                panelCamera.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -200f);
                if (VRCapture.VRCapture.Instance.StartCapture() != VRCapture.VRCapture.StatusCode.Success)
                {
                    Debug.Log("error");
                }
            }
        }
        else
        {
            speed = 1f;
            StopCoroutine("moving");
            MovingEnCours = false;
            buttonPlay.sprite = imagePlay;
            buttonAdd.enabled = true;
            if (enregistrement)
            {
                VRCapture.VRCapture.Instance.StopCapture();
                panelCamera.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 95f);
            }
        }

    }

    /// <summary>
    /// Unlike Play, does nothing when no playback is running and leaves the play button sprite
    /// unchanged.
    /// </summary>
    public void Stop()
    {
        if (MovingEnCours)
        {
            buttonAdd.enabled = true;
            StopCoroutine("moving");
            MovingEnCours = false;
            if (enregistrement)
                {
                    VRCapture.VRCapture.Instance.StopCapture();
                    panelCamera.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 95f);
                }
        }
    }

    /// <summary>
    /// Toggles speed between 0 and 1. moving keeps advancing temps by deltaTime times speed, so at
    /// 0 the camera holds its pose without leaving the coroutine.
    /// </summary>
    public void Pause()
    {
        if (MovingEnCours)
        {
            if (speed > 0.5f)
            {
                speed = 0f;
            }
            else
            {
                speed = 1f;
            }
        }
    }

    public void AjouterPoints()
    {
        StartCoroutine("updateImage");
    }

    /// <summary>
    /// Appends a key with a default thumbnail and textureOk false; capturer takes the real
    /// thumbnail when playback first reaches it. The key's pose and times are not set here.
    /// </summary>
    public void chargerKey()
    {
        GameObject g = Instantiate(prefabInfosCam);
        TransfoCam tr = g.AddComponent<TransfoCam>();
        tr.indice = listeKey.Count;
        tr.textureOk = false;
        listeKey.Add(tr);
        g.transform.SetParent(parentForInfos.transform, false);

        g.GetComponent<RectTransform>().anchoredPosition = new Vector2(decalx, -5f);
        decalx += 105f;
        g.GetComponent<InfosCamera>().tr = tr;
        listeUIkey.Add(g);
        parentForInfos.GetComponent<RectTransform>().sizeDelta = new Vector2(decalx, 140f);
        var im = g.GetComponentInChildren<RawImage>();
        if (im != null)
        {
            im.texture = texDefault;
        }
        scroll.refresh();
    }

    /// <summary>
    /// Captures the thumbnail for the key playback has just reached. moving increments
    /// indiceCourant before starting this, so indiceCourant - 1 is that key. When indiceCourant has
    /// been reset to 0 for a loop, the index wraps to the last key: with 4 keys it becomes 3.
    /// </summary>
    public IEnumerator capturer()
    {
        int index = indiceCourant - 1;
        if (index < 0) index = listeKey.Count - 1;
        capture.capturerImage();
        // capture.screenShot2 is read after a fixed 0.3 s delay, not when the capture completes.
        yield return new WaitForSeconds(0.3f);
        listeKey[index].visu = capture.screenShot2;
        listeKey[index].textureOk = true;
        InfosCamera infos = listeUIkey[index].GetComponent<InfosCamera>();
        if (infos)
        {
            infos.image.texture = listeKey[index].visu;
        }
        yield return null;
    }

    /// <summary>
    /// Creates a key from the current main camera pose. The transition time comes from inputDuree
    /// and falls back to 1 s when the text does not parse; the wait time comes from inputAttente,
    /// which TryParse leaves at 0 on failure. The key and its widget join the lists only after the
    /// 0.3 s thumbnail delay.
    /// </summary>
    IEnumerator updateImage()
    {
        GameObject g = Instantiate(prefabInfosCam);
        TransfoCam tr = g.AddComponent<TransfoCam>();
        tr.init(Camera.main.transform.position, Camera.main.transform.rotation);
        tr.indice = listeKey.Count;
        float duree = 1f;
        if (!float.TryParse(inputDuree.text, out duree)) duree = 1f;
        float att = 0f;
        float.TryParse(inputAttente.text, out att);

        // These override the 1 s defaults that init set.
        tr.TempsTransition = duree;

        tr.TempsAttente = att;
        capture.capturerImage();
        yield return new WaitForSeconds(0.3f);
        tr.visu = capture.screenShot2;
        listeKey.Add(tr);
        g.transform.SetParent(parentForInfos.transform, false);

        g.GetComponent<RectTransform>().anchoredPosition = new Vector2(decalx, -5f);
        decalx += 105f;
        g.GetComponent<InfosCamera>().tr = tr;
        listeUIkey.Add(g);
        parentForInfos.GetComponent<RectTransform>().sizeDelta = new Vector2(decalx, 140f);
        var im = g.GetComponentInChildren<RawImage>();
        im.texture = tr.visu;
        tr.textureOk = true;
        scroll.refresh();
        ConfigManager.modifierScene();
        yield return null;
    }

    public void AjouterPoints(float temps, float attente)
    {
        StartCoroutine("updateImage");
    }

    public void AjouterPoints(float temps, float attente, int index)
    {
        StartCoroutine("updateImage");
    }

    /// <summary>
    /// Removes the key and its widget at the same index from both lists. refreshIndice then
    /// renumbers the keys and closes the gap in the strip.
    /// </summary>
    public void RetirerPoints(int indice)
    {
        listeKey.RemoveAt(indice);
        Destroy(listeUIkey[indice]);
        listeUIkey.RemoveAt(indice);
        refreshIndice();
        camSelected.SetActive(false);
        scroll.refresh();
        ConfigManager.modifierScene();
    }

    /// <summary>
    /// Maps a strip x coordinate to a slot by integer division by 105, then clamps it to the key
    /// range: x 230 gives slot 2. With no keys the clamp yields -1.
    /// </summary>
    int GetIndexImage(Vector2 pos)
    {
        int index = (int)(pos.x / (105f));
        if (index < 0) index = 0;
        if (index > listeKey.Count - 1) index = listeKey.Count - 1;
        return index;
    }

    /// <summary>
    /// Drag-and-drop reorder. The drop point is shifted 140 units left before mapping, so a drop at
    /// x 400 lands in slot (400 - 140) / 105 = 2. replacerUI must run before the lists change
    /// because it reads the widgets by their old indices.
    /// </summary>
    public void Deplacer(Vector2 posDepart, Vector2 posDest)
    {
        int Origine = GetIndexImage(posDepart);

        int Dest = GetIndexImage(posDest + new Vector2(-140f, 0f));

        replacerUI(Origine, Dest);
        var imageOrigine = listeUIkey[Origine];
        listeUIkey.RemoveAt(Origine);
        listeUIkey.Insert(Dest, imageOrigine);

        var key = listeKey[Origine];
        listeKey.RemoveAt(Origine);
        listeKey.Insert(Dest, key);

        recalculerIndice();
        ConfigManager.modifierScene();
    }


    /// <summary>
    /// Renumbers indice to match list order without moving any widget.
    /// </summary>
    void recalculerIndice()
    {
        int indice = 0;
        foreach (TransfoCam tr in listeKey)
        {
            tr.indice = indice;
            indice++;
        }

    }

    /// <summary>
    /// Puts the moved widget in slot dest and shifts the widgets in between by one slot. Moving 4
    /// to 1 puts item 4 at x 5 + 105 = 110 and moves items 1 to 3 right by 105; moving 1 to 4 moves
    /// items 2 to 4 left by 105.
    /// </summary>
    void replacerUI(int origine, int dest)
    {
        RectTransform rt = listeUIkey[origine].GetComponent<RectTransform>();
        rt.anchoredPosition = new Vector2(decal + 105f * dest, -5f);

        if (origine > dest)
        {
            for (int i = dest; i < origine; i++)
            {
                RectTransform r = listeUIkey[i].GetComponent<RectTransform>();
                r.anchoredPosition += new Vector2(105f, 0f);
            }
        }

        if (dest > origine)
        {
            for (int i = origine + 1; i <= dest; i++)
            {
                RectTransform r = listeUIkey[i].GetComponent<RectTransform>();
                r.anchoredPosition += new Vector2(-105f, 0f);
            }
        }

    }

    /// <summary>
    /// Adds a thumbnail for an existing key to listeUIkey only. The two lists stay index-aligned
    /// only if tr is added to listeKey as well.
    /// </summary>
    public void AjouterElementUI(TransfoCam tr)
    {
        GameObject g = Instantiate(prefabInfosCam);
        g.transform.parent = parentForInfos.transform;

        g.GetComponent<RectTransform>().anchoredPosition = new Vector2(decalx, -5f);
        decalx += 105f;
        g.GetComponent<InfosCamera>().tr = tr;
        listeUIkey.Add(g);
        parentForInfos.GetComponent<RectTransform>().sizeDelta = new Vector2(decalx, 140f);
        var im = g.GetComponentInChildren<RawImage>();
        im.texture = tr.visu;
    }

    /// <summary>
    /// Playback loop, one step per frame. Segment i runs from key i-1 to key i over key i's
    /// TempsTransition: 2 s at 50 frames per second is about 100 frames. Vector3.Lerp and
    /// Quaternion.Slerp clamp progress to 1, so the last frame lands exactly on the key. Expects at
    /// least two keys, which Play checks.
    /// </summary>
    public IEnumerator moving()
    {
        indiceCourant = 0;
        positionDepart = listeKey[indiceCourant].position;
        rotationDepart = listeKey[indiceCourant].rotation;
        activerSelection(indiceCourant);
        indiceCourant++;
        if (!listeKey[indiceCourant - 1].textureOk) StartCoroutine("capturer");
        positionDestination = listeKey[indiceCourant].position;
        rotationDestination = listeKey[indiceCourant].rotation;
        temps = 0f;

        while (true)
        {
            MovingEnCours = true;
            temps += Time.deltaTime * speed;
            progress = temps / listeKey[indiceCourant].TempsTransition;


            Camera.main.transform.position = Vector3.Lerp(positionDepart, positionDestination, progress);
            Camera.main.transform.rotation = Quaternion.Slerp(rotationDepart, rotationDestination, progress);


            // At the end of a segment, the reached key's TempsAttente is waited out before the
            // next segment starts.
            if (progress >= 1f)
            {
                if (indiceCourant < listeKey.Count - 1)
                {
                    yield return new WaitForSeconds(listeKey[indiceCourant].TempsAttente);
                    positionDepart = listeKey[indiceCourant].position;
                    rotationDepart = listeKey[indiceCourant].rotation;
                    activerSelection(indiceCourant);
                    indiceCourant++;
                    if (!listeKey[indiceCourant - 1].textureOk) StartCoroutine("capturer");
                    positionDestination = listeKey[indiceCourant].position;
                    rotationDestination = listeKey[indiceCourant].rotation;
                    temps = 0f;
                    progress = 0f;
                }
                else if (loop)
                {
                    // Looping adds a closing segment from the last key back to key 0, timed by key
                    // 0's TempsTransition.
                    yield return new WaitForSeconds(listeKey[indiceCourant].TempsAttente);
                    positionDepart = listeKey[indiceCourant].position;
                    rotationDepart = listeKey[indiceCourant].rotation;
                    activerSelection(indiceCourant);
                    indiceCourant = 0;
                    positionDestination = listeKey[indiceCourant].position;
                    rotationDestination = listeKey[indiceCourant].rotation;
                    temps = 0f;
                    progress = 0f;
                    if (!listeKey[listeKey.Count - 1].textureOk) StartCoroutine("capturer");
                }
                else
                {
                    // End of a single pass: restores the play controls and, if recording, stops
                    // the capture before leaving the loop.
                    MovingEnCours = false;
                    activerSelection(indiceCourant);
                    indiceCourant = 0;
                    buttonPlay.sprite = imagePlay;
                    buttonAdd.enabled = true;
                    if (!listeKey[listeKey.Count - 1].textureOk) StartCoroutine("capturer");
                    if (enregistrement)
                    {
                        VRCapture.VRCapture.Instance.StopCapture();
                        panelCamera.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 95f);
                    }
                    break;
                }
            }

            yield return null;
        }
        yield return null;
    }

    /// <summary>
    /// Lays every widget out again from x = decal in list order and renumbers the keys. decalx is
    /// left at the end of the strip, so the next added key follows the last one.
    /// </summary>
    void refreshIndice()
    {
        decalx = decal;
        for (int i = 0; i < listeKey.Count; i++)
        {
            listeKey[i].indice = i;
            listeUIkey[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(decalx, -5f);
            decalx += 105f;
        }
        parentForInfos.GetComponent<RectTransform>().sizeDelta = new Vector2(decalx, 140f);
    }

    /// <summary>
    /// Applies inputDuree to the selected key only when the selected index is in range and the text
    /// parses; otherwise nothing changes.
    /// </summary>
    public void ModifierDuree()
    {
        if (indiceSelected != -1 && indiceSelected < listeKey.Count)
        {
            float result = 1f;
            bool b = float.TryParse(inputDuree.text, out result);
            if (b)
            {
                listeKey[indiceSelected].TempsTransition = result;
                ConfigManager.modifierScene();
            }
        }
    }

    /// <summary>
    /// Same rule as ModifierDuree, for the wait time from inputAttente.
    /// </summary>
    public void ModifierAttente()
    {
        if (indiceSelected != -1 && indiceSelected < listeKey.Count)
        {
            float result = 1f;
            bool b = float.TryParse(inputAttente.text, out result);
            if (b)
            {
                listeKey[indiceSelected].TempsAttente = result;
                ConfigManager.modifierScene();
            }
        }
    }

    public void boucler()
    {
        loop = toggleBoucle.isOn;
    }

    /// <summary>
    /// Turning recording on unticks the loop toggle, which stays locked until recording is turned
    /// off.
    /// </summary>
    public void enregistrer()
    {
        enregistrement = toggleEnreg.isOn;
        if (enregistrement)
        {
            toggleBoucle.isOn = false;
        }
        toggleBoucle.interactable = !enregistrement;
    }


    /// <summary>
    /// Moves the highlight onto the key's thumbnail. SetAsLastSibling draws it after its siblings,
    /// so it stays on top.
    /// </summary>
    public void activerSelection(int indice)
    {
        if (!camSelected.activeSelf)
        {
            camSelected.SetActive(true);
        }
        camSelected.transform.SetAsLastSibling();
        camSelected.transform.position = listeUIkey[indice].transform.position;
    }

}


/// <summary>
/// Data for one keyframe: the camera pose, seconds to reach it from the previous key, seconds to
/// wait on it afterwards, its slot in the list and its thumbnail.
/// </summary>
public class TransfoCam : MonoBehaviour
{
    public Vector3 position;

    public Quaternion rotation;

    public float TempsTransition;

    public float TempsAttente;

    public int indice;

    public Texture2D visu;

    /// <summary>
    /// False until visu holds a real capture; moving starts capturer for keys that are still false.
    /// </summary>
    public bool textureOk = false;

    /// <summary>
    /// Defaults to a 1 s transition with no wait.
    /// </summary>
    public void init()
    {
        position = Vector3.zero;
        rotation = Quaternion.identity;
        TempsTransition = 1f;
        TempsAttente = 0f;
    }

    /// <summary>
    /// Pose-only version; unlike the parameterless init, it waits 1 s at the key.
    /// </summary>
    public void init(Vector3 pos, Quaternion q)
    {
        position = pos;
        rotation = q;
        TempsTransition = 1f;
        TempsAttente = 1f;
    }

    public void init(Vector3 pos, Quaternion q, float tempsTransition, float tempsAttente)
    {
        position = pos;
        rotation = q;
        TempsTransition = tempsTransition;
        TempsAttente = tempsAttente;
    }

}
