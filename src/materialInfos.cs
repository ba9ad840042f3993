/*
 * Panel for one material. init copies the texture and tiling into the UI, gives the shared
 * HSVPicker a starting colour, and wires the colour button and the picker's validate button.
 * ValiderCouleur writes the picked colour, with the picker's alpha, into pick.matt, shows an
 * opaque swatch, hides the picker and clears both buttons' listeners. UV edits act on texDrop.mat,
 * not on the material passed to init.
 */
using UnityEngine;
using UnityEngine.UI;

public class materialInfos:MonoBehaviour{public Slider sliderUV;public Button couleur;public RawImage textur;public DropTexture texDrop;public InputField inputU;public InputField inputV;public GameObject gaoSelect;public GizmoSelect gizmoSelect;public Color coul;
public Color tmpColor;private HSVPicker pick;public Button boutonValiderColor;
/// <summary>
/// Without a main texture the UV slider and fields keep their earlier values.
/// </summary>
public int indiceMaterial;public string targetMat;public Image imageColor;public ReglageScene sceneEnv;public void init(Material mat){if(mat.mainTexture!=null){sliderUV.value=mat.mainTextureScale.x;textur.texture=mat.mainTexture;inputU.text=mat.mainTextureScale.x.ToString();inputV.text=mat.mainTextureScale.y.ToString();}else{textur.texture=null;}
// The first default colour of gizmoSelect wins over the material colour, and initmaterial fills
// the list when it is empty.
if(gizmoSelect!=null){if(gizmoSelect.couleurParDefaut.Count==0){gizmoSelect.initmaterial();}tmpColor=gizmoSelect.couleurParDefaut[0];}else{tmpColor=mat.color;}
pick=ObjectManager.gColorPicker.GetComponent<HSVPicker>();pick.matt=mat;
// boutons
boutonValiderColor=pick.boutonValider;
pick.currentColor=tmpColor;  pick.UpdateInputs();
pick.bEnvironement=true;
pick.tmpColor=tmpColor;couleur.onClick.RemoveAllListeners();  couleur.onClick.AddListener(
()=>{pick.matt=mat;if(mat.name.Contains("Transparent")){pick.bshaderAlpha=true;}else{pick.bshaderAlpha=false;}pick.AssignColor(tmpColor);pick.tmpShader=mat.shader.name;});
// Listeners are removed before adding, so repeated init calls leave a single handler on the shared
// button.
boutonValiderColor=pick.boutonValider;boutonValiderColor.onClick.RemoveAllListeners();  boutonValiderColor.onClick.AddListener(
()=>{ValiderCouleur();});
}public void changerCouleur(){}public void ValiderCouleur(){Color tmpCoul=new Color(pick.currentColor.r,pick.currentColor.g,pick.currentColor.b,pick.alpha);pick.matt.color=tmpCoul;Color couleurOpaque=pick.currentColor;couleurOpaque.a=1.0f;imageColor.color=couleurOpaque;pick.gameObject.SetActive(false);// added to avoid artefacts appearing in material info
pick.matt=null;pick.boutonValider.onClick.RemoveAllListeners();// added to avoid artefacts appearing in material info
couleur.onClick.RemoveAllListeners();}public void modifierUV(){
// One slider sets both U and V, so the tiling stays uniform.
if(texDrop!=null&&texDrop.mat!=null){      texDrop.mat.mainTextureScale=new Vector2(sliderUV.value,sliderUV.value);
// ModifierUVInput changes the scale only when both fields are non-empty and parse.
inputU.text=sliderUV.value.ToString();inputV.text=sliderUV.value.ToString();}}public void retirerTexture(){texDrop.mat.mainTexture=null;textur.texture=null;ConfigManager.modifierScene();if(sceneEnv!=null){sceneEnv.retirerTexture(texDrop.mat.name);}}public void OnDisable(){if(ObjectManager.gColorPicker!=null){ObjectManager.gColorPicker.GetComponent<HSVPicker>().matt=null;if(boutonValiderColor!=null){boutonValiderColor.onClick.RemoveAllListeners();}couleur.onClick.RemoveAllListeners();}}public void ModifierUVInput(){if(inputU.text.Length==0||inputV.text.Length==0){return;}if(texDrop!=null&&texDrop.mat!=null){float U;float V;bool valideU=float.TryParse(inputU.text,out U);bool valideV=float.TryParse(inputV.text,out V);if(valideU&&valideV){texDrop.mat.mainTextureScale=new Vector2(U,V);}}}
}
