using UnityEngine;
using System.Collections.Generic;

// effet d'un laser : le LaserRenderer du projecteur n'est pret qu'apres son Start,
// l'effet demande s'applique alors tout de suite ou au premier Update ou il l'est
public abstract class EffetLaser : Effets
{
    protected PresetData mPreset;
    protected bool enAttente;

    /// <summary>
    /// The beam list is ignored, and every beam takes the same effect.
    /// </summary>
    public override void Modifier(PresetData preset, int adresse, List<int> listeBeam)
    {
        Modifier(preset, adresse);
    }

    protected void Demander()
    {
        enAttente = true;
        Essayer();
    }

    protected virtual void Update()
    {
        Essayer();
    }

    protected void Essayer()
    {
        // Appliquer runs once per request, using the fields current when the renderer becomes
        // ready.
        if (enAttente && projecteur.laserRenderer.chargerOk)
        {
            enAttente = false;
            Appliquer();
        }
    }

    protected abstract void Appliquer();

    // le niveau dmx ramene entre les parametres du preset
    protected float valeurPreset(int valeurDmx)
    {
        // Example: DMX 0..255 onto params 0..360, value 64 gives about 90.4.
        return (valeurDmx - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin) * (mPreset.ParamMax - mPreset.ParamMin) + mPreset.ParamMin;
    }
}
