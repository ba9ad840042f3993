/*
 * Plain data model of one DMX channel and its presets, each covering a DMX value range.
 * modifierValeurDMX finds the first preset whose range holds the new value and passes the value to
 * it. When no preset matches, the previously used preset receives -1.
 */
using UnityEngine;
using System.Collections.Generic;

public class Channel
{

	public int valeurDmx;
    public int lastValeurDmx;
	public List<Preset> listePreset;
	public int nbPreset;
    public int targetChannel;

    public string name;
  	public lpChannelType type;
    public int indType;
    public Color colorMin;
    public Color colorMax;
    public bool bMSB;
    public bool bLSB;
    public bool b2Presets;
    public int i16Bits;
    public int i2Presets;
    public int ParamMin;
    public int ParamMax;

    public List<byte> levelMinArray;
    public List<byte> levelMaxArray;
    public List<int> listeIndexBeam;

    public Channel()
	{
        listeIndexBeam = new List<int>();
        levelMinArray = new List<byte>();
        levelMaxArray = new List<byte>();
        listePreset = new List<Preset>();
    }


	/// <summary>
	/// Only LP_PR_COLOR presets are copied, through the PresetCouleur copy constructor; presets of
	/// other types are not added. nbPreset and type are copied as they stand.
	/// </summary>
	public Channel(Channel c)
	{
        listeIndexBeam = new List<int>();
 
        listePreset = new List<Preset>();
		foreach( Preset p in c.listePreset)
		{
			switch(p.type)
			{
				case lpPresetType.LP_PR_COLOR:
					PresetCouleur presetCouleur = new PresetCouleur(p as PresetCouleur);
					listePreset.Add(presetCouleur);
					break;
			}
		}
		nbPreset = c.nbPreset;
		type = c.type;
	}

	/// <summary>
	/// Ranges are inclusive at both ends, and the first match in list order wins; returns null when
	/// none matches. getIndex uses the same rule and returns -1 instead.
	/// </summary>
	public Preset getPreset(){
		for(int i = 0; i < listePreset.Count; i++)
		{
			if(valeurDmx >= listePreset[i].valeurMin && valeurDmx <= listePreset[i].valeurMax)
			{
				return listePreset[i];
			}
		}
		return null;
	}
    private Preset lastPreset;
    public Channel channel2;
    public int getIndex()
    {
        for (int i = 0; i < listePreset.Count; i++)
        {
            if (valeurDmx >= listePreset[i].valeurMin && valeurDmx <= listePreset[i].valeurMax)
            {
                return i;
            }
        }
        return -1;
    }

    public void AjouterPreset(Preset p)
    {
        listePreset.Add(p);
        nbPreset++;
    }



    /// <summary>
    /// Does nothing if the value equals the last one applied. lastPreset is kept after the -1 call,
    /// so each later unmatched value sends -1 to it again.
    /// </summary>
    public void modifierValeurDMX(int valeur){
     
		valeurDmx = valeur;
        if (lastValeurDmx != valeurDmx)
        {
            Preset p = getPreset();
            if (p != null)
            {
                Debug.Log(type + " ==>preset : " + p.type);
                p.Modifier(valeurDmx);
                lastPreset = p;
            }
            else
            {
                if(lastPreset!=null) lastPreset.Modifier(-1);
                Debug.LogWarning(" preset est null, channel : " + type);
            }
            lastValeurDmx = valeurDmx;
        }
	}
}
