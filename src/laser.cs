/*
 * Each frame draws a green fan of debug lines from vertices[0] to vertices 1 through 4; vertices
 * starts as five zero vectors and is public, so it can be set in the Inspector.
 */
using UnityEngine;

public class laser : MonoBehaviour
{
    public Vector3 position;
    public Vector3 figure;
    public float width, height;
    public Vector3[] vertices = new Vector3[5];
    public void Start ()
    {
    }

    public void CreatePlan()
    {

    }

    public void CreateTriangle()
    {

    }

    public void CreateCarre()
    {

    }

    public void CreateCercle()
    {

    }

    // Update is called once per frame
    public void Update ()
	{
	    Debug.DrawLine(vertices[0], vertices[1], Color.green);
	    Debug.DrawLine(vertices[0], vertices[2], Color.green);
	    Debug.DrawLine(vertices[0], vertices[3], Color.green);
	    Debug.DrawLine(vertices[0], vertices[4], Color.green);

	}
}
