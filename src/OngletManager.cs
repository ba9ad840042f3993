/*
 * Two-tab switcher for the options panel: both click handlers call afficher, which shows one
 * panel, hides the other and swaps the two button tints.
 */
using UnityEngine;
using UnityEngine.UI;

//gestion des deux onglets du panel des options
public class OngletManager : MonoBehaviour
{
    public GameObject panel1;
    public GameObject panel2;
    public Image imageBouton1;
    public Image imageBouton2;
    public Color couleurActif = Color.white;
    public Color couleurInactif = new Color(0.6f, 0.6f, 0.6f, 1);

    public void clickButton1()
    {
        afficher(true);
    }

    public void clickButton2()
    {
        afficher(false);
    }

    /// <summary>
    /// premier true selects panel1; any null reference is skipped, so an unassigned field leaves
    /// that side untouched.
    /// </summary>
    void afficher(bool premier)
    {
        if (panel1 != null) panel1.SetActive(premier);
        if (panel2 != null) panel2.SetActive(!premier);
        if (imageBouton1 != null) imageBouton1.color = premier ? couleurActif : couleurInactif;
        if (imageBouton2 != null) imageBouton2.color = premier ? couleurInactif : couleurActif;
    }
}
