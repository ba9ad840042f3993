/*
 * Holds fixture descriptions as plain data. Profile records a fixture's type, channels, beam
 * layout and effects. Its named constructor allocates the three lists and the parameterless one
 * leaves them null, so AjouterChannel and GetIndexChanel need either the named constructor or
 * lists assigned first. Profile3D keeps per-fixture 3D display settings with defaults that copy
 * can overwrite from another instance.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Gère les caractéristiques d'un projecteur virtuel
/// </summary>
public class Profile {

	public string nomProfile;

	public string FilePath;

	public List<Effets> listeEffets;

	/// <summary>
	/// These values do not line up with lpFixtType below: LED is 3 here but 0 there, so converting
	/// one enum to the other through its integer gives the wrong type.
	/// </summary>
	public enum TypeProjecteur
	{
		_Lyre=0,
		_Scan = 1,
		_Trad=2,
		_Led=3,
		_Laser=4,
		_Autre=5
	}

	public int puissanceLampe = 5;

	public int nbCanaux;
	public TypeProjecteur type ;
	public int idMatrix = -1;	// index de la matrice dans le dmx
	/// <summary>
	/// Fixture type
	/// </summary>
	public enum lpFixtType
	{
		LP_FX_LED = 0,
		LP_FX_TRAD,
		LP_FX_SCAN,
		LP_FX_HEAD,
		LP_FX_LASER,
		LP_FX_OTHER
	};
	public lpFixtType fixtType;


	/// <summary>
	/// Equals the member count of lpFixtType.
	/// </summary>
	public const int LP_NB_FIXT_TYPE = 6;

	/// <summary>
	/// Shape type
	/// </summary>
	public enum lpShapeType{
		LP_SH_RECT=0,
		LP_SH_CIRCLE,
		LP_SH_HEXA,
		LP_SH_TRIANGLE
	}
	public lpShapeType shapeType;


	public int Picture;
	public int BeamOpening;
	public int AmpliPan;
	public int AmpliTilt;
	public int TimePan;
	public int TimeTilt;
	public Color laserColor;


	public float m_fBeamPosMaxX;
	public float m_fBeamPosMaxY;

	public List<Vector2> beamPosArray;

	public int nbLightX;
	public int nbLightY;

	public List<Channel> listeChannel ;
    public int nbChannel;
	public int sensRotation	= 1;



	public Profile(){

	}

    public Profile(string nom)
    {
        nomProfile = nom;
		listeEffets = new List<Effets> ();
		beamPosArray = new List<Vector2> ();
		listeChannel = new List<Channel> ();
    }

    /// <summary>
    /// Scans channels in list order and returns the first beam index of the first channel of this
    /// type that has at least one index. A matching channel with an empty index list is skipped,
    /// and -1 means no channel qualified.
    /// </summary>
    public int GetIndexChanel(lpChannelType type)
    {
        for (int i = 0; i < listeChannel.Count; i++)
        {
            if (listeChannel[i].type == type && listeChannel[i].listeIndexBeam.Count>0)
            {
                return listeChannel[i].listeIndexBeam[0];
            }
        }

        return -1;
    }

	// 3D
	public string typeObjet3D;
	public Vector3 size;
	public int dim;

	public int nbBeam;		// nb de beam X
	public int nbBeam3D;	// nb de beam pour la def du dispositif
	public int nbBeam3DY;	// nb de beam pour la def du dispositif en Y

	/// <summary>
	/// nbChannel counts only channels added through this method; it is not recomputed from
	/// listeChannel.
	/// </summary>
	public void AjouterChannel(Channel c)
    {
		listeChannel.Add (c);
        nbChannel++;
    }
}

/// <summary>
/// Classe pour les fixtures 3D  
/// </summary>
public class Profile3D
{
    public int BeamOpening;
    /// <summary>
    /// The amplitude and rotation fields are private and are read and written from outside through
    /// the Get/Set methods below.
    /// </summary>
    int AmpliPan;
    int AmpliTilt;
    public int TimePan;
    public int TimeTilt;
    int sensRotation ;
	public bool ParamValide;
    public int index;
    public string nomProfile;
	public bool shadow;
	public int puissanceLampe = 5;
	public Color gelatine = Color.white;

    public Profile3D()
    {
        ParamValide = false;
        BeamOpening = 12;
        AmpliPan = 180;
        AmpliTilt = 180;
        TimePan = 1000;
        TimeTilt = 1000;
		puissanceLampe = 5;
        nomProfile = "***";
		gelatine = Color.white;
		shadow = true;
		sensRotation = 1;
    }

    /// <summary>
    /// Copies every setting, the private ones included, except that this instance keeps its own
    /// name when the source still holds the "***" placeholder set by the constructor.
    /// </summary>
    public void copy(Profile3D p)
    {
        ParamValide = p.ParamValide;
        BeamOpening = p.BeamOpening;
        AmpliPan = p.AmpliPan;
        AmpliTilt = p.AmpliTilt;
        TimePan = p.TimePan;
        TimeTilt = p.TimeTilt;
        puissanceLampe = p.puissanceLampe;
        if (p.nomProfile != "***")
        {
            nomProfile = p.nomProfile;
        }
		gelatine = p.gelatine;
		shadow = p.shadow;
		sensRotation = p.sensRotation;
    }

    public void SetAmpliPan(int ampli)
    {
        AmpliPan = ampli;
    }

    public void SetAmpliTilt(int ampli)
    {
        AmpliTilt = ampli;
    }

    public void SetSensRotation(int sens)
    {
        sensRotation = sens;
    }

    public int GetAmpliPan()
    {
        return AmpliPan;
    }

    public int GetAmpliTilt()
    {
        return AmpliTilt;
    }
    public int GetSensRotation()
    {
        return sensRotation;

    }

}
