/*
 * Drop target for textures dragged from a RawImage: the texture goes to the object material panel
 * when matinfos is set, otherwise to the environment material, then is shown in containerImage and
 * the scene is marked modified. While a drag is in progress, entering highlights the container and
 * leaving restores its colour.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// zone de depot d'une texture glissee depuis la fenetre des textures
public class DropTexture : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler
{
    public MaterialInfos2 matinfos;   // panneau materiau des objets
    public Material mat;              // materiau de l'environnement
    public RawImage containerImage;
    public Color highlightColor = Color.yellow;
    private Color normalColor = Color.white;

    public void OnEnable()
    {
        if (containerImage != null)
        {
            // The colour found at enable time is the one restored after a highlight.
            normalColor = containerImage.color;
        }
    }

    public void OnDrop(PointerEventData data)
    {
        if (data.pointerDrag == null)
        {
            return;
        }
        RawImage source = data.pointerDrag.GetComponent<RawImage>();
        // Drops that carry no RawImage texture are ignored and mark nothing as modified.
        if (source == null || source.texture == null)
        {
            return;
        }
        Texture tex = source.texture;
        if (matinfos != null)
        {
            matinfos.modifierTex(tex);
        }
        else if (mat != null)
        {
            mat.mainTexture = tex;
        }
        if (containerImage != null)
        {
            containerImage.texture = tex;
            // Clears the highlight set by OnPointerEnter.
            containerImage.color = normalColor;
        }
        ConfigManager.modifierScene();
    }

    public void OnPointerEnter(PointerEventData data)
    {
        if (data.pointerDrag != null && containerImage != null)
        {
            containerImage.color = highlightColor;
        }
    }

    public void OnPointerExit(PointerEventData data)
    {
        if (data.pointerDrag != null && containerImage != null)
        {
            containerImage.color = normalColor;
        }
    }
}
