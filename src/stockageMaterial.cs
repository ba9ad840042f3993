using UnityEngine;

/// <summary>
/// Plain holder for one material's target, texture, UV and colour.
/// </summary>
public class stockageMaterial {

	public string target;
	public GameObject parent;
	public int indiceMat;
	public string nameTexture;
	public Vector2 uvTexture;
	public Color coul;
}
