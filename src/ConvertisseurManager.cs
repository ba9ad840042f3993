using UnityEngine;

//conversion des longueurs (metres <-> unitee d'affichage)
public class ConvertisseurManager : MonoBehaviour
{
    public enum TypeUnitee { _Metrique, _Pieds }

    public static TypeUnitee unitee = TypeUnitee._Metrique;

    //un pied = 0.3048 metre
    public const float metreParPied = 0.3048f;

    //valeur en metres -> texte dans l'unitee courante
    public static string Get(float metres, int decimals)
    {
        // Example in feet: 3 m with 2 decimals gives 3 / 0.3048 = "9.84".
        return DeConvert(metres).ToString("F" + decimals);
    }

    //valeur dans l'unitee courante -> metres
    public static float Convert(float valeur)
    {
        // Convert and DeConvert are inverses. In metric mode both return the value unchanged.
        if (unitee == TypeUnitee._Pieds)
        {
            return valeur * metreParPied;
        }
        return valeur;
    }

    //metres -> valeur dans l'unitee courante
    public static float DeConvert(float metres)
    {
        if (unitee == TypeUnitee._Pieds)
        {
            return metres / metreParPied;
        }
        return metres;
    }
}
