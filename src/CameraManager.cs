/*
 * Handles view controls for the scene cameras. When keyboard input is active, each frame maps F1
 * to F7 to preset views through moveCam and F8 to a perspective/orthographic toggle. The menu bar
 * slides in when the mouse nears the top edge and out when it leaves. In simulator mode a
 * top-right hover zone drives GizmosVisible, and on the macOS player a window size change calls
 * patchManager.ReinitNiveauDMX. A separate context-menu routine rotates cam around the world
 * origin and stitches 128-pixel renders into one PNG strip; the two menu coroutines share flags so
 * only one slide runs at a time.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.IO;

public class CameraManager : MonoBehaviour
{
    public GameObject gizmos;
    public Camera cam;
    public Camera cam2;
 
    public bool GizmosVisible = false;

    public GameObject pourAfficherMenu;

    public RectTransform rectWindow;

    public float positionXGizmo = 0.95f;

    public float positionYGizmo = 0.95f;

    public float hauteurDepart = 0f;

    public bool panelFichierVisible = false;

    public MenuBarController menuBar;

    public PatchManager patchManager;

    public bool locker;

    public int sizeXFenetre;

    public int sizeYFenetre;

    public movePositionCam moveCam;
    //Use this for initialization
    private void Awake()
    {
        rectWindow = pourAfficherMenu.GetComponent<RectTransform>();
        hauteurDepart = rectWindow.localPosition.y;

    }

    private void Start()
    {
		initGizmo();
    }


    void initGizmo()
    {
        // Seeds the stored window size, so the macOS check in LateUpdate compares against the size
        // at startup.
        sizeXFenetre = Screen.width;
        sizeYFenetre = Screen.height;
    }

    public int nbImages = 16;

    /// <summary>
    /// Receives each 128x128 render side by side. tournerAutour allocates it, so it must run before
    /// capturerDiapo2.
    /// </summary>
    Texture2D screenShotForCapture;

    int indice = 0;
    /// <summary>
    /// Run from the Inspector context menu: resets the slot counter and allocates a 1920x128 strip,
    /// exactly 15 slots of 128 pixels.
    /// </summary>
    [ContextMenu("tournerAutour&Capture")]
    public void tournerAutour()
    {
        indice = 0;
        screenShotForCapture = new Texture2D(1920, 128, TextureFormat.RGB24, false);

        StartCoroutine("waitForCapture");
    }

    IEnumerator waitForCapture()
    {
        float angle = 0f;
        // With nbImages at 16 this makes 15 captures one second apart. The first uses the starting
        // angle, and each later one follows a 24-degree turn about the world Y axis through the
        // origin.
        for (int i = 0; i < nbImages-1; i++)
        {
            cam.transform.RotateAround(new Vector3(0f, 0f, 0f), new Vector3(0f, 1f, 0f), angle);
            capturerDiapo2();
            angle = 24f;

            Debug.Log(" capturation de  l'angle : " + angle);

            yield return new WaitForSeconds(1f);
        }
        yield return null;

    }

    /// <summary>
    /// Renders cam into a temporary 128x128 RenderTexture and makes it active so ReadPixels copies
    /// from it into slot indice of the strip; slot 3 starts at x 384. Afterwards the camera target
    /// and active texture are reset and the RenderTexture is destroyed.
    /// </summary>
    public void capturerDiapo2()
    {
        int resWidth = 128;
        int resHeight = 128;
        RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
        cam.targetTexture = rt;
        cam.Render();
        RenderTexture.active = rt;


        int x = indice * resWidth;
        screenShotForCapture.ReadPixels(new Rect(0, 0, resWidth, resHeight), x, 0);

        cam.targetTexture = null;
        RenderTexture.active = null;
        Destroy(rt);

        indice++;

        // After the 15th slot the strip is encoded to PNG. On macOS Application.dataPath points
        // inside the app bundle's Contents folder, so one extra '..' is added there to reach the
        // folder beside the application.
        if (indice == 15)
        {
            byte[] bytes = screenShotForCapture.EncodeToPNG();

            string temp = string.Empty;
            if (Application.platform == RuntimePlatform.OSXPlayer)
            {
                temp = "/..";
            }
            string filename = Application.dataPath + temp + "/../Media/Screenshots3D/screen.png";
            System.IO.File.WriteAllBytes(filename, bytes);
            Debug.Log(string.Format("Took screenshot to: {0}", filename));
        }
    }


    bool bAfficherMenu = false;

    bool bCacherMenu = false;

    private void LateUpdate()
    {
        // Shortcuts work only while sceneManager.clavierActif is set; F8 reacts on key release,
        // the others on key press.
        if (menuBar.sceneManager.clavierActif)
        {
            if (Input.GetKeyDown(KeyCode.F1))
            {
                moveCam.camDestination = movePositionCam.PositionCam.vue_perspective;
                moveCam.changeCamera();
            }
            if (Input.GetKeyDown(KeyCode.F2))
            {
                moveCam.camDestination = movePositionCam.PositionCam.vue_face;
                moveCam.changeCamera();
            }
            if (Input.GetKeyDown(KeyCode.F3))
            {
                moveCam.camDestination = movePositionCam.PositionCam.vue_droite;
                moveCam.changeCamera();
            }
            if (Input.GetKeyDown(KeyCode.F4))
            {
                moveCam.camDestination = movePositionCam.PositionCam.vue_dos;
                moveCam.changeCamera();
            }
            if (Input.GetKeyDown(KeyCode.F5))
            {
                moveCam.camDestination = movePositionCam.PositionCam.vue_gauche;
                moveCam.changeCamera();
            }
            if (Input.GetKeyDown(KeyCode.F6))
            {
                moveCam.camDestination = movePositionCam.PositionCam.vue_dessus;
                moveCam.changeCamera();
            }
            if (Input.GetKeyDown(KeyCode.F7))
            {
                moveCam.camDestination = movePositionCam.PositionCam.vue_dessous;
                moveCam.changeCamera();
            }
            if (Input.GetKeyUp(KeyCode.F8))
            {
                ChangeModeCamera();
            }

        }


        // zone en ahut de l'écran pour apparition barre de menu
        if (Input.mousePosition.y > Screen.height - 30)
        {
            // Hysteresis: the bar opens when the mouse is in the top 30 pixels and closes only
            // below Screen.height - limiteHaute. On a 1080-pixel screen with limiteHaute 40 it
            // opens above 1050 and closes below 1040, and nothing changes in between.
            if (panelFichierVisible == false)
            {
                panelFichierVisible = true;
                if (bCacherMenu == true)
                {
                    // A running slide in the other direction is stopped first, so the two
                    // coroutines never move rectWindow together.
                    StopCoroutine("CacherMenu");
                    bCacherMenu = false;
                }

                StartCoroutine("AfficherMenu");
            }
        }
        // zone extérieure à la barre de menu pour disparition barre de menu
        else if (Input.mousePosition.y < Screen.height - limiteHaute)
        {
            // A locked bar stays open, and menuBar.verifierPanelManuel is called instead.
            if (panelFichierVisible == true && menuBar.VerrousBarre == false)
            {
                panelFichierVisible = false;
                if (bAfficherMenu == true)
                {
                    StopCoroutine("AfficherMenu");
                    bAfficherMenu = false;
                }
                StartCoroutine("CacherMenu");
                // A limiteHaute above 200 is brought back to 150 each time the bar closes.
                if (limiteHaute > 200)
                {
                    limiteHaute = 150;
                }
            }
            else if (menuBar.VerrousBarre==true&&panelFichierVisible==true)
            {
                menuBar.verifierPanelManuel();
            }
        }


        if (ModeManager.mode == ModeManager.TypeMode._SIMULATOR)
        {
            // GizmosVisible is true while the mouse is within 100 pixels of the right edge and 120
            // of the top. Leaving that corner clears it unless locker is set.
            if (Input.mousePosition.x > Screen.width - 100 && Input.mousePosition.y > Screen.height - 120)
            {
                if (!GizmosVisible)
                {
                    GizmosVisible = true;
                }
            }
            else
            {
                if (locker == false)
                {
                    if (GizmosVisible)
                    {
                        GizmosVisible = false;
                    }
                }
            }
        }

        
        if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            // Width is compared rounded down to an even number, so 1281 is stored as 1280 and does
            // not retrigger on the next frame. Any stored change calls ReinitNiveauDMX.
            if (sizeXFenetre != Screen.width - Screen.width % 2 || sizeYFenetre != Screen.height)
            {
                if (Screen.width % 2 == 1)
                {
                    sizeXFenetre = Screen.width - 1;
                    sizeYFenetre = Screen.height;
                }
                else
                {
                    sizeXFenetre = Screen.width;
                    sizeYFenetre = Screen.height;
                }
                patchManager.ReinitNiveauDMX();
            }
        }
    }

    /// <summary>
    /// Switches both cameras together, based on cam's current mode, to orthographic size 8 or a
    /// 60-degree field of view; menuBar then updates its mode color.
    /// </summary>
    public void ChangeModeCamera()
    {
        if (cam.orthographic == false)
        {
            cam.orthographic = true;
            cam.orthographicSize = 8f;
            cam2.orthographic = true;
            cam2.orthographicSize = 8f;
            menuBar.changeCouleurModeCam(true);
        }
        else
        {
            cam.orthographic = false;
            cam.fieldOfView = 60f;
            cam2.orthographic = false;
            cam2.fieldOfView = 60f;
            menuBar.changeCouleurModeCam(false);
        }
    }

    public float zoomOrtho;
    /// <summary>
    /// One-way switch to orthographic, with zoomOrtho added to size 8: zoomOrtho 2 gives 10. Does
    /// nothing if cam is already orthographic.
    /// </summary>
    public void ChangeModeCameraOrtho()
    {
        if (cam.orthographic == false)
        {
            cam.orthographic = true;
            cam.orthographicSize = (8f + zoomOrtho);
            cam2.orthographic = true;
            cam2.orthographicSize = (8f + zoomOrtho);
            menuBar.changeCouleurModeCam(true);
        }
    }

    /// <summary>
    /// One-way switch to perspective; does nothing if cam is already perspective.
    /// </summary>
    public void ChangeModeCameraPersp()
    {
        if (cam.orthographic == true)
        {
            
            cam.orthographic = false;
            cam.fieldOfView = 60f;
            cam2.orthographic = false;
            cam2.fieldOfView = 60f;
            menuBar.changeCouleurModeCam(false);
        }
    }

    /// <summary>
    /// Waits one frame, then slides the bar down by 120 units per second until its anchored y
    /// reaches 0 and snaps it to 0. bAfficherMenu marks the slide as running so LateUpdate can stop
    /// it.
    /// </summary>
    public IEnumerator AfficherMenu()
    {
        yield return null;
        bAfficherMenu = true;
        float vitesse = -120f;
        while (rectWindow.anchoredPosition.y > 0)
        {
            rectWindow.Translate(0, Time.deltaTime * vitesse, 0);
            yield return null;
        }
        rectWindow.anchoredPosition = new Vector2(0f, 0f);
        panelFichierVisible = true;
        bAfficherMenu = false;
        yield return null;
    }


    /// <summary>
    /// Hides menuBar's open panel, then slides the bar up at 120 units per second until its
    /// anchored y reaches 50. The position is not snapped afterwards.
    /// </summary>
    public IEnumerator CacherMenu()
    {
        menuBar.CacherPanel();
        bCacherMenu = true;
        yield return null;

        float vitesse = 120f;
        while (rectWindow.anchoredPosition.y < 50)
        {
            rectWindow.Translate(0, Time.deltaTime * vitesse, 0);
            yield return null;
        }
        panelFichierVisible = false;
        bCacherMenu = false;
        yield return null;
    }

    /// <summary>
    /// Distance below the top edge under which the bar closes; see LateUpdate.
    /// </summary>
    public float limiteHaute = 40f;

    public ConfigManager config;
    
}
