using UnityEngine;
using UnityEngine.UI;

// ajuste la taille de la barre de scroll au contenu de la liste
public class ResizeScrollBar : MonoBehaviour
{
    public RectTransform contenu;   // la liste qui grandit
    public RectTransform fenetre;   // la zone visible
    public Scrollbar barre;

    public void refresh()
    {
        if (contenu == null || fenetre == null || barre == null)
        {
            return;
        }
        float hContenu = contenu.sizeDelta.y;
        float hFenetre = fenetre.rect.height;
        // Content that fits, including zero height, hides the bar; this also keeps the division
        // below from using zero.
        if (hContenu <= hFenetre || hContenu <= 0)
        {
            barre.size = 1;
            barre.value = 1;
            barre.gameObject.SetActive(false);
        }
        else
        {
            barre.gameObject.SetActive(true);
            // Thumb size is the visible fraction: 200 / 800 gives 0.25.
            barre.size = hFenetre / hContenu;
        }
    }
}
