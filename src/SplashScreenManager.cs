/*
 * Runs the startup splash. Start shows the product name and version, and two seconds later it
 * closes the splash by fading the CanvasGroup out over 1.5 seconds with DOTween, then deactivating
 * the splash object. Connexion and Mode3D are public setters for the connection status and the
 * edition text. The mConnect value that Connexion stores decides whether closing first shows a red
 * not-connected notice for an extra second.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;



public class SplashScreenManager : MonoBehaviour {

    /// <summary>
    /// When this is false, Start schedules nothing, and nothing in this class hides the splash.
    /// </summary>
    public bool bSplash = true; 

    public Image icone;
    public Text nomLogicielVersion;
    public Text modeText;
    public Text modeDesc;
    public Text modeDesc1;
    public Text modeDesc2;
    public Text modeDesc3;
    public Text textConnect;
    public GameObject splash;
    public CanvasGroup groupe; 
    public SceneManager managerScene;

    // Use this for initialization
    void Start () {

        if (bSplash == true)
        {            
            nomLogicielVersion.text = managerScene.nomLogiciel + managerScene.version;
            // Invoke finds methods by name at run time, so renaming FermerFenetre or
            // FermetureWindow stops these delayed calls.
            Invoke("FermerFenetre", 2f);       
        }                      
    }

    public bool mConnect; 

    void FermerFenetre()
    {
        // When not connected, the sequence is a 2 s splash, then the red notice, a 1 s pause and a
        // 1.5 s fade, so the splash is gone 4.5 s after Start. When connected, it is gone after
        // 3.5 s.
        if (mConnect == true)
            FermetureWindow();
        else
        {
            Connexion(false);
            Invoke("FermetureWindow", 1f); 

        }
    }

    /// <summary>
    /// It also records the state in mConnect, which FermerFenetre checks when the two-second timer
    /// fires.
    /// </summary>
    public void Connexion(bool connect)
    { 
        mConnect = connect; 
        if (connect == true)
        {
            textConnect.color = Color.blue;
            textConnect.text = LangueManager.get("connecter"); 
        }
        else
        { 
            textConnect.color = Color.red;
            textConnect.text = LangueManager.get("nonconnecter");
        }
    }

    public void Mode3D(int mode)
    {
        // Only modes 0, 1 and 2 are handled, and any other value leaves all five texts unchanged.
        // Modes 0 and 1 clear the three extra description lines.
        switch (mode)        {
            case 0:
                modeText.text = LangueManager.get("modelimite");
                modeDesc.text = LangueManager.get("desclimite");
                modeDesc1.text = string.Empty;
                modeDesc2.text = string.Empty;
                modeDesc3.text = string.Empty;
                break;
            case 1:
                modeText.text = LangueManager.get("modeFull");
                modeDesc.text = LangueManager.get("descfull");
                modeDesc1.text = string.Empty;
                modeDesc2.text = string.Empty;
                modeDesc3.text = string.Empty;
                break;
            case 2:
                modeText.text = LangueManager.get("modeUltimate");
                modeDesc.text = LangueManager.get("descUltimate");
                modeDesc1.text = LangueManager.get("descUltimate1");
                modeDesc2.text = LangueManager.get("descUltimate2");
                modeDesc3.text = LangueManager.get("descUltimate3");
                break; 
        }

    }

    void FermetureWindow()    {
        groupe.DOFade(0, 1.5f).OnComplete(() => {
            MyCallBack();
        });
    }

    void MyCallBack()
    {
        splash.SetActive(false);  
    }
}
