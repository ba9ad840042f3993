/*
 * Maps a speed channel's value onto vitesseEffets of the effect on another channel, chosen by the
 * preset's Target index. When that effect is a pan or tilt movement, the effect on the channel
 * named "Tilt" or "Pan" gets the same speed, so both axes move at one rate.
 */
using UnityEngine;

public class Vitesse : Effets
{
	int valeurDmx;
	PresetData mPreset;
	public Effets target;
	public Effets target2;

	public override void Awake()
	{
		base.Awake( );
		nameEffets = "Vitesse";
	}
    // Use this for initialization
    void Start()
    {
    
    }
    
    public override void Modifier(PresetData preset, int adresse)
	{
		valeurDmx = adresse;
		mPreset = preset;
		// An invalid Target, or a target channel with no presets, leaves target and target2 as an
		// earlier call set them, and the speed still goes to those.
		if(mPreset.Target != -1 && mPreset.Target < projecteur.listeChannel.Count && projecteur.listeChannel[mPreset.Target].listePreset.Count > 0){
			if(projecteur.listeChannel[mPreset.Target].lastPreset != null){
				target = projecteur.listeChannel[mPreset.Target].lastPreset.effets;
			}else{
				target = projecteur.listeChannel[mPreset.Target].listePreset[0].effets;
			}
			target2 = null;
			if(target.nameEffets == "MouvementPan"){
				int indexAutreChannel = getAutreChannel("Tilt");
				if(indexAutreChannel != -1 && projecteur.listeChannel[indexAutreChannel].listePreset.Count > 0){
					target2 = projecteur.listeChannel[indexAutreChannel].listePreset[0].effets;
				}
			}
			if(target.nameEffets == "MouvementTilt"){
				int indexAutreChannel = getAutreChannel("Pan");
				if(indexAutreChannel != -1 && projecteur.listeChannel[indexAutreChannel].listePreset.Count > 0){
					target2 = projecteur.listeChannel[indexAutreChannel].listePreset[0].effets;
				}
			}
		}
		if(target != null)
		{
			modifierVitesse();
		}
		
	}
	
	void modifierVitesse()
	{
		// Linear map from the preset's raw range to its parameter range: raw 51 with a raw range
		// of 0..255 and a parameter range of 0..10 gives 2.
		float valeurMtp = (valeurDmx - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin) * (mPreset.ParamMax - mPreset.ParamMin) +  mPreset.ParamMin ;
		if(target != null)
		{
            target.vitesseEffets = valeurMtp;
		}
		if(target2 != null)
		{
            target2.vitesseEffets = valeurMtp;
		}
    }
	
	/// <summary>
	/// Returns the index of the first channel whose name matches exactly, or -1 if none does.
	/// </summary>
	int getAutreChannel(string nameChannel){
		int count = 0;
		foreach(ChannelData channel in projecteur.listeChannel){
			if(channel.nameChannel.Equals(nameChannel)){
				return count;
			}
			count ++;
		}
		return -1;
	}

}
