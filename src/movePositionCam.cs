/*
 * Animates the camera to one of several preset views around the origin. changeCamera records the
 * start pose, computes a target at the camera's current distance from the origin, locks the camera
 * manager and starts the move. FixedUpdate then interpolates position, rotation and the gizmos
 * orientation from elapsed time until it snaps to the target. The gizmos object turns with the
 * inverse of the camera rotation so it mirrors the view.
 */
using UnityEngine;
    
public class movePositionCam : MonoBehaviour
{
    public GameObject cam;
    public GameObject gizmos;
    public bool changePositionCam = false;
    /// <summary>
    /// Length of the move in seconds; with vitesse 1 the progress is elapsed time divided by duree.
    /// </summary>
    public float duree = 3f;
    private float vitesse = 1f;
    /// <summary>
    /// temps is the start time of the move; distance is the camera's distance from the origin, used
    /// for the target pose.
    /// </summary>
    float temps, distance;

    public Vector3 depart;
    public Vector3 destination;
    public Quaternion rotationDepart;
    public Quaternion rotationDestination;
    public Quaternion rotationDepartforGizmo;
    private CameraManager managerCam;
    public RectTransform panelOutils2d;
    public ReglageScene reglagescene;
    public outilManager managerOutils;

    public enum PositionCam
    {
        vue_face, vue_dos, vue_dessus, vue_dessous, vue_gauche, vue_droite, vue_perspective,vue_autre
    }

    public PositionCam positionActuel = PositionCam.vue_autre;
    public PositionCam camDestination = PositionCam.vue_autre;
    /// <summary>
    /// Height used for front, back and side views; top, bottom and perspective views ignore it.
    /// </summary>
    public float hauteurCam = 3.0f;


    // Start is called before the first frame update
    void Start()
    {
        managerCam = cam.GetComponent<CameraManager>();
    }

    public void SetHauteurCam(float y)
    {
        hauteurCam = y;
        // Moves the camera at once and also applies to later preset moves.
        cam.transform.position = new Vector3(cam.transform.position.x, y, cam.transform.position.z);
    }


    void FixedUpdate()
    {
        if (!changePositionCam)
            return;
        // Example: duree 3 with 1.5 s elapsed gives 0.5, half way; this local hides the distance
        // field.
        float distance = (Time.time - temps) * vitesse;
        float zapTotal = distance / duree;

        cam.transform.position = Vector3.Lerp(depart, destination, zapTotal);


        // rotation 
        cam.transform.rotation = Quaternion.Lerp(rotationDepart, rotationDestination, zapTotal);
        gizmos.transform.localRotation = Quaternion.Slerp(rotationDepartforGizmo, Quaternion.Inverse(rotationDestination), zapTotal);


        
        // Snapping above 0.98 (2.94 s with duree 3) finishes the move exactly on target; the tool
        // panel rotation is set only here, and the camera lock is released.
        if (zapTotal > .98f)
        {
            managerOutils.VerifierSiVisible(false);
            cam.transform.position = destination;
            cam.transform.rotation = rotationDestination;
            panelOutils2d.rotation = rotationDestination;
            gizmos.transform.localRotation = Quaternion.Inverse(rotationDestination);
            changePositionCam = false;
            managerCam.locker = false;
           
           
        }
    }


    public void changeCamera()
    {
        bool ok = false;
        // Keeping the current distance keeps the zoom; a camera at the origin gives distance 0,
        // placing the target at the origin or at height hauteurCam.
        distance = Vector3.Distance(cam.transform.position, Vector3.zero) ;
        rotationDepartforGizmo = gizmos.transform.localRotation;
        switch (camDestination)
        {
            case PositionCam.vue_face:
                depart = cam.transform.position;
                rotationDepart = cam.transform.rotation;
                destination = new Vector3(0, hauteurCam, -distance);
                rotationDestination = Quaternion.Euler(0, 0, 0);
                ok = true;
                break;
            case PositionCam.vue_dos:
                depart = cam.transform.position;
                rotationDepart = cam.transform.rotation;
                destination = new Vector3(0, hauteurCam, distance);
                rotationDestination = Quaternion.Euler(0, 180, 0);
                ok = true;
                break;
            case PositionCam.vue_dessus:
                depart = cam.transform.position;
                rotationDepart = cam.transform.rotation;
                destination = new Vector3(0, distance, 0);
                rotationDestination = Quaternion.Euler(90, 0, 0);
                ok = true;
                break;
            case PositionCam.vue_dessous:
                depart = cam.transform.position;
                rotationDepart = cam.transform.rotation;
                destination = new Vector3(0, -distance, 0);
                rotationDestination = Quaternion.Euler(-90, 0, 0);
                ok = true;
                break;
            case PositionCam.vue_gauche:
                depart = cam.transform.position;
                rotationDepart = cam.transform.rotation;
                destination = new Vector3(-distance, hauteurCam, -0);
                rotationDestination = Quaternion.Euler(0, 90, 0);
                ok = true;
                break;
            case PositionCam.vue_droite:
                depart = cam.transform.position;
                rotationDepart = cam.transform.rotation;
                destination = new Vector3(distance, hauteurCam, 0);
                rotationDestination = Quaternion.Euler(0, -90, 0);
                ok = true;
                break;
            case PositionCam.vue_perspective:
                depart = cam.transform.position;
                rotationDepart = cam.transform.rotation;
                // Each component is distance / 1.732 (about √3), so the vector length stays
                // distance; distance 10 gives about (5.77, 5.77, -5.77), looking down at 45°.
                destination = new Vector3(distance/1.732f,distance/1.732f, -distance/1.732f  );
                rotationDestination = Quaternion.Euler(45, -45, 0);
                ok = true;
                break;
            default:
                break;
        }
        // vue_autre changes nothing; otherwise the grid turns by enum index (vue_dessus is 2) and
        // the camera manager stays locked until FixedUpdate finishes.
        if(ok)
        {
            reglagescene.RotationGrille((int)camDestination);
            managerCam.locker = true;
            positionActuel = camDestination;
            temps = Time.time;
            changePositionCam = true;
            managerOutils.VerifierSiVisible(false);
        }
        
        
    }
}
