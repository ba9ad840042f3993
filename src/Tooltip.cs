/*
 * On pointer enter, the shared tooltip panel gets either the localized text for texte or, when
 * dynamique, the RawImage texture name, and is brought to the front. A coroutine then waits 0.4 s,
 * places the panel at this object's position plus decal, shows it for 1 s and hides it. Pointer
 * exit or disabling during that run hides the panel and stops the coroutine. Start falls back to
 * ConfigManager.gaoTooltipSt; when no panel is found, pointer enter does nothing.
 */
using UnityEngine;using System.Collections;using UnityEngine.UI;using UnityEngine.EventSystems;public class Tooltip:MonoBehaviour,IPointerEnterHandler,IPointerExitHandler{public Text textTooltip;public string texte;public GameObject panelTooltip;public RectTransform tr;bool visible;public bool dynamique;public RawImage image;public Vector3 decal=new Vector3(20,-30,0);void Start(){if(panelTooltip==null){panelTooltip=ConfigManager.gaoTooltipSt;if(panelTooltip==null){Debug.Log("panelTooltip est null sur "+name);return;}}
if(tr==null){tr=panelTooltip.GetComponent<RectTransform>();}// par defaut
if(dynamique){image=GetComponent<RawImage>();
}if(textTooltip==null){textTooltip=panelTooltip.GetComponentInChildren<Text>();}}
public void OnPointerEnter(PointerEventData data){if(panelTooltip==null){return;}
if(!dynamique){textTooltip.text=LangueManager.get(texte);}
if(dynamique){if(image&&image.texture){textTooltip.text=image.texture.name;}}
// Started by name so that OnPointerExit and OnDisable can stop it with the same string.
tr.transform.SetAsLastSibling();StartCoroutine("tooltipActif");// ecrire tooltip si pas trop de passages successifs
}public IEnumerator tooltipActif(){visible=true;yield return new WaitForSeconds(0.4f);panelTooltip.transform.position=transform.position+decal;panelTooltip.SetActive(true);yield return new WaitForSeconds(1);panelTooltip.SetActive(false);visible=false;yield return null;}public void OnPointerExit(PointerEventData data){if(visible){panelTooltip.SetActive(false);visible=false;StopCoroutine("tooltipActif");}}public void OnDisable(){if(visible){panelTooltip.SetActive(false);visible=false;StopCoroutine("tooltipActif");
}}}
