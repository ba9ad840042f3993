using UnityEngine;
using UnityEngine.UI;

// Un texte de l'interface traduit : sa clé dans le fichier des langues (LangueManager)
public class MyLocalization : MonoBehaviour
{
    public string cle;
    public Text texte;

    private void Awake()
    {
        if (texte == null)
        {
            texte = GetComponent<Text>();
        }
        if (string.IsNullOrEmpty(cle))
        {
            // With no key set, the text typed in the editor becomes the key.
            cle = texte.text;
        }
    }

    private void Start()
    {
        ReInit();
    }

    /// <summary>
    /// Public so the text can be refreshed after a language change.
    /// </summary>
    public void ReInit()
    {
        texte.text = LangueManager.get(cle);
    }
}
