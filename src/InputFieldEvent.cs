/*
 * Makes an InputField act as a numeric spinner. Turning the mouse wheel while the field has focus,
 * or calling the Plus/Moins methods, adds a step to the parsed text; accepted values are
 * reformatted and announced to target through SendMessage. In rotation mode the step goes to
 * managerObjet.rotate on one axis instead, and the text is left alone. Focus is set on click or
 * select and cleared on deselect or disable, and each of these also sets the static
 * MouseOrbit.lockWheel flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InputFieldEvent : MonoBehaviour, ISelectHandler,IPointerClickHandler,IDeselectHandler {
	public enum Tranformation
	{
		_Translation = 0,
		_Rotation = 1,
		_Scale = 2,
		_NonDefini = 3
	}
	public bool necessiteFocus = true; 
	public bool focus ;
	public InputField texteInput;
	public float valmin;
	public float increment=1.0f;
	public float increment2=5f;
	public float valmax=1.0f;
	public GameObject target;
	public string nomFonction;
	public int axe=0;
	public ObjectManager managerObjet;
	public Tranformation tr ;
	public int precision=2;
	// Use this for initialization
	void Start () {
		if (texteInput == null)
			texteInput = GetComponent<InputField> ();
	}
	void LateUpdate()
	{
		if ( focus) {
			// GetAxis returns 0 while the wheel is still; a notch of 0.1 with increment 1 adds 0.1
			// * 1 * 10 = 1.
			float val = Input.GetAxis ("Mouse ScrollWheel");
			if (val != 0 && focus) {
				affecterValeur2 (val * increment*10);
			}
		}
	}
	public void affecterValeur2(float val)
	{
		
		// Rotation applies the step as a delta; axe values other than 0, 1 or 2 rotate nothing but
		// still flag the gizmo for update.
		if (tr == Tranformation._Rotation)
		{
			//rotation uniquement
			if (axe == 0)
				managerObjet.rotate (new Vector3 (val, 0, 0));
			if (axe == 1) {
				
				managerObjet.rotate (new Vector3 (0, val, 0));
			}
			if (axe == 2)
				managerObjet.rotate (new Vector3 (0, 0, val));
			
			managerObjet.gizmoControl.necessiteUpdate = true;
		}
		else if (tr == Tranformation._Translation)// Tranformation.deplacement
		{
			
			affecterValeur(val);
		}
		else if (tr == Tranformation._Scale)// Tranformation.Scale
		{
			
			affecterValeur(val);
		}
		else
		{
			
			affecterValeur(val);
		}
	}
	public void affecterValeur(float val)
	{	
		float valeur = 0;
		bool ret = float.TryParse (texteInput.text, out valeur);
		if (ret) {
			valeur = valeur + val;
			// Out-of-range results are dropped, not clamped: with valmin 0, valmax 1 and text
			// 0.95, a step of 0.1 gives 1.05 and the text stays 0.95.
			if (valeur<=valmax && valeur >= valmin) 
			{
				// Any precision other than 1 or 2 formats the value as a rounded whole number.
				string strPrec = "0";
				if (precision==1)
					strPrec = "0.0";
				else if (precision==2)
					strPrec = "0.00";
				
				texteInput.text = valeur.ToString (strPrec);
				if (target)
					target.SendMessage (nomFonction);	
			}
		}else{
			Debug.Log(" texteInput.value n'est pas un float "+texteInput.text);
		}	
	}

	public void OnPointerClick(PointerEventData data)
	{
		DeselectionnerAll.forFocus = this;
		focus = true;
		MouseOrbit.lockWheel = true;
	}
	public void OnSelect(BaseEventData data)
	{
		DeselectionnerAll.forFocus = this;
		focus = true;
		MouseOrbit.lockWheel = true;
	}
	public void OnDeselect(BaseEventData eventData)
	{
		focus = false;
		MouseOrbit.lockWheel = false;
	}
	public void OnDisable()
	{
		focus = false;
		MouseOrbit.lockWheel = false;
	}
	public void Plus()
	{
		necessiteFocus = false;
		affecterValeur2 (increment);
		necessiteFocus = true;
	}
	public void Moins()
	{
		necessiteFocus = false;
		affecterValeur2 (-increment);
		necessiteFocus = true;
	}
	public void PlusPLus()
	{
		necessiteFocus = false;
		affecterValeur2 (increment2);
		necessiteFocus = true;
	}
	public void MoinsMoins()
	{
		necessiteFocus = false;
		affecterValeur2 (-increment2);
		necessiteFocus = true;
	}
	public void Plus(float incr)
	{
		necessiteFocus = false;
		affecterValeur2 (incr);
		necessiteFocus = true;
	}
	public void Moins(float incr)
	{
		necessiteFocus = false;
		affecterValeur2 (-incr);
		necessiteFocus = true;
	}
}
