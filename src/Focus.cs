/*
 * Scales a raw 0–255 value to 0–1 and writes it as _Focus to the first volumetric material and the
 * first projection material, each only when present; the preset is ignored.
 */
using UnityEngine;

public class Focus : Effets
{
    int valeurDmx = 0;

    public override void Awake()
    {
        base.Awake();
        nameEffets = "Focus";
    }

	void  Start ()
	{

	}

    public override void Modifier(PresetData preset, int adresse)
    {
        valeurDmx = adresse;
        if (projecteur.listeMatVolumetric.Count > 0)
        {
            projecteur.listeMatVolumetric[0].SetFloat("_Focus", valeurDmx / 255.0f);
        }
        if (projecteur.ListeProj.Count>0)
        {
            projecteur.ListeProj[0].material.SetFloat("_Focus", valeurDmx/255.0f);
        }
    }
}
