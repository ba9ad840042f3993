/*
 * Loads a translation table from a semicolon-separated text asset into a static dictionary keyed
 * by the first column, reading the column that matches the current language, and serves lookups
 * through the static get. ChangeCurrentLangue switches the language, rebuilds the table and has
 * each active MyLocalization under the canvas re-initialise, while ChangeLangue only forwards the
 * choice to the menu bar. The enum values and the CSV column numbers are separate numberings,
 * joined by GetColonneCSV; getType turns an integer code or a French name back into the enum.
 */
using UnityEngine;
using System.Collections.Generic;

public class LangueManager : MonoBehaviour {
	public enum TypeLangue{_Francais = 1, _Anglais = 0, _Chinois = 11, _Japonais = 14, _Espagnol = 4, _Russe = 9,
    _Neerlandais=3, _Allemand=2, _Italien=5, _Portugais=15, _Koreen=13, _Polognais=8, _Tcheque=7, _Grec=10}
	/// <summary>
	/// Static so get works without an instance; while it is null, get returns an empty string.
	/// </summary>
	public static Dictionary<string, string> dico = null;
	private static Dictionary<string, int> oh;
	public TextAsset fichierCSV;
	/// <summary>
	/// Assigned only by ChangeCurrentLangue, as the enum value cast to int.
	/// </summary>
	public static int current;
	public TypeLangue currentLangue = TypeLangue._Francais;
	public MenuBarController menuBar;
    public GameObject canvasGao;

	void Awake(){
		dico = new Dictionary<string, string>();
		init();
    }

	public void init(){
		dico.Clear ();
		string[] donnees;
		donnees = fichierCSV.text.Split ("\n"[0]);
		
		// The loop stops one short of the end, so the last piece of the split is never read.
		for(int i = 0;i < donnees.Length - 1;i++){
			string[] d = donnees[i].Split(';');
			// Rows with too few fields for the current column are skipped, e.g. with French
			// (column 1) a row needs at least two fields.
			if (d.Length <= GetColonneCSV())
				continue;
			string cle = d[0];
			string traduction = d[GetColonneCSV()];//num col du csv svt la langue actuelle (currentlangue = 1)
			// Indexer assignment, so a repeated key keeps the translation from its last row
			// instead of throwing.
			dico[cle] = traduction;
		}
	}

	/// <summary>
	/// A missing key comes back unchanged, so untranslated text shows as its key.
	/// </summary>
	public static string get(string key){
		if (dico == null)
			return string.Empty;
		if(dico.ContainsKey(key)){
			return dico[key];
		}
		else{
			return key;
		}
	}

	public void ChangeLangue(TypeLangue type){
		// This method never assigns currentLangue itself; it only calls the menu bar handler for
		// the requested language.
		if (currentLangue == type)
			return;
		switch (type) {
		case TypeLangue._Francais:
                menuBar.ChangerLangueFrancais();
                break;
		case TypeLangue._Anglais:
                menuBar.ChangerLangueAnglais();
                break;
        case TypeLangue._Chinois:
                menuBar.ChangerLangueChinois();
			break;
        case TypeLangue._Japonais:
                menuBar.ChangerLangueJaponais();
			break;
        case TypeLangue._Russe:
                menuBar.ChangerLangueRusse();
			break;
        case TypeLangue._Neerlandais:
                menuBar.ChangerLangueNeerlandais();
			break;
        case TypeLangue._Allemand:
                menuBar.ChangerLangueAllemand();
			break;
        case TypeLangue._Italien:
                menuBar.ChangerLangueItalien();
			break;
        case TypeLangue._Portugais:
                menuBar.ChangerLanguePortugais();
			break;
        case TypeLangue._Polognais:
                menuBar.ChangerLanguePolognais();
			break;
        case TypeLangue._Tcheque:
                menuBar.ChangerLangueTcheque();
			break;
        case TypeLangue._Koreen:
                menuBar.ChangerLangueKoreen();
			break;
        case TypeLangue._Grec:
                menuBar.ChangerLangueGrec();
			break;
        case TypeLangue._Espagnol:
                menuBar.ChangerLangueEspagnol();
			break;
		// Reached only by integer values cast to the enum, since every named value has its own
		// case; these use the English handler.
		default:
                menuBar.ChangerLangueAnglais();
			break;
		}
	}

	/// <summary>
	/// Column 0 holds the key, so each language maps to a column from 1 up, e.g. _Allemand (enum 2)
	/// reads column 8 and any unmatched value reads column 2 like English.
	/// </summary>
	public int GetColonneCSV(){
        switch ((int)currentLangue) {
		case (int)TypeLangue._Anglais://Anglais
                return 2;
		case (int)TypeLangue._Francais://francais
                return 1;
		case (int)TypeLangue._Allemand://Allemand
			return 8;
		case (int)TypeLangue._Neerlandais://Neerlandais
			return 7;
		case (int)TypeLangue._Espagnol://Espagnol
			return 5;
		case (int)TypeLangue._Italien://Italien
			return 9;
		case (int)TypeLangue._Tcheque://Tcheque
			return 13;
		case (int)TypeLangue._Polognais://Polognais
			return 12;
		case (int)TypeLangue._Grec://Grec
			return 14;
        case (int)TypeLangue._Chinois://Chinois
        // The raw value 12, which has no enum name, reads the same column 3 as Chinese.
        case 12:
			return 3;
        case (int)TypeLangue._Koreen://Koreen
			return 11;
        case (int)TypeLangue._Russe://Russe
			return 6;
        case (int)TypeLangue._Japonais://Japonais
			return 4;
        case (int)TypeLangue._Portugais://Portugais
			return 10;
		default:
                return 2;
		}
	}

	/// <summary>
	/// The table is rebuilt before the MyLocalization components re-initialise, so anything they
	/// fetch through get already sees the new language.
	/// </summary>
	public void ChangeCurrentLangue(TypeLangue type){
		currentLangue = type;
		current = (int)type;
		init ();
		//for changing ingame lang ok
		MyLocalization[] tab = canvasGao.GetComponentsInChildren<MyLocalization>();
		foreach(MyLocalization loc in tab){
			loc.ReInit();
		}
	}

	/// <summary>
	/// Codes match the enum values, 12 also gives Chinese, and any other code, such as 6, gives
	/// English.
	/// </summary>
	public TypeLangue getType(int typ){
		switch (typ) {
		case 0:
			return  TypeLangue._Anglais;
		case 1:
			return TypeLangue._Francais;
		case 2:
			return TypeLangue._Allemand;
		case 3:
			return TypeLangue._Neerlandais;
		case 4:
			return TypeLangue._Espagnol;
		case 5:
			return TypeLangue._Italien;
		case 7:
			return TypeLangue._Tcheque;
		case 8:
			return TypeLangue._Polognais;
		case 9:
			return TypeLangue._Russe;
		case 10:
			return TypeLangue._Grec;
		case 11:
			return TypeLangue._Chinois;
		case 12:
			return TypeLangue._Chinois;
		case 13:
			return TypeLangue._Koreen;
		case 14:
			return TypeLangue._Japonais;
		case 15 :
			return TypeLangue._Portugais;
		default:
			return TypeLangue._Anglais;
		}
	}


    /// <summary>
    /// Matches exact, case-sensitive names; anything else gives English.
    /// </summary>
    public TypeLangue getType(string nom)
    {
        switch (nom)
        {
            case "Francais":
                return TypeLangue._Francais;
            case "Anglais":
                return TypeLangue._Anglais;
            case "Chinois":
                return TypeLangue._Chinois;
            case "Espagnol":
                return TypeLangue._Espagnol;
            case "Japonais":
                return TypeLangue._Japonais;
            case "Russe":
                return TypeLangue._Russe;
            case "Neerlandais":
                return TypeLangue._Neerlandais;
            case "Allemand":
                return TypeLangue._Allemand;
            case "Italien":
                return TypeLangue._Italien;
            case "Portugais":
                return TypeLangue._Portugais;
            case "Polognais":
                return TypeLangue._Polognais;
            case "Koreen":
                return TypeLangue._Koreen;
            case "Tcheque":
                return TypeLangue._Tcheque;
            case "Grec":
                return TypeLangue._Grec;
            default:
                return TypeLangue._Anglais;
        }
    }
}
