using UnityEngine;
using UnityEngine.UI;

// Une ligne de la légende : le type de projecteur et son icone
public class InfosProjecteur : MonoBehaviour
{
    public Text texte;
    public Image image;

    /// <summary>
    /// Both texte and image must be assigned before this is called.
    /// </summary>
    public void init(string s, Sprite im)
    {
        texte.text = s;
        image.sprite = im;
    }
}
