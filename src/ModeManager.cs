using UnityEngine;

public class ModeManager : MonoBehaviour
{
    public enum TypeMode { _EDITION, _SIMULATOR };

    public static bool isWindow = false;
    public static bool bShowBeam = true;
    // en simulation les effets animes (defilement, pulse) tournent
    public static TypeMode mode = TypeMode._SIMULATOR;

    public SceneManager managerScene;

    // lumiere ambiante du mode courant, reglee dans la scene (SceneManager.ambientEdit / ambientSim)
    public void ModifierAmbient()
    {
        // Looked up once and kept; with no SceneManager at all, the ambient light is left
        // unchanged.
        if (managerScene == null)
        {
            managerScene = FindObjectOfType<SceneManager>();
        }
        if (managerScene == null)
        {
            return;
        }
        // Any mode other than _SIMULATOR uses the edit ambient.
        if (mode == TypeMode._SIMULATOR)
        {
            RenderSettings.ambientLight = managerScene.ambientSim;
        }
        else
        {
            RenderSettings.ambientLight = managerScene.ambientEdit;
        }
    }
}
