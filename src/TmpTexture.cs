/*
 * Collects texture names; Awake creates a new list, so it always starts empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class TmpTexture : MonoBehaviour {

    public List<string> texName;
	// Use this for initialization
	public void Awake () {
        texName = new List<string>();
	}
	
    public void init(string name) {
        texName.Add(name);
    }
}
