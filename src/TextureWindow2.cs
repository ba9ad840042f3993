/*
 * Window for importing textures and videos. Only ImporterTexture has a body.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleFileBrowser;

public class TextureWindow2 : MonoBehaviour {

    public OpenFileDialog2 gaoOpenFileDialog;
   
    public GameObject parent;
    public GameObject prefabTexture;

	// Use this for initialization
	void Start () {
	
	}
	
	public void Ouverture()
    {
        
    }

    public void Fermeture() {
    }

    public void reduireFenetre(int size) {
    }

    public void ajouterDossier() {
    }

    public  void ajouterTexture()
    {
       
    }

    public void ajouterVideo(string name) {
       
    }

    public void ImporterTexture() {
       // Restricts the file dialog to the listed image and video extensions before showing it.
       gaoOpenFileDialog.initExtension(new string[] { ".png", ".jpg", ".3gp", ".avi", ".flv", ".swf", ".m4v", ".mkv", ".ogg", ".mov", ".qt", ".webm", ".wmv" });

        gaoOpenFileDialog.gameObject.SetActive(true);

    }


   

}
