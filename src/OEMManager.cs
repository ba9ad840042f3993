using UnityEngine;

// Version OEM du logiciel : applique le skin du constructeur au démarrage
public class OEMManager : MonoBehaviour
{
    public IdOEM idOem = IdOEM.OEM_NONE;
    public SkinManager managerSkin;

    private void Start()
    {
        // Only this OEM id has a skin; other ids, or no SkinManager, keep the default look.
        if (idOem == IdOEM.OEM_PELBETEC_LIGHTING && managerSkin != null)
        {
            managerSkin.GenererSkinPelbetecLighting();
        }
    }
}
