/*
 * Describes how a DMX value range on a fixture channel maps to an effect. Preset holds the range
 * valeurMin..valeurMax, the lpPresetType and generic parameters: ParamMin/ParamMax,
 * LevelMin/LevelMax, colours, icon and nType. Each subclass adds the fields of one effect family
 * and fixes type in its range constructor, so code reading a preset can branch on type and read
 * the matching fields. Constructors taking a range reset target to -1, matching its initializer.
 * Pulse carries an optional speed range for pulsing dimmer, iris and zoom presets.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;

[Serializable]
public class Preset
{
    /// <summary>
    /// Fixed colour and gobo presets use _nonDefini; scrolling ones take the direction passed in.
    /// </summary>
    public enum SensRotation
    {
        _nonDefini,
        _Positif,
        _Negatif
    }
    /// <summary>
    /// _Pulse is the only value for which PresetZoom builds a Pulse.
    /// </summary>
    public enum Transition
    {
        _Lineaire,
        _Exponentiel,
        _Pulse
    }

    /// <summary>
    /// Bounds of the DMX sub-range; the tilt code interpolates a value linearly between them.
    /// </summary>
    public int valeurMin;
    public int valeurMax;

    /// <summary>
    /// No constructor here sets it.
    /// </summary>
    public Effets effets;

    public lpPresetType type;
    public string icone;

    /// <summary>
    /// The infinite-tilt code treats 1 as anti-clockwise and negates its angle.
    /// </summary>
    public int nType;
    public int nTypePrisme;
    /// <summary>
    /// For infinite tilt, the DMX value is mapped onto this range; dimmer presets store truncated
    /// intensities here.
    /// </summary>
    public int ParamMin, ParamMax;
    public Color couleur1, couleur2;
    public int effectRot;
    /// <summary>
    /// Rotating colour presets store their truncated speed range here.
    /// </summary>
    public int LevelMin, LevelMax;

    public int nFunction;
    public int target = -1;
    public Color couleur3 = Color.black;

    public Preset() { }

    /// <summary>
    /// Sets only the range; type keeps its default value.
    /// </summary>
    public Preset(int mini, int maxi)
    {
        valeurMin = mini; valeurMax = maxi; target = -1;
    }

    public Preset(int mini, int maxi, lpPresetType typePreset, int param1, int param2)
    {
        valeurMin = mini; valeurMax = maxi;
        type = typePreset;
        ParamMin = param1; ParamMax = param2;
        target = -1;
    }

    public Preset(int mini, int maxi, lpPresetType typePreset)
    {
        valeurMin = mini; valeurMax = maxi;
        type = typePreset;
        target = -1;
    }

    public Preset(int mini, int maxi, lpPresetType typePreset, string gobos)
    {
        valeurMin = mini; valeurMax = maxi;
        type = typePreset;
        icone = gobos;
        target = -1;
    }

    public Preset(int mini, int maxi, lpPresetType typePreset, int param1, int param2, string gobos)
    {
        valeurMin = mini; valeurMax = maxi;
        type = typePreset;
        ParamMin = param1; ParamMax = param2;
        icone = gobos;
        target = -1;
    }

    public Preset(int mini, int maxi, lpPresetType typePreset, int param1, int param2, int stype)
    {
        valeurMin = mini; valeurMax = maxi;
        type = typePreset;
        ParamMin = param1; ParamMax = param2;
        nType = stype;
        target = -1;
    }

    /// <summary>
    /// Both colour fields get the same value, so a reader of either one sees a solid colour.
    /// </summary>
    public Preset(int mini, int maxi, lpPresetType typePreset, Color coul)
    {
        valeurMin = mini; valeurMax = maxi;
        type = typePreset;
        couleur1 = coul; couleur2 = coul;
        target = -1;
    }

    public Preset(int mini, int maxi, lpPresetType typePreset, Color coul1, Color coul2)
    {
        valeurMin = mini; valeurMax = maxi;
        type = typePreset;
        couleur1 = coul1; couleur2 = coul2;
        target = -1;
    }

    public Preset(int mini, int maxi, lpPresetType typePreset, Color coul1, Color coul2, Color coul3)
    {
        valeurMin = mini; valeurMax = maxi;
        type = typePreset;
        couleur1 = coul1; couleur2 = coul2; couleur3 = coul3;
        target = -1;
    }

    public Preset(int mini, int maxi, lpPresetType typePreset, int param1, int param2, int LMin, int LMax)
    {
        valeurMin = mini; valeurMax = maxi;
        type = typePreset;
        ParamMin = param1; ParamMax = param2;
        LevelMin = LMin; LevelMax = LMax;
        target = -1;
    }

    public Preset(int mini, int maxi, lpPresetType typePreset, int param1, int param2, int LMin, int LMax, int stype)
    {
        valeurMin = mini; valeurMax = maxi;
        type = typePreset;
        ParamMin = param1; ParamMax = param2;
        LevelMin = LMin; LevelMax = LMax;
        nType = stype;
        target = -1;
    }

    public void Modifier(int valeurDmx)
    {
    }

}

/// <summary>
/// A range with no effect, marked LP_PR_UNDEF.
/// </summary>
internal class PresetUndef : Preset
{
    public PresetUndef() { }
    public PresetUndef(int mini, int maxi)
        : base(mini, maxi)
    {
        type = lpPresetType.LP_PR_UNDEF;
    }
}

class PresetCouleur : Preset
{
    public PresetCouleur() { }
    /// <summary>
    /// Copies the range, type, levels, colours, index and scrolling settings; ParamMin/ParamMax,
    /// nType, icone and couleur3 keep their defaults (couleur3 black).
    /// </summary>
    public PresetCouleur(PresetCouleur p)
    {
        valeurMin = p.valeurMin; valeurMax = p.valeurMax;
        type = p.type;
        LevelMin = p.LevelMin; LevelMax = p.LevelMax;
        demiCouleur = p.demiCouleur;
        couleur1 = p.couleur1;
        couleur2 = p.couleur2;
        index = p.index;
        vitesseDefilementMin = p.vitesseDefilementMin;
        vitesseDefilementMax = p.vitesseDefilementMax;
        defilement = p.defilement;
        sens = p.sens;
    }

    /// <summary>
    /// 0.5 selects the half-colour type in the indexed constructor; other values give a plain
    /// colour.
    /// </summary>
    public float demiCouleur = 1f;
    public int index;
    public float vitesseDefilementMin;
    public float vitesseDefilementMax;
    public bool defilement;
    public SensRotation sens;

    /// <summary>
    /// A fixed single colour with index -1, unlike the indexed constructor.
    /// </summary>
    public PresetCouleur(int mini, int maxi, Color c1)
        : base(mini, maxi)
    {
        demiCouleur = 1.0f;
        couleur1 = c1; couleur2 = c1;
        LevelMin = 0; LevelMax = 0;
        defilement = false;
        sens = SensRotation._nonDefini;
        index = -1;
        type = lpPresetType.LP_PR_COLOR;
    }

    public PresetCouleur(int mini, int maxi, float demiColor, Color c1, Color c2, int indice)
        : base(mini, maxi)
    {
        demiCouleur = demiColor;
        couleur1 = c1; couleur2 = c2;
        LevelMin = 0; LevelMax = 0;
        defilement = false;
        sens = SensRotation._nonDefini;
        index = indice;
        // Exact float comparison: 0.5f gives LP_PR_HALFCOLOR, while 0.49f or 1.0f give
        // LP_PR_COLOR.
        if (demiCouleur == 0.5f)
            type = lpPresetType.LP_PR_HALFCOLOR;
        else
            type = lpPresetType.LP_PR_COLOR;
    }

    /// <summary>
    /// Speeds are truncated into LevelMin/LevelMax (2.7 becomes 2), while vitesseDefilementMin/Max
    /// stay 0 and index stays 0.
    /// </summary>
    public PresetCouleur(int mini, int maxi, float vitesseMin, float vitesseMax, SensRotation direction)
        : base(mini, maxi)
    {
        demiCouleur = 1.0f;
        couleur1 = Color.white; couleur2 = Color.white;
        LevelMin = (int)vitesseMin; LevelMax = (int)vitesseMax;
        defilement = true;
        sens = direction;
        type = lpPresetType.LP_PR_COLOR_ROT;
    }
}

internal class PresetGobos : Preset
{
    public PresetGobos() { }

    public PresetGobos(PresetGobos p)
    {
    }
    public string gobosName;
    public bool defilement;
    public SensRotation sens;
    public float vitesseDefilementMin;
    public float vitesseDefilementMax;
    public int index;

    /// <summary>
    /// An indexed gobo slot with no scrolling.
    /// </summary>
    public PresetGobos(int mini, int maxi, string tex, int indice)
        : base(mini, maxi)
    {
        defilement = false;
        gobosName = tex;
        sens = SensRotation._nonDefini;
        index = indice;
        type = lpPresetType.LP_PR_GOBO;
    }

    /// <summary>
    /// Wheel rotation has no gobo name; speeds are kept as floats and index stays 0.
    /// </summary>
    public PresetGobos(int mini, int maxi, float vitesseMin, float vitesseMax, SensRotation direction)
        : base(mini, maxi)
    {
        gobosName = string.Empty;
        defilement = true;
        sens = direction;
        vitesseDefilementMin = vitesseMin;
        vitesseDefilementMax = vitesseMax;
        type = lpPresetType.LP_PR_GOBO_WHEEL_ROT;
    }

}

internal class PresetRotationGobo : Preset
{
    public PresetRotationGobo(PresetRotationGobo p)
    {
    }

    public SensRotation sens;
    public float vitesseMin;
    public float vitesseMax;
    public bool indexation;

    /// <summary>
    /// The bool parameter named index is stored in indexation, not as a slot number.
    /// </summary>
    public PresetRotationGobo(int mini, int maxi, SensRotation direction, float valMin, float valMax, bool index)
        : base(mini, maxi)
    {
        indexation = index;
        sens = direction;
        vitesseMin = valMin;
        vitesseMax = valMax;
        type = lpPresetType.LP_PR_GOBO_ROT;
    }
}

internal class PresetStrob : Preset
{
    public PresetStrob() { }

    public PresetStrob(PresetStrob p)
    {
    }
    public enum TypeShutter
    {
        _Close,
        _Open,
        _Strob
    }

    public float nbFlashParSecMin;
    public float nbFlashParSecMax;
    public TypeShutter typeShutter;
    public Transition variation;

    /// <summary>
    /// Any typ other than _Open, including _Strob, gives LP_PR_SHUTTER_CLOSED; flash rates stay 0.
    /// </summary>
    public PresetStrob(int mini, int maxi, TypeShutter typ)
        : base(mini, maxi)
    {
        nbFlashParSecMin = 0;
        nbFlashParSecMax = 0;
        variation = Transition._Lineaire;
        typeShutter = typ;
        if (typeShutter == TypeShutter._Open) type = lpPresetType.LP_PR_SHUTTER_OPEN;
        else type = lpPresetType.LP_PR_SHUTTER_CLOSED;
    }

    /// <summary>
    /// Always LP_PR_SHUTTER_FLASH with typeShutter _Strob, whatever flash range is given.
    /// </summary>
    public PresetStrob(int mini, int maxi, float vitesseMin, float vitesseMax, Transition progression)
        : base(mini, maxi)
    {
        nbFlashParSecMin = vitesseMin;
        nbFlashParSecMax = vitesseMax;
        variation = progression;
        typeShutter = TypeShutter._Strob;
        type = lpPresetType.LP_PR_SHUTTER_FLASH;
    }
}

internal class PresetDimmer : Preset
{
    public PresetDimmer() { }
    public PresetDimmer(PresetDimmer p)
    {
    }

    public float intensiteMin;
    public float intensiteMax;
    public Transition variation;
    public Pulse pulsation;

    /// <summary>
    /// ParamMin/ParamMax get truncated intensities, so 0.5..100.9 becomes 0..100; pulsation stays
    /// null.
    /// </summary>
    public PresetDimmer(int mini, int maxi, float valMin, float valMax, Transition progression)
        : base(mini, maxi)
    {
        intensiteMin = valMin;
        intensiteMax = valMax;
        variation = progression;
        pulsation = null;
        type = lpPresetType.LP_PR_DIMMER;
        ParamMin = (int)valMin; ParamMax = (int)valMax;
    }

    /// <summary>
    /// Always builds a Pulse, whatever progression is; PresetZoom does so only for _Pulse.
    /// </summary>
    public PresetDimmer(int mini, int maxi, float valMin, float valMax, Transition progression, float vitMin, float vitMax)
        : base(mini, maxi)
    {
        intensiteMin = valMin;
        intensiteMax = valMax;
        variation = progression;
        pulsation = new Pulse(vitMin, vitMax);
        type = lpPresetType.LP_PR_DIMMER;
        ParamMin = (int)valMin; ParamMax = (int)valMax;
    }
}

internal class PresetPan : Preset
{
    public PresetPan() { }
    public PresetPan(PresetPan p)
    {
    }

    public float vitesseMin;
    public float vitesseMax;
    public float amplitude;

    /// <summary>
    /// Stores the speed range and the amplitude angle under type LP_PR_PAN.
    /// </summary>
    public PresetPan(int mini, int maxi, float valMin, float valMax, float angle)
        : base(mini, maxi)
    {
        vitesseMin = valMin;
        vitesseMax = valMax;
        amplitude = angle;
        type = lpPresetType.LP_PR_PAN;
    }
}

internal class PresetTilt : Preset
{
    public PresetTilt() { }
    public PresetTilt(PresetTilt p)
    {
    }

    public float vitesseMin;
    public float vitesseMax;
    public float amplitude;

    /// <summary>
    /// The tilt movement code takes its amplitude from the fixture profile, not from this field.
    /// </summary>
    public PresetTilt(int mini, int maxi, float valMin, float valMax, float angle)
        : base(mini, maxi)
    {
        vitesseMin = valMin;
        vitesseMax = valMax;
        amplitude = angle;
        type = lpPresetType.LP_PR_TILT;
    }
}

internal class PresetVitesseMvt : Preset
{
    public PresetVitesseMvt() { }
    public PresetVitesseMvt(PresetVitesseMvt p)
    {
    }

    public float vitesseMin;
    public float vitesseMax;

    /// <summary>
    /// Only a speed range, under type LP_PR_SPEED.
    /// </summary>
    public PresetVitesseMvt(int mini, int maxi, float valMin, float valMax)
        : base(mini, maxi)
    {
        vitesseMin = valMin;
        vitesseMax = valMax;
        type = lpPresetType.LP_PR_SPEED;
    }
}

internal class PresetGoboShake : Preset
{
    public PresetGoboShake() { }
    public PresetGoboShake(PresetGoboShake p)
    {
    }

    public float vitesseMin;
    public float vitesseMax;
    public Transition variation;
    public string gobos;

    /// <summary>
    /// Leaves gobos null; the overload below also records a gobo path.
    /// </summary>
    public PresetGoboShake(int mini, int maxi, float valMin, float valMax, Transition progression)
        : base(mini, maxi)
    {
        vitesseMin = valMin;
        vitesseMax = valMax;
        variation = progression;
        type = lpPresetType.LP_PR_GOBO_SHAKE;
    }

    public PresetGoboShake(int mini, int maxi, float valMin, float valMax, string path, Transition progression)
        : base(mini, maxi)
    {
        gobos = path;
        vitesseMin = valMin;
        vitesseMax = valMax;
        variation = progression;
        type = lpPresetType.LP_PR_GOBO_SHAKE;
    }
}

internal class PresetPrisme : Preset
{
    public PresetPrisme() { }
    public PresetPrisme(PresetPrisme p)
    {
    }

    public enum placement
    {
        _Ligne,
        _Cercle
    }
    public int nbFaisceaux;
    public float angleX;
    public float angleZ;
    public placement forme;

    /// <summary>
    /// Beam count, the two angles and a line or circle layout, under type LP_PR_PRISM.
    /// </summary>
    public PresetPrisme(int mini, int maxi, int nb, float alphaX, float alphaZ, placement align)
        : base(mini, maxi)
    {
        nbFaisceaux = nb;
        angleX = alphaX;
        angleZ = alphaZ;
        forme = align;
        type = lpPresetType.LP_PR_PRISM;
    }
}

internal class PresetIris : Preset
{
    public PresetIris() { }
    public PresetIris(PresetIris p)
    {
    }

    public float ouvertureMin;
    public float ouvertureMax;
    public Transition variation;
    public Pulse pulsation;

    /// <summary>
    /// No pulse: pulsation is null. The overload below always adds one.
    /// </summary>
    public PresetIris(int mini, int maxi, float valMin, float valMax, Transition progression)
        : base(mini, maxi)
    {
        ouvertureMin = valMin;
        ouvertureMax = valMax;
        variation = progression;
        pulsation = null;
        type = lpPresetType.LP_PR_IRIS;
    }

    public PresetIris(int mini, int maxi, float valMin, float valMax, Transition progression, float vitMin, float vitMax)
        : base(mini, maxi)
    {
        ouvertureMin = valMin;
        ouvertureMax = valMax;
        variation = progression;
        pulsation = new Pulse(vitMin, vitMax);
        type = lpPresetType.LP_PR_IRIS;
    }
}

internal class PresetFrost : Preset
{
    public PresetFrost() { }
    public PresetFrost(PresetFrost p)
    {
    }

    public float intensiteMin;
    public float intensiteMax;
    public Transition variation;

    /// <summary>
    /// Intensity range and progression, under type LP_PR_FROST.
    /// </summary>
    public PresetFrost(int mini, int maxi, float valMin, float valMax, Transition progression)
        : base(mini, maxi)
    {
        intensiteMin = valMin;
        intensiteMax = valMax;
        variation = progression;
        type = lpPresetType.LP_PR_FROST;
    }
}

internal class PresetRotationPrisme : Preset
{
    public PresetRotationPrisme() { }
    public PresetRotationPrisme(PresetRotationPrisme p)
    {
    }

    public SensRotation sens;
    public float vitesseMin;
    public float vitesseMax;
    public bool indexation;

    /// <summary>
    /// Same fields as PresetRotationGobo, but typed LP_PR_PRISM_ROT.
    /// </summary>
    public PresetRotationPrisme(int mini, int maxi, SensRotation direction, float valMin, float valMax, bool index)
        : base(mini, maxi)
    {
        indexation = index;
        sens = direction;
        vitesseMin = valMin;
        vitesseMax = valMax;
        type = lpPresetType.LP_PR_PRISM_ROT;
    }
}

internal class PresetTrichromie : Preset
{
    public PresetTrichromie() { }

    public PresetTrichromie(PresetTrichromie p)
    {
    }
    public int couleurRouge;
    public int couleurVert;
    public int couleurBleu;
    public Transition variation;

    /// <summary>
    /// Integer component levels; the type is set to LP_PR_UNDEF, so branching on type does not
    /// single these presets out.
    /// </summary>
    public PresetTrichromie(int mini, int maxi, int Rouge, int Vert, int Bleu, Transition progression)
        : base(mini, maxi)
    {
        couleurRouge = Rouge;
        couleurVert = Vert;
        couleurBleu = Bleu;
        variation = progression;
        type = lpPresetType.LP_PR_UNDEF;
    }
}

internal class PresetQuadrichromieRGBA : Preset
{
    public PresetQuadrichromieRGBA() { }

    public PresetQuadrichromieRGBA(PresetQuadrichromieRGBA p)
    {
    }
    public int couleurRouge;
    public int couleurVert;
    public int couleurBleu;
    public int couleurAmbre;

    /// <summary>
    /// Like the three-colour preset with an amber level added, also typed LP_PR_UNDEF.
    /// </summary>
    public PresetQuadrichromieRGBA(int mini, int maxi, int Rouge, int Vert, int Bleu, int Ambre)
        : base(mini, maxi)
    {
        couleurRouge = Rouge;
        couleurVert = Vert;
        couleurBleu = Bleu;
        couleurAmbre = Ambre;
        type = lpPresetType.LP_PR_UNDEF;
    }
}

internal class PresetQuadrichromieRGBW : Preset
{
    public PresetQuadrichromieRGBW() { }

    public int couleurRouge;
    public int couleurVert;
    public int couleurBleu;
    public int couleurBlanc;

    /// <summary>
    /// Like the RGBA preset, with white in place of amber, also typed LP_PR_UNDEF.
    /// </summary>
    public PresetQuadrichromieRGBW(int mini, int maxi, int Rouge, int Vert, int Bleu, int Blanc)
        : base(mini, maxi)
    {
        couleurRouge = Rouge;
        couleurVert = Vert;
        couleurBleu = Bleu;
        couleurBlanc = Blanc;
        type = lpPresetType.LP_PR_UNDEF;
    }
}

internal class PresetZoom : Preset
{
    /// <summary>
    /// Both parameterless constructors set pulsation to null explicitly.
    /// </summary>
    public PresetZoom()
    {
        pulsation = null;
    }
    public PresetZoom(PresetZoom p)
    {
        pulsation = null;
    }
    public float angleMin;
    public float angleMax;
    public Transition variation;
    public Pulse pulsation;

    public PresetZoom(int mini, int maxi, float valMin, float valMax, Transition progression)
        : base(mini, maxi)
    {
        angleMin = valMin;
        angleMax = valMax;
        variation = progression;
        pulsation = null;
        type = lpPresetType.LP_PR_ZOOM;
    }

    public PresetZoom(int mini, int maxi, float valMin, float valMax, Transition progression, float vitMin, float vitMax)
        : base(mini, maxi)
    {
        angleMin = valMin;
        angleMax = valMax;
        variation = progression;
        // With _Lineaire and speeds 1 and 5, no Pulse is built: pulsation stays null and the
        // speeds are dropped.
        if (variation == Transition._Pulse)
        {
            pulsation = new Pulse(vitMin, vitMax);
        }
        type = lpPresetType.LP_PR_ZOOM;
    }
}

/// <summary>
/// Speed range for pulsing effects; the parameterless constructor gives 0..0.
/// </summary>
class Pulse
{
    public float vitesseMin;
    public float vitesseMax;

    public Pulse()
    {
        vitesseMin = 0;
        vitesseMax = 0;
    }
    public Pulse(float mini, float maxi)
    {
        vitesseMin = mini;
        vitesseMax = maxi;
    }
}
