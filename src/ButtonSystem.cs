/*
 * Stretches the scene list's buttons to the width of zone, which falls back to this object's
 * RectTransform; AddButton sizes a new button at once, and resize resizes all buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

// Les boutons de la liste de la scene : ils prennent la largeur de la fenetre
public class ButtonSystem : MonoBehaviour
{
    public List<Button> listeBoutons;
    public RectTransform zone;

    public void vider()
    {
        listeBoutons.Clear();
    }

    public void AddButton(Button bt)
    {
        listeBoutons.Add(bt);
        ajuster(bt);
    }

    public void resize()
    {
        // Destroyed buttons compare equal to null in Unity, so they are dropped before ajuster
        // reads their RectTransform.
        listeBoutons.RemoveAll(b => b == null);
        foreach (Button bt in listeBoutons)
        {
            ajuster(bt);
        }
    }

    void ajuster(Button bt)
    {
        if (zone == null)
        {
            zone = GetComponent<RectTransform>();
        }
        RectTransform rt = bt.GetComponent<RectTransform>();
        rt.sizeDelta = new Vector2(zone.sizeDelta.x, rt.sizeDelta.y);
    }
}
