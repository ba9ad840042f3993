/*
 * Caches components of named scene objects in static fields during Awake, so other scripts reach
 * the gizmo, selection panel, layer, identifier and window managers directly; these fields stay
 * null until this Awake has run.
 */
using UnityEngine;

public class GlobalManager : MonoBehaviour {
 	public static Gizmo mGizmo;
    public static panelSelection mPanelSelection;
    public static LayerManager mLayerManager;
    public static Identifiant mIdentifManager;
    public static WindowManager mManagerWindow;

    void Awake()
    {
        mGizmo = GameObject.Find("Gizmo").GetComponent<Gizmo>();
        mPanelSelection = GameObject.Find("BackgroundSelection").GetComponent<panelSelection>();
        mLayerManager = GameObject.Find("Managers").GetComponent<LayerManager>();
        mIdentifManager = gameObject.GetComponent<Identifiant>();
        mManagerWindow = GameObject.Find("ManagersTree").GetComponent<WindowManager>();
    }
}
