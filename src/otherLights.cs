/*
 * Drives a secondary spot light and its LightShafts volume for a projector. Create clones a given
 * light under that light's parent, Init fills any missing references from parentForLight and
 * applies fixed render settings, and the other methods set position, range, angle, colour,
 * intensity and activation on the stored light.
 */
using UnityEngine;


public class otherLights : MonoBehaviour 
{	
	public Light mLight;
	public LightShafts mLightVolum;

	public GameObject parentForLight;
	
	
	// Use this for initialization for previsualisation
	void Start () 
	{

	}

	public void Init()
	{
		// parentForLight must be assigned before Init whenever either reference is still null.
		if (mLight == null)
		{
			mLight = parentForLight.GetComponent<Light>();
		}
		mLight.renderMode =LightRenderMode.ForcePixel;
		mLight.bounceIntensity = 0;
		if(mLight.cookie == null){
			mLight.cookie = TextureManager.washTex;
		}

		if(mLightVolum == null){
			mLightVolum = parentForLight.GetComponent<LightShafts>();
		}

		// A fresh one-element array holds only Camera.main, replacing any cameras set before.
		mLightVolum.m_Cameras =  new Camera[1];
		mLightVolum.m_Cameras[0]=Camera.main;
		mLightVolum.m_Brightness= 1;
		mLightVolum.m_AttenuationCurveOn=true;
	}

	public void Create (Light l)
	{
		if(mLight == null)
		{
			// Runs only while no light is stored, so repeated calls do not stack clones; the clone
			// is reset to its parent's origin and orientation.
			parentForLight = l.gameObject.transform.parent.gameObject;
			GameObject ls = Instantiate(l.gameObject) as GameObject; 
			ls.transform.parent = parentForLight.transform;
			ls.transform.localPosition = Vector3.zero;
			ls.transform.localRotation = Quaternion.identity;
			mLight = ls.GetComponent<Light>();
			mLightVolum = ls.GetComponent<LightShafts>();
		}
	}

	public void DeplacerSource(float val, float near, float hypothenuse,Color c)
	{
		
		mLight.gameObject.transform.localPosition = new Vector3(0,0,val);
		mLightVolum.m_SpotNear = near;
		// Range adds hypothenuse to the beam length of a Projecteur on this same GameObject, which
		// must exist.
		mLight.range = GetComponent<Projecteur>().longueurFaisceau+hypothenuse;
		mLight.color = c;
	}

	public void ModifierAngle(float alpha)
	{
		mLight.spotAngle = alpha;
	}

	public void SetColor(Color c)
	{
		mLight.color = c;
	}

	public void SetIntensity(float intensite)
	{
		mLight.intensity = intensite;
	}
	
	public void Activation(bool actif)
	{
		mLight.gameObject.SetActive(actif);
	}

	public void ActivationVolumetric(bool actif)
	{
		mLightVolum.enabled = actif;

	}
}
