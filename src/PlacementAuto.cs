/*
 * Lays out the selected objects through ObjectManager as a horizontal, vertical or depth line, a
 * circle, or a matrix. Each mode method sets placement to _undef, reconfigures labels, slider
 * ranges, field limits and panels, then stores its mode and asks for a layout. Sliders hold ten
 * times a value: modifierSlider1 and modifierSlider2 divide by ten into val1 and val2, then call
 * replacer, which dispatches on placement. Typed text goes back into the sliders through
 * ConvertisseurManager. In matrix mode, columns and rows are kept so that they cover the selected
 * count.
 */
using UnityEngine;using UnityEngine.UI;public class PlacementAuto:MonoBehaviour{public enum typePlacement{_AlignH,_AlignV,_AlignP,_Cercle,_Matrix,_undef};public GameObject gaoSize1;public InputField input1;public Text texte1;public Slider slider1;public InputFieldEvent fieldEvent1;public float increment1=1;public GameObject gaoSize2;public InputField input2;public Text texte2;public Slider slider2;public InputFieldEvent fieldEvent2;public float increment2=1;public ButtonEvent button2moins;public ButtonEvent button2plus;public Text nbColonneText;public Text nbLigneText;public InputField colonne;public InputField ligne;public InputFieldEvent fieldEventLig;public InputFieldEvent fieldEventCol;public GameObject gaoMatrix;public ObjectManager managerObjet;public ButtonEvent bouton2moinsmoins;public ButtonEvent bouton2plusplus;public bool bientotSphere;public typePlacement placement=typePlacement._undef;public float val1=1;public float val2=1;public int nbColonne=1;public int nbLigne=1;
/// <summary>
/// modifierSlider1 and modifierSlider2 skip replacer while placement is _undef, so slider changes
/// made here lay nothing out under the previous mode.
/// </summary>
public void horizontal(){placement=typePlacement._undef;texte1.text="Distance :";
// A slider value of 10 means a distance of 1.0, since modifierSlider1 divides by ten.
slider1.value=10.0f;
slider1.maxValue=100;
increment1=0.1f;
fieldEvent1.increment=0.1f;
fieldEvent1.valmax=10f;
fieldEvent1.valmin=0;
gaoSize1.SetActive(true);gaoSize2.SetActive(false);gaoMatrix.SetActive(false);bouton2moinsmoins.gameObject.SetActive(false);bouton2plusplus.gameObject.SetActive(false);
placement=typePlacement._AlignH;
managerObjet.PositionnerLigneH(val1);}public void vertical(){
placement=typePlacement._undef;texte1.text="Distance :";
slider1.value=10.0f;
slider1.maxValue=100;
increment1=0.1f;
fieldEvent1.increment=0.1f;
fieldEvent1.valmax=10f;
fieldEvent1.valmin=0;
gaoSize1.SetActive(true);gaoSize2.SetActive(false);gaoMatrix.SetActive(false);bouton2moinsmoins.gameObject.SetActive(false);bouton2plusplus.gameObject.SetActive(false);
placement=typePlacement._AlignV;
// ModifierInput2 checks bientotSphere to read its field without unit conversion; only cercle
// clears it.
managerObjet.PositionnerLigneV(val1);}public void profondeur(){bientotSphere=true;
placement=typePlacement._undef;texte1.text="Distance :";
slider1.value=10.0f;
slider1.maxValue=100;
increment1=0.1f;
fieldEvent1.increment=0.1f;
fieldEvent1.valmax=10f;
fieldEvent1.valmin=0;
gaoSize1.SetActive(true);gaoSize2.SetActive(false);gaoMatrix.SetActive(false);bouton2moinsmoins.gameObject.SetActive(false);bouton2plusplus.gameObject.SetActive(false);
placement=typePlacement._AlignP;
managerObjet.PositionnerLigneP(val1);}public void cercle(){bientotSphere=true;
placement=typePlacement._undef;texte1.text="Diamètre :";  texte2.text="Angle :";
slider1.value=10.0f;
slider1.maxValue=400;
increment1=0.1f;
// Slider 2 holds the angle in tenths of a degree, so 3600 is the full 360 put in input2.
slider2.maxValue=3600;
slider2.value=3600;
input2.text="360";
increment2=10;
fieldEvent1.valmax=40;//2R
fieldEvent1.valmin=0;
fieldEvent2.valmax=360;
fieldEvent2.valmin=0;
fieldEvent2.increment=10;
button2moins.incr=1;
button2plus.incr=1;
gaoSize1.SetActive(true);gaoSize2.SetActive(true);
gaoMatrix.SetActive(false);bouton2moinsmoins.gameObject.SetActive(false);bouton2plusplus.gameObject.SetActive(false);
placement=typePlacement._Cercle;
managerObjet.PositionnerCercle2(val1,val2,true);
// Cleared after the first circle layout; from then on the _Cercle mode alone selects the degree
// branch of ModifierInput2.
bientotSphere=false;
}public void matrix(){
placement=typePlacement._undef;texte1.text="Distance X :";texte2.text="Distance Y :";
increment1=0.1f;
increment2=0.1f;
fieldEvent1.valmax=10;
fieldEvent1.valmin=0;
fieldEvent1.increment=0.1f;
fieldEvent2.valmax=10;
fieldEvent2.valmin=0;
fieldEvent2.increment=0.1f;
button2moins.incr=0.01f;
button2plus.incr=0.01f;
bouton2moinsmoins.gameObject.SetActive(true);bouton2plusplus.gameObject.SetActive(true);
bouton2moinsmoins.incr=0.1f;
bouton2plusplus.incr=0.1f;
gaoSize1.SetActive(true);gaoSize2.SetActive(true);
gaoMatrix.SetActive(true);
// The starting grid is near square: for 10 objects √10≈3.16 gives 3 columns (rounded) and 4 rows
// (rounded up), 12 cells; for 2 objects it gives 1 column and 2 rows.
int nbSelectedObjets=managerObjet.getNbObjetsSelected();float nbmedian=Mathf.Sqrt(nbSelectedObjets);
int origNbColone=Mathf.RoundToInt(nbmedian);int origNbLigne=Mathf.CeilToInt(nbmedian);
// A non-negative id means an existing matrix: its stored grid and spacing replace the defaults,
// with the spacing times ten in slider units.
int idObjetMatrix=managerObjet.verifierMatrixLight();if(idObjetMatrix>=0){int indiceinfoObjetMatrix=managerObjet.getMatrixInfoIndex(idObjetMatrix);
origNbColone=managerObjet.MatriceManager[indiceinfoObjetMatrix].nbX;
origNbLigne=managerObjet.MatriceManager[indiceinfoObjetMatrix].nbY;
Debug.Log(" interX : "+(10.0f*managerObjet.MatriceManager[indiceinfoObjetMatrix].interDistX));
slider1.value=10.0f*managerObjet.MatriceManager[indiceinfoObjetMatrix].interDistX;slider2.value=10.0f*managerObjet.MatriceManager[indiceinfoObjetMatrix].interDistY;}else{slider1.value=10.0f;
slider2.value=10.0f;
}slider1.maxValue=ConvertisseurManager.DeConvert(100);
slider2.maxValue=ConvertisseurManager.DeConvert(100);
// Neither rows nor columns may exceed the selected count.
fieldEventLig.valmax=nbSelectedObjets;fieldEventCol.valmax=fieldEventLig.valmax;
colonne.text=origNbColone.ToString();ligne.text=origNbLigne.ToString();nbColonne=origNbColone;nbLigne=origNbLigne;
// ModifierInput1 ignores empty or unparsable text and clamps the number to the slider range mapped
// back through DeConvert and scaled by 0.1; a maxValue of 100 caps it at DeConvert(100)×0.1.
placement=typePlacement._Matrix;  managerObjet.positionnerMatrix(val1,val2,origNbColone,origNbLigne,true);}public void ModifierInput1(){if(input1.text.Length==0){return;}
// The slider is written, through Convert and times ten, only when res×10 differs from it by at
// least 0.01.
float res;if(!float.TryParse(input1.text,out res)){return;}if(res<ConvertisseurManager.DeConvert(slider1.minValue)*0.1f){res=ConvertisseurManager.DeConvert(slider1.minValue)*0.1f;}if(res>ConvertisseurManager.DeConvert(slider1.maxValue)*0.1f){res=ConvertisseurManager.DeConvert(slider1.maxValue)*0.1f;}if(!estProche(res*10,slider1.value)){slider1.value=ConvertisseurManager.Convert(res)*10;}
}public void ModifierInput2(){if(input2.text.Length==0){return;}float res2=0;bool valide=float.TryParse(input2.text,out res2);
// In circle mode, or while bientotSphere is set, the angle is taken without conversion: typing 450
// clamps to 3600×0.1 = 360 and sets the slider to 3600.
if(!bientotSphere&&!(placement==typePlacement._Cercle)){if(res2<ConvertisseurManager.DeConvert(slider2.minValue)*0.1f){res2=ConvertisseurManager.DeConvert(slider2.minValue)*0.1f;}if(res2>ConvertisseurManager.DeConvert(slider2.maxValue)*0.1f){res2=ConvertisseurManager.DeConvert(slider2.maxValue)*0.1f;}if(!estProche(res2*10,slider2.value)){slider2.value=ConvertisseurManager.Convert(res2)*10;}}else
{if(res2<slider2.minValue*0.1f){res2=slider2.minValue*0.1f;}if(res2>slider2.maxValue*0.1f){res2=slider2.maxValue*0.1f;}if(!estProche(res2*10,slider2.value)){slider2.value=res2*10;}
}
}public void ajouterSlider1(){float res=slider1.value;if(res<slider1.maxValue){res+=increment1;
slider1.value=res;}}public void retirerSlider1(){float res=slider1.value;if(res>slider1.minValue){res-=increment1;slider1.value=res;}}public void ajouterSlider1Plus(){float res=slider1.value;if(res<slider1.maxValue){res+=increment1*10;
slider1.value=res;}}public void retirerSlider1Plus(){float res=slider1.value;if(res>slider1.minValue){res-=increment1*10;slider1.value=res;}}public void ajouterSlider2(){float res=slider2.value;if(res<slider2.maxValue){res+=increment2;slider2.value=res;}}public void retirerSlider2(){float res=slider2.value;if(res>slider2.minValue){res-=increment2;slider2.value=res;}}public void ajouterSlider2Plus(){float res=slider2.value;if(res<slider2.maxValue){res+=increment2*10;slider2.value=res;}}public void retirerSlider2Plus(){float res=slider2.value;if(res>slider2.minValue){res-=increment2*10;slider2.value=res;}}public void modifierSlider1(){
// Input 1 shows val1 after DeConvert with two decimals, and replacer is asked to recentre, unlike
// from slider 2. In circle mode slider 2 shows whole degrees: 2755 gives val2 275.5 and the text
// 275.
if(slider1!=null){val1=(slider1.value*0.1f);input1.text=ConvertisseurManager.DeConvert(val1).ToString("0.00");if(!(placement==typePlacement._undef)){replacer(true);}}}public void modifierSlider2(){if(slider2!=null){val2=(slider2.value*0.1f);if(placement==typePlacement._Cercle){int res2=Mathf.FloorToInt(val2);input2.text=res2.ToString();}else{input2.text=ConvertisseurManager.DeConvert(val2).ToString("0.00");}if(!(placement==typePlacement._undef)){replacer();}
}
}public void ModifierColonneMatrix(){
// A typed count that is unparsable, not positive or above the selected count restores the previous
// one. Otherwise the other side is the ceiling of the count divided by it, so 10 objects in 4
// columns need 3 rows. Add buttons stop at the selected count and remove buttons at 1, and these
// changes lay out without centring.
int temp;if(!int.TryParse(colonne.text,out temp)){temp=0;}int nbSelectedObjets=managerObjet.getNbObjetsSelected();if(temp>0){if(temp<=nbSelectedObjets){nbColonne=temp;nbLigne=Mathf.CeilToInt((float)nbSelectedObjets/(float)nbColonne);ligne.text=nbLigne.ToString();managerObjet.positionnerMatrix(val1,val2,nbColonne,nbLigne,false);}else{colonne.text=nbColonne.ToString();}}else{colonne.text=nbColonne.ToString();}}public void ModifierLigneMatrix(){int temp;if(!int.TryParse(ligne.text,out temp)){temp=0;}int nbSelectedObjets=managerObjet.getNbObjetsSelected();if(temp>0){if(temp<=nbSelectedObjets){nbLigne=temp;nbColonne=Mathf.CeilToInt((float)nbSelectedObjets/(float)nbLigne);colonne.text=nbColonne.ToString();managerObjet.positionnerMatrix(val1,val2,nbColonne,nbLigne,false);}else{ligne.text=nbLigne.ToString();}}else{ligne.text=nbLigne.ToString();}}public void ajouterColonneMatrix(){int nbSelectedObjets=managerObjet.getNbObjetsSelected();if(nbColonne<nbSelectedObjets){nbColonne++;colonne.text=nbColonne.ToString();nbLigne=Mathf.CeilToInt((float)nbSelectedObjets/(float)nbColonne);ligne.text=nbLigne.ToString();managerObjet.positionnerMatrix(val1,val2,nbColonne,nbLigne,false);}}public void ajouterLigneMatrix(){int nbSelectedObjets=managerObjet.getNbObjetsSelected();if(nbLigne<nbSelectedObjets){nbLigne++;ligne.text=nbLigne.ToString();nbColonne=Mathf.CeilToInt((float)nbSelectedObjets/(float)nbLigne);colonne.text=nbColonne.ToString();managerObjet.positionnerMatrix(val1,val2,nbColonne,nbLigne,false);}}public void retirerColonneMatrix(){if(nbColonne>1){nbColonne--;colonne.text=nbColonne.ToString();int nbSelectedObjets=managerObjet.getNbObjetsSelected();nbLigne=Mathf.CeilToInt((float)nbSelectedObjets/(float)nbColonne);ligne.text=nbLigne.ToString();managerObjet.positionnerMatrix(val1,val2,nbColonne,nbLigne,false);}}public void retirerLigneMatrix(){if(nbLigne>1){nbLigne--;ligne.text=nbLigne.ToString();int nbSelectedObjets=managerObjet.getNbObjetsSelected();nbColonne=Mathf.CeilToInt((float)nbSelectedObjets/(float)nbLigne);colonne.text=nbColonne.ToString();managerObjet.positionnerMatrix(val1,val2,nbColonne,nbLigne,false);}}public void replacer(bool centrer=false){switch(placement){case typePlacement._AlignH:
managerObjet.PositionnerLigneH(val1);break;case typePlacement._AlignV:
managerObjet.PositionnerLigneV(val1);break;case typePlacement._AlignP:
managerObjet.PositionnerLigneP(val1);break;case typePlacement._Cercle:
managerObjet.PositionnerCercle2(val1,val2,centrer);
break;case typePlacement._Matrix:
managerObjet.positionnerMatrix(val1,val2,nbColonne,nbLigne,true);
break;default:break;}}
/// <summary>
/// True only when the values differ by strictly less than 0.01: 5.0 and 5.005 are close, 5.0 and
/// 5.02 are not.
/// </summary>
public bool estProche(float valeur1,float valeur2){float a=0.01f;if((valeur1-a)<valeur2&&(valeur1+a)>valeur2){return true;}return false;}
}
