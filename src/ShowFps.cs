using UnityEngine;

public class ShowFps : MonoBehaviour
{

    public ShowFps()
    {

    }
    // Use this for initialization
    private void Start()
    {

    }

    // Update is called once per frame
    private void Update()
    {

    }
}
