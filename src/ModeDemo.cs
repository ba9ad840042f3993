/*
 * Shows a panel briefly each time it is enabled: it moves to the end of its siblings, ignores
 * clicks for 0.8 s, then closes on a left click or by itself 3 s later.
 */
using UnityEngine;
using System.Collections;

public class ModeDemo : MonoBehaviour
{
    private bool encours;
    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
        // Reset on every enable so clicks during the first 0.8 s are ignored.
        encours = false;
        transform.SetAsLastSibling();
        StartCoroutine("patienter");

    }

    // Update is called once per frame
    void Update()
    {
        if (encours)
        {
            if (Input.GetMouseButtonDown(0))
            {
                this.gameObject.SetActive(false);
            }
        }
    }

    public IEnumerator patienter()
    {
        yield return new WaitForSeconds(0.8f);
        encours = true;
        yield return new WaitForSeconds(3);

		if( this.gameObject.activeSelf )
		{
	        this.gameObject.SetActive(false);
		}
        yield return null;
    }
}
