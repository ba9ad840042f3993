/*
 * Colours a projector from separate red, green and blue presets. init gives projector 0 a new
 * impact material and allocates a one-row texture with one pixel per beam. The two-argument
 * Modifier keeps the running colour on the material, so each channel preset changes one component
 * and keeps the others. The beam-list overload writes only the listed pixels and leaves the
 * material colour unchanged.
 */
using UnityEngine;
using System.Collections.Generic;
public class RGBTexture : Effets
{
	public Texture2D texture;
	public int nbFaisceaux;
    public Color RGB ;

    /// <summary>
    /// One pixel per beam; point filtering keeps neighbouring beams from blending.
    /// </summary>
    public Texture2D texColor;

	PresetData mPreset;
	public int valeurCourante;
	

	// Use this for initialization
	void Start ()
    {
		// Six beams by default.
		init(6);
	}
	
    public override void Awake()
    {
        base.Awake();
        nameEffets="RGBTexture";
    }

	public void init(int nbFaisc)
	{
         Material mat =new Material(projecteur.shaderImpact);
		 mat.SetTexture("_ShadowTex", texture);
		
		 mat.SetTexture("_FalloffTex",TextureManager.fogTex);
		projecteur.ListeProj[0].material = mat;

        Material mat2 =new Material(projecteur.shaderForVolumetric);
        mat2.name="volumetricMatTmp";

        projecteur.listeMatVolumetric.Add(mat2);
		nbFaisceaux=nbFaisc;
		 texColor=new Texture2D(nbFaisc,1,TextureFormat.ARGB32,false,false);
		 texColor.filterMode=FilterMode.Point;
        texColor.name="dynamique";



	}
	
	
    public override void Modifier(PresetData preset, int adresse)
    {
        mPreset = preset;
        valeurCourante = adresse;
		
          // Reading the colour back preserves the components set by the other channel presets.
          RGB = projecteur.ListeProj[0].material.GetColor("_Color");

    if(mPreset.type == lpPresetType.LP_PR_RED)
		{
			// 8-bit value to 0–1, e.g. 128 gives about 0.502.
			RGB.r = valeurCourante/255.0f;
			for(int i = 0; i < nbFaisceaux; i++)
			   texColor.SetPixel(i,0,RGB);
		}
		
    if(mPreset.type == lpPresetType.LP_PR_GREEN)
		{
			RGB.g = valeurCourante/255.0f;
			for(int i = 0; i < nbFaisceaux; i++)
			 texColor.SetPixel(i,0,RGB);
		}
		
    if(mPreset.type == lpPresetType.LP_PR_BLUE)
		{
            RGB.b = valeurCourante/255.0f;
			for(int i = 0; i < nbFaisceaux; i++)
			 texColor.SetPixel(i,0,RGB);
		}
		
		// la couleur reste sur le materiau, pour que le canal suivant s'y ajoute
		projecteur.ListeProj[0].material.SetColor("_Color", RGB);
		 // Uploads the changed pixels to the GPU.
		 texColor.Apply();
    }
   
   	 public override void Modifier(PresetData preset, int adresse,List<int> listeBeam)
    {
    mPreset = preset;
        valeurCourante = adresse;

       // Builds on the RGB field as left by earlier calls rather than the material colour, and
       // touches only the listed beam pixels.
       foreach (int i in listeBeam)
       {
        if(mPreset.type == lpPresetType.LP_PR_RED)
		{
			RGB.r = valeurCourante/255.0f;
			 texColor.SetPixel(i,0,RGB);
		}
		
        if(mPreset.type == lpPresetType.LP_PR_GREEN)
		{
			RGB.g = valeurCourante/255.0f;
             texColor.SetPixel(i,0,RGB);
		}
		
        if(mPreset.type == lpPresetType.LP_PR_BLUE)
		{
            RGB.b = valeurCourante/255.0f;
             texColor.SetPixel(i,0,RGB);
		}
       }
		
		 texColor.Apply();
    }
}
