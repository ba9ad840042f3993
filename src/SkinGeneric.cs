using UnityEngine;
using UnityEngine.UI;

public class SkinGeneric : MonoBehaviour {

	// Use this for initialization
	void Awake () {
	
	}
	
	/// <summary>
	/// This is empty by default; panel skins override it to apply their colours and sprites.
	/// </summary>
	public virtual void ModifierSkin()
    {

    }
}
