// Stand-in for the Light Shafts asset (volumetric light of a spot): the settings that Projecteur and otherLights give it.
using UnityEngine;

public class LightShafts : MonoBehaviour
{
    public Camera[] m_Cameras;
    public float m_Brightness = 5f;
    public bool m_AttenuationCurveOn;
    public float m_SpotNear = 0.1f;
    public LayerMask m_CullingMask = -1;
    public int m_EpipolarLines = 256;
}
