/*
 * Drives a light's prism: DMX presets come in through Modifier, which either switches the prism
 * off (adresse -1 or a shutter-open preset) or records a prism type and a function. The function
 * is one of static, continuous rotation or a fixed index angle. initialisationPrisme widens the
 * spot (directly or through Zoom) and passes per-type parameters to the effect component, while
 * Update calls tourner each frame while bRotation is set. mPreset and valeurDmx, stored by
 * Modifier, are later read by tourner and indexation. ChangerPrisme and ActiverPrisme form a
 * separate path that lays out cloned projectors in a circle or a line.
 */
using UnityEngine;
using System.Collections.Generic;
public class Prisme : Effets
{
    /// <summary>
    /// Last preset accepted by Modifier; tourner reads it every frame and indexation reads it once.
    /// </summary>
    PresetData mPreset;
    /// <summary>
    /// Raw channel value of that preset, mapped between the channel's min and max in tourner and
    /// indexation.
    /// </summary>
    int valeurDmx;
    public GameObject gaoModele;
    public GameObject gaoPrisme;
    public int modeFunction;
    public float alphaT;
    public bool PrismeActif;
    /// <summary>
    /// Beams shown by ActiverPrisme; 1 means only the base projector at index 0.
    /// </summary>
    public int nbLight=1;
    public int nbfaisceauMax = 8;
    public Vector3 positionCone;
    public Quaternion LastRotation;
    public Vector3 positionInit;
    public float lastIntensite;
    public bool bRotation;
    /// <summary>
    /// Rotation direction multiplier, +1 or -1, applied to the per-frame angle in tourner.
    /// </summary>
    public float sens =1.0f;
    /// <summary>
    /// -1 means no prism type is recorded, so initPrismeForRotate does nothing.
    /// </summary>
    public int lastTypePrisme=-1;
    public effect effetForLight;
    public int LastNbLight = 1;
    public float angleSpot;
    public Zoom zoom;

    /// <summary>
    /// Beam index of this channel; it stays -1 if the channel lists no beam, and a value of 1
    /// selects projecteur.light2.
    /// </summary>
    public int indexLight=-1;

    public override void Awake() {
        base.Awake();
        nameEffets="Prisme";
    }
    // Use this for initialization
    void Start() {
        // The beam index is resolved first because a newly added effect component receives it in
        // Init.
        if(projecteur.listeChannel[indexChannel].listeIndexBeam.Count>0)
            indexLight=projecteur.listeChannel[indexChannel].listeIndexBeam[0];

        // An existing effect component is reused as is; only one added here gets Init.
        if(effetForLight==null)
        {
            effetForLight=gameObject.GetComponent<effect>();

            if(effetForLight==null)
            {
                effetForLight=gameObject.AddComponent<effect>();
                effetForLight.Init(projecteur.mLight,projecteur.typeproj,1,1,projecteur.GetLight2(),indexLight);
            }
        }

        if(zoom==null)
            zoom=GetComponent<Zoom>();

        // gaoPrisme is the object that tourner and indexation rotate; beam 1 uses the second
        // light's object.
        gaoPrisme=projecteur.mLight.gameObject;
        if(indexLight==1)
            gaoPrisme=projecteur.light2.mLight.gameObject;

        // Without Zoom, the current spot angle is kept as the base that initialisationPrisme
        // widens by 20 and DesactiverPrisme restores; with Zoom, the widening goes through
        // prismeZoom instead.
        if(zoom==null)
        {
            if(indexLight>0)
                angleSpot=projecteur.light2.mLight.spotAngle;
            else
                angleSpot=projecteur.mLight.spotAngle;
        }
        
    }
    /// <summary>
    /// The beam list is ignored; the prism always acts on this component's own light.
    /// </summary>
    public override void Modifier(PresetData preset, int adresse,List<int> listeBeam)
    {
       Modifier(preset,adresse);
    }
    public override void Modifier(PresetData preset, int adresse) {

        // adresse -1 turns the prism off and stops rotation but keeps lastTypePrisme, unlike the
        // shutter-open branch below.
        if(adresse==-1)
        {
            DesactiverPrisme();
            PrismeActif=false;
            bRotation=false;
            return;

        }
        mPreset=preset;
        valeurDmx=adresse;
        if(mPreset.type==lpPresetType.LP_PR_SHUTTER_OPEN)
        {
           
            lastTypePrisme=-1;
            bRotation=false;
            DesactiverPrisme();
            PrismeActif=false;
            return;
        }

       // nFunction 0 is static, 1 rotates every frame in Update, and 2 sets one fixed angle
       // through indexation. modeFunction is only stored for non-zero functions.
       if(mPreset.type==lpPresetType.LP_PR_PRISM)
       {
        
            lastTypePrisme=mPreset.nTypePrisme;
            if(mPreset.nFunction==0)
            {
                bRotation=false;
                initialisationPrisme(mPreset.nTypePrisme);
            }
            else
            {
                if(mPreset.nFunction==1)
                {
                    bRotation=true;
                    initialisationPrisme(mPreset.nTypePrisme);
                }
                if(mPreset.nFunction==2)
                {
                    bRotation=false;
                    initialisationPrisme(mPreset.nTypePrisme);
                    indexation();
                }
                modeFunction=mPreset.nFunction;
            }
       }
    }

    public void Update() {
        if(bRotation)
             tourner();
    }
   /// <summary>
   /// Reapplies the last recorded prism type, if any.
   /// </summary>
   public void initPrismeForRotate()
   {
        if(lastTypePrisme>=0)
        {
            initialisationPrisme(lastTypePrisme);
        }
   }

   public void initialisationPrisme(int ind)
   {
        // Any non-zero type widens the spot, but only when the prism is not already active. Type 0
        // restores the base angle or zero zoom offset.
        if(ind>0)
        {
             if(!PrismeActif)
             {
                if(zoom==null)
                    projecteur.GetLightActif(indexLight).spotAngle=angleSpot+20;
                else
                {
                    zoom.prismeZoom=20;
                    zoom.ModifierSpotAngle();
                }
             }
        }else{
            if(zoom==null)
                projecteur.GetLightActif(indexLight).spotAngle=angleSpot;
            else
            {
                zoom.prismeZoom=0;
                zoom.ModifierSpotAngle();
            }
        }

         // Each case hands two integers and up to three Vector4 values to effect.ModifierPrisme
         // and marks the prism active. Types 6 and 7, 8 and 9, and 10 and 11 send identical
         // values.
         switch (ind)
        {
            case 0:
                PrismeActif=false;
                DesactiverPrisme();
            break;

            case 1:
                Vector4 vect = Vector4.zero;
                Vector4 vect1= Vector4.zero;

                vect.x=0;vect.y=-0.5f;vect.z=-1f;vect.w=-0.5f;
                vect1.x=0;vect1.y=0;vect1.z=0;vect1.w=0;
                PrismeActif=true;
                effetForLight.ModifierPrisme(2,2,vect,vect1,Vector4.zero);

            break;

            case 2:
                 Vector4 vect2 = Vector4.zero;
                 Vector4 vect1_2= Vector4.zero;
                 Vector4 vect2_2 = Vector4.zero;

                vect2.x=0;vect2.y=-0.2f;vect2.z=-1f;vect2.w=-0.2f;
                vect1_2.x=-0.5f;vect1_2.y=-1f;vect1_2.z=-1f;vect1_2.w=-1f;

                PrismeActif=true;
                effetForLight.ModifierPrisme(3,2,vect2,vect1_2,vect2_2);

            break;

            case 3:
                    
                    Vector4 vect3 = Vector4.zero;
                    Vector4 vect1_3= Vector4.zero;

                    vect3.x=0;vect3.y=-0.5f;vect3.z=-1f;vect3.w=-0.5f;
                    vect1_3.x=-0.5f;vect1_3.y=-1f;vect1_3.z=-0.5f;vect1_3.w=-0.25f;

                    PrismeActif=true;
                    effetForLight.ModifierPrisme(4,2,vect3,vect1_3,Vector4.zero);

            break;
            case 4:

                Vector4 vect4 = Vector4.zero;
                Vector4 vect1_4= Vector4.zero;
                Vector4 vect2_4= Vector4.zero;

                vect4.x=-1f;vect4.y=0;vect4.z=-1.95f;vect4.w=-0.7f;
                vect1_4.x=-1.58f;vect1_4.y=-1.84f;vect1_4.z=-0.36f;vect1_4.w=-1.76f;
                vect2_4.x=-0.08f;vect2_4.y=-0.63f;vect2_4.z=0f;vect2_4.w=0f;
                
                PrismeActif=true;
                effetForLight.ModifierPrisme(5,3,vect4,vect1_4,vect2_4);
            break;

            case 5:

                Vector4 vect5 = Vector4.zero;
                Vector4 vect1_5= Vector4.zero;
                Vector4 vect2_5= Vector4.zero;

                vect5.x=0f;vect5.y=-1f;vect5.z=-2f;vect5.w=-1f;
                vect1_5.x=-1f;vect1_5.y=0f;vect1_5.z=-1f;vect1_5.w=-2f;
                vect2_5.x=-1f;vect2_5.y=-1f;vect2_5.z=-1f;vect2_5.w=-1f;
                
                PrismeActif=true;
                effetForLight.ModifierPrisme(5,3,vect5,vect1_5,vect2_5);
               
            break;

            case 6:

                Vector4 vect6 = Vector4.zero;
                Vector4 vect1_6= Vector4.zero;
                Vector4 vect2_6= Vector4.zero;

                vect6.x=0f;vect6.y=-1f;vect6.z=-1f;vect6.w=-1f;
                vect1_6.x=-2f;vect1_6.y=-1f;vect1_6.z=0f;vect1_6.w=0f;
                
                PrismeActif=true;
                effetForLight.ModifierPrisme(3,3,vect6,vect1_6,vect2_6);

            break;

            case 7:
                 
                Vector4 vect7 = Vector4.zero;
                Vector4 vect1_7= Vector4.zero;
                Vector4 vect2_7= Vector4.zero;

                vect7.x=0f;vect7.y=-1f;vect7.z=-1f;vect7.w=-1f;
                vect1_7.x=-2f;vect1_7.y=-1f;vect1_7.z=0f;vect1_7.w=0f;
                
                PrismeActif=true;
                effetForLight.ModifierPrisme(3,3,vect7,vect1_7,vect2_7);

            break;


   // 8	8	R	DIAMOND MIXED (portrait)	0; -1,5; -1; -1,5	-2; -1,5; -3; -1,5
            case 8:
                  
                 Vector4 vect8 = Vector4.zero;
                Vector4 vect1_8= Vector4.zero;
                Vector4 vect2_8= Vector4.zero;

                vect8.x=0f;vect8.y=-1.5f;vect8.z=-1f;vect8.w=-1.5f;
                vect1_8.x=-2f;vect1_8.y=-1.5f;vect1_8.z=-3f;vect1_8.w=-1.5f;
                
                PrismeActif=true;
                effetForLight.ModifierPrisme(4,4,vect8,vect1_8,vect2_8);
            break;

            case 9:
                    
                Vector4 vect9 = Vector4.zero;
                Vector4 vect1_9= Vector4.zero;
                Vector4 vect2_9= Vector4.zero;

                vect9.x=0f;vect9.y=-1.5f;vect9.z=-1f;vect9.w=-1.5f;
                vect1_9.x=-2f;vect1_9.y=-1.5f;vect1_9.z=-3f;vect1_9.w=-1.5f;
                
                PrismeActif=true;
                effetForLight.ModifierPrisme(4,4,vect9,vect1_9,vect2_9);

            break;
            case 10:
                
                Vector4 vect10 = Vector4.zero;
                Vector4 vect1_10= Vector4.zero;
                Vector4 vect2_10= Vector4.zero;

                vect10.x=0f;vect10.y=-2f;vect10.z=-1f;vect10.w=-2f;
                vect1_10.x=-2f;vect1_10.y=-2f;vect1_10.z=-3f;vect1_10.w=-2f;
                // Only x and y are set; z and w stay zero from Vector4.zero.
                vect2_10.x=-4f;vect2_10.y=-2;
                
                PrismeActif=true;
                effetForLight.ModifierPrisme(5,5,vect10,vect1_10,vect2_10);

            break;
            case 11:
                
                Vector4 vect11 = Vector4.zero;
                Vector4 vect1_11= Vector4.zero;
                Vector4 vect2_11= Vector4.zero;

                vect11.x=0f;vect11.y=-2f;vect11.z=-1f;vect11.w=-2f;
                vect1_11.x=-2f;vect1_11.y=-2f;vect1_11.z=-3f;vect1_11.w=-2f;
                vect2_11.x=-4f;vect2_11.y=-2;
                
                PrismeActif=true;
                effetForLight.ModifierPrisme(5,5,vect11,vect1_11,vect2_11);

            break;
            // Types 12, 13 and any other value leave the effect and PrismeActif unchanged,
            // although a non-zero type has already widened the spot above.
            case 12:
            break;
            case 13:
            break;
            default:
            break;
        }
   }



   /// <summary>
   /// Maps a prism type to a beam count and layout for ActiverPrisme: the second argument picks a
   /// circle rather than a line, and the third adds a centre beam. Type 0 only clears the flag
   /// without hiding clones.
   /// </summary>
   public void ChangerPrisme(int ind)
   {
        switch (ind)
        {
            case 0:
                PrismeActif=false;
            break;

            case 1:
               
                ActiverPrisme(2,true,false);
            break;

            case 2:
               
                ActiverPrisme(3,true,false);

            break;

            case 3:
               
                ActiverPrisme(4,true,false);

            break;
            case 4:
               
                ActiverPrisme(5,true,false);
            break;

            case 5:
               
                ActiverPrisme(4,true,true);
            break;

            case 6:
                
                ActiverPrisme(2,true,true);
            break;

            case 7:
                
                ActiverPrisme(3,false,false);

            break;

            case 8:
                  
                ActiverPrisme(3,true,true);
            break;

            case 9:
               
               
                 ActiverPrisme(4,false,false);

            break;
            case 10:
               
                ActiverPrisme(5,false,false);
            break;

            case 11:
                ActiverPrisme(5,false,false);
                
            break;
            case 12:
                ActiverPrisme(7,false,false);

            break;
            case 13:
            
                ActiverPrisme(8,true,false);

            break;
            default:
            break;
        }
   }



        /// <summary>
        /// Removes clones from the end down to index 1, so RemoveAt never shifts an index still to
        /// be visited, and keeps the base projector at 0.
        /// </summary>
        void DetruirePrisme()
        {
            Debug.Log("obsolete");
            for(int i = nbLight-1 ; i > 0 ; i--)
            {
                DestroyImmediate(projecteur.ListeProj[i].gameObject);
                projecteur.ListeProj.RemoveAt(i);
            }
            if( gaoModele )
            {
                gaoModele.transform.localRotation = Quaternion.Euler(0,180,0);
            }
            nbLight=1;
        }

        /// <summary>
        /// Runs only with a model and while the list is below nbfaisceauMax, then appends
        /// nbfaisceauMax-1 inactive clones with their projector and volumetric material. With the
        /// default 8 and one base projector, the list reaches 8.
        /// </summary>
        void creationAllPrisme()
        {
            if( gaoModele && projecteur.ListeProj.Count < nbfaisceauMax)
            {
                for(int i = 1 ; i < nbfaisceauMax ; i++)
                {
                    GameObject go = Instantiate( gaoModele );
                    go.transform.parent = gaoModele.transform.parent.transform;
                    go.transform.localScale = new Vector3(1, 1 , 1);
                    projecteur.ListeProj.Add(go.GetComponentInChildren<Projector>());
                    projecteur.listeMatVolumetric.Add(go.GetComponentInChildren<MeshRenderer>().material);
                    go.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Off state: base spot angle or zero zoom offset, and effect parameters (1,1) with zero
        /// vectors.
        /// </summary>
        void DesactiverPrisme()
        {
             if(zoom==null)
                projecteur.GetLightActif(indexLight).spotAngle=angleSpot;
            else
            {
                zoom.prismeZoom=0;
                zoom.ModifierSpotAngle();
            }
            effetForLight.ModifierPrisme(1,1,Vector4.zero,Vector4.zero,Vector4.zero);
        }

        /// <summary>
        /// Needs ListeProj to hold at least nbL entries, or nbL+1 with center, since clones are
        /// indexed directly. In a circle, each beam is rolled by 360/nbL degrees with a fixed
        /// 8-degree tilt. In a line, the tilt starts at -8*nbL/2 and grows by 8 per beam.
        /// </summary>
        void ActiverPrisme(int nbL,bool cercle,bool center=false)
        {
             // Resets spot and effect first so a previous prism's widening does not carry over.
             DesactiverPrisme();
             if(projecteur.CCone)
                positionCone = projecteur.CCone.transform.position;

             PrismeActif=true;
             nbLight=nbL;
             LastNbLight=nbL;
            float a=0;
            float c=8f;
            float offset=c;
            float b = 0;
            
            if(  cercle)
                b=360f/nbLight;
            else
            {
                offset=-c*nbLight*0.5f;

            }

            Vector3 pos = Vector3.zero;

            if(projecteur.ListeProj.Count>0)
            {
                pos = projecteur.ListeProj[0].gameObject.transform.GetChild(0).position;
                positionInit=projecteur.ListeProj[0].gameObject.transform.localPosition;
                // The base projector is dimmed to half of lastIntensite while split.
                projecteur.ListeProj[0].material.SetFloat("_Intensite",lastIntensite*0.5f);
            }
            
            // For nbL 4 in a line, clones 1 to 3 get tilts -16, -8 and 0. Each clone is then moved
            // so its first child sits at the base projector's child position, so all beams share
            // one origin.
            for(int i = 1 ; i < nbLight ; i++)
            {
                projecteur.ListeProj[i].gameObject.SetActive(true);
                
                GameObject go=projecteur.ListeProj[i].gameObject;
                GameObject go2 = go.transform.GetChild(0).gameObject;
                go.transform.localPosition=gaoModele.transform.localPosition;
                go.transform.localRotation=Quaternion.Euler(0,0,0);
                go.transform.Rotate( 0, 0, a ,Space.Self);
                go.transform.Rotate( offset, 0, 0 ,Space.Self);

                Vector3 pos2 = go2.transform.position;

                var xt = pos.x - pos2.x;
                var yt = pos.y - pos2.y;
                var zt = pos.z - pos2.z;

                go.transform.Translate(xt, yt, zt,Space.World);
                if(!cercle)
                     offset += c;
                else
                    a+=b;
            }

            
            // Adds an unrotated beam at the local origin in the next slot and counts it in nbLight
            // and LastNbLight.
            if(center)
            {
                projecteur.ListeProj[nbLight].gameObject.SetActive(true);
                GameObject go=projecteur.ListeProj[nbLight].gameObject;
                go.transform.position=gameObject.transform.position;
                go.transform.localPosition=new Vector3(0,0,0);
                go.transform.localRotation=Quaternion.Euler(0,0,0);
                nbLight++;
                LastNbLight=nbLight;
                
            }


            // The model takes the slot left after the loop: in the 4-beam line it gets a tilt of
            // 8, and in a 4-beam circle a roll of 270. Its rotation is saved for ShowPrisme.
            if( gaoModele )
            {
                gaoModele.transform.localRotation = Quaternion.Euler(0,0,0);
                gaoModele.transform.Rotate( 0, 0, a);
                gaoModele.transform.Rotate( offset, 0, 0);

                LastRotation=gaoModele.transform.localRotation;

                GameObject go2 = gaoModele.transform.GetChild(0).gameObject;

                Vector3 pos2 = go2.transform.position;

                var xt = pos.x - pos2.x;
                var yt = pos.y - pos2.y;
                var zt = pos.z - pos2.z;
                gaoModele.transform.Translate(xt, yt, zt,Space.World);

            }
        }

        /// <summary>
        /// Re-shows the last layout from saved state without recomputing positions.
        /// </summary>
        public void ShowPrisme()
        {
            for(int i = 1 ; i < LastNbLight ; i++)
            {
                projecteur.ListeProj[i].gameObject.SetActive(true);
            }
            if( gaoModele )
            {
                gaoModele.transform.localRotation =LastRotation;
            }
            PrismeActif=true;
        }
	/// <summary>
	/// A non-negative vitesseEffets gives speed = vitesseEffets/10000. Otherwise the channel value
	/// is mapped linearly between ParamMin*0.1 and ParamMax*0.1. For example, with range 0–255,
	/// value 128, ParamMin 0 and ParamMax 10, speed is about 0.502, or about 8.4 degrees per frame
	/// at 60 fps.
	/// </summary>
	public void tourner()
	{
		float minSpeed=mPreset.ParamMin*0.1f;
		float maxSpeed=mPreset.ParamMax*0.1f;
		float speed =0f;
		if(vitesseEffets>=0)
		{
                    speed=vitesseEffets/10000f;
                      
		}
		else
			{
				float valeurMax = projecteur.listeChannel[indexChannel].getValeurMax(mPreset);
				float valeurMin = projecteur.listeChannel[indexChannel].getValeurMin(mPreset);
				
				float alpha =(255f)*(valeurDmx - valeurMin)/(valeurMax-valeurMin);
				
				  speed = alpha/255f *(maxSpeed-minSpeed) + minSpeed;
			}
	// The angle uses the direction from the previous frame; a new sens applies next frame.
	float angle = 1000f * speed * Time.deltaTime*sens;

        if(mPreset.effectRot==0)
            sens=1f;
        if(mPreset.effectRot==1)
            sens=-1f;

        // Mode 2 swings back and forth: alphaT accumulates and the direction flips at 0 and at 360
        // degrees.
        if(mPreset.effectRot==2)
        {
            alphaT += angle;
            if( alphaT <= 0.0f )
                sens=1f;
            if( alphaT >= 360.0f )
                sens=-1f;
        }
        if( gaoPrisme)
        {
            gaoPrisme.transform.Rotate( 0, 0, angle,Space.Self);	
        }
	}
	
	 /// <summary>
	 /// Sets one absolute Z angle of (ParamMax-ParamMin)/255 times the mapped value, keeping X and
	 /// Y. For example, with ParamMin 0, ParamMax 360 and a mid-range value of 127.5, the angle is
	 /// 180 degrees.
	 /// </summary>
	 public void indexation()
	{  
		float valeurMax = projecteur.listeChannel[indexChannel].getValeurMax(mPreset);
		float valeurMin = projecteur.listeChannel[indexChannel].getValeurMin(mPreset);

        float alpha =(255f)*(valeurDmx - valeurMin)/(valeurMax-valeurMin);
        
        float angle = ((mPreset.ParamMax - mPreset.ParamMin)/255f)*alpha;
            
        if( gaoPrisme)
        {
            Quaternion q =  gaoPrisme.transform.localRotation;
            gaoPrisme.transform.localRotation = Quaternion.Euler(q.eulerAngles.x,q.eulerAngles.y,angle);
        }
		
	}


}
