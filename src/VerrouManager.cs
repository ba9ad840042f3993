/*
 * Holds global usage limits as statics. Verrouiller caps objects at 30, patches at 20, channels at
 * 256 and camera keys at 5, and sets lockVideo. Deverrouiller restores -1 and false, the same
 * values as the initial state.
 */
using UnityEngine;


public class VerrouManager : MonoBehaviour {

    public static int nbObjetsMax = -1;
    public static int nbPatchMax = -1;
    public static int nbCanauxMax = -1;
    public static int nbKeyCamMax = -1;
    public static bool lockVideo = false;

    void Awake()
    {
    }

    // Use this for initialization
    void Start () {		
	}

    void Verrouiller()
    {
        nbObjetsMax = 30;
        nbPatchMax = 20;
        nbCanauxMax = 256;
        nbKeyCamMax = 5;
        lockVideo = true;

    }

    void Deverrouiller()
    {      
        nbObjetsMax = -1;
        nbPatchMax = -1;
        nbCanauxMax = -1;
        nbKeyCamMax = -1;
        lockVideo = false;
    }
}
