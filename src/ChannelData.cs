/*
 * Component for one DMX channel of the Projecteur on the same GameObject. A channel can be the
 * high byte (bMSB) or low byte (bLSB) of a 16-bit pair whose other half is
 * proj.listeChannel[i16Bits]. modifierValeurDMX combines both bytes before passing the value to
 * the matching PresetData, while presets are matched on the channel's own 8-bit value.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ChannelData : MonoBehaviour
{
    public int valeurDmx;
    /// <summary>
    /// Starts at -1 so the first modifierValeurDMX call with any value from 0 up counts as a
    /// change.
    /// </summary>
    public int lastValeurDmx = -1;
    public List<PresetData> listePreset;
    public int nbPreset;
    public int targetChannel;


    public string nameChannel;
    public lpChannelType type;
    public PresetData lastPreset;
    public ChannelData channel2;
    public bool bMSB;
    public bool bLSB;
    public bool b2Presets;
    public int i16Bits;
    public int i2Presets;
 
    public List<int> listeIndexBeam;
    public int ParamMin;
    public int ParamMax;

    public Projecteur proj;
    public void Awake()
    {
        listePreset = new List<PresetData>();
        listeIndexBeam = new List<int>();
        proj = GetComponent<Projecteur>();
        lastValeurDmx = -1;
    }

    /// <summary>
    /// When no preset range holds the value, an LSB channel falls back to the preset last used by
    /// its MSB partner.
    /// </summary>
    public PresetData getPreset()
    {
        foreach (var item in listePreset)
        {
            if (valeurDmx >= item.valeurMin && valeurDmx <= item.valeurMax)
            {
                return item;
            }
        }
        if (bLSB==true) return proj.listeChannel[i16Bits].lastPreset;
        return null;
    }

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

    

    /// <summary>
    /// Upper bound in the channel's value space. For an LSB channel the high byte is 255, so
    /// valeurMax 100 gives 65280 + 100 = 65380; for an MSB channel the low byte is 255. The result
    /// is capped at 65535.
    /// </summary>
    public int getValeurMax(PresetData p)
    {
        int retour = 255;
        if (bLSB)
        {
            retour = Get16BitsValue(255, p.valeurMax);
        }
        else if(bMSB)
        {
            retour = Get16BitsValue(p.valeurMax, 255);
        }
        else retour = p.valeurMax;

        return Mathf.Min(retour, 65535);
    }

    public int getValeurMin(PresetData p)
    {
        int retour = 0;
        if (bLSB)
        {
            retour = Get16BitsValue(0, p.valeurMin);
        }
        if (bMSB) retour = Get16BitsValue(p.valeurMin, 0);
        else retour = p.valeurMin;

        return retour;
    }

    public void AjouterPreset(PresetData p)
    {
        listePreset.Add(p);
        nbPreset++;
    }

    /// <summary>
    /// Only acts on a changed value. For a 16-bit pair the full value is built from both bytes: MSB
    /// 0x12 and LSB 0x34 give 0x1234 = 4660. If the matched preset's type differs from the previous
    /// one, the previous preset gets -1 first. With no beam indices the one-argument Modifier is
    /// used; otherwise the beam list is passed too.
    /// </summary>
    public void modifierValeurDMX(int valeur)
    {
        valeurDmx = valeur;  
        if (lastValeurDmx != valeurDmx)
        {
            int val = valeurDmx;
            if (bLSB)
            {
                int valhigh = proj.listeChannel[i16Bits].valeurDmx;
                val = Get16BitsValue(valhigh, valeurDmx);
            }
            else if (bMSB)
            {
                int vallow = proj.listeChannel[i16Bits].valeurDmx;
                val = Get16BitsValue(valeurDmx, vallow);
            }

            PresetData p = getPreset();

            if (p != null)
            {
                if(lastPreset!=null && lastPreset.type!= p.type)
                {
                    lastPreset.Modifier(-1);
                }

                if (listeIndexBeam.Count == 0) p.Modifier(val);
                else p.Modifier(val, listeIndexBeam);
                lastPreset = p;
            }
            else
            {
                if (lastPreset != null)
                {
                    lastPreset.Modifier(-1);
                }
            }
            lastValeurDmx = valeurDmx;
        }
    }

    /// <summary>
    /// Shifts the high byte left by 8 bits and ORs in the low byte; both are expected in 0 to 255.
    /// </summary>
    public int Get16BitsValue(int nMSBLevel, int nLSBLevel)
    {
        return nLSBLevel | (nMSBLevel << 8);
    }


}
