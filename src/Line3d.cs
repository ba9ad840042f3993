 /*
  * Builds a flat ribbon mesh through a list of points. Each point becomes two vertices pushed
  * sideways from it, and each consecutive pair of points is joined by two triangles. A point
  * flagged newLine starts a separate strip. AddPoint lifts points slightly along their normal and
  * merges close ones, and Rebuild regenerates the whole mesh every frame while autoRebuild is set.
  * Reset must run before AddPoint, because it creates the point list and the mesh.
  */
 using UnityEngine;

using System;


using System.Collections.Generic;

 

[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]

public class Line3d : MonoBehaviour {

	private struct Point {

  		

    		public Vector3 position;

    		public Vector3 normal;

    		public float width;

    		public bool newLine;

 

    		public Point(Vector3 pos, Vector3 norm, float w, bool nLine){

       			position = pos;

        		normal = norm;

        		width = w;

        		newLine = nLine;

    		}

	}

 

 	public float normalOffset = .01f;

	public float additionalRandomOffset = .01f;

	/// <summary>
	/// If the last two stored points are closer than this, the next point overwrites the last one
	/// instead of being appended.
	/// </summary>
	public float minDistance = 0.5f;

	public float defaultWidth = .1f;

	public bool autoRebuild = true;

 	private MeshFilter meshFilter;

	private Mesh mesh;

	private List<Point> points;

 

 	void Start()

 	{

 		Reset();
 

 

	// Demo path: a point at the origin, then a closed 10 by 10 square at z = 10.
	AddPoint (new Vector3 (0, 0, 0), new Vector3 (0, 1, 0));
	AddPoint (new Vector3 (-5, -5, 10), new Vector3 (0, 1, 0));
	AddPoint (new Vector3 (-5, 5, 10), new Vector3 (0, 1, 0));
	AddPoint (new Vector3 (5, 5, 10), new Vector3 (0, 1, 0));
	AddPoint (new Vector3 (5, -5, 10), new Vector3 (0, 1, 0));
	AddPoint (new Vector3 (-5, -5, 10), new Vector3 (0, 1, 0));
 

 

	}

 

 	void Update()
 	{
 		if(autoRebuild){

    		Rebuild();

    		}


 	}

 	void Rebuild()

{

    // Point i gives vertices 2i and 2i+1. numTriangles counts six indices for each point not
    // flagged newLine and only sets the list capacity.
    Vector3[] vertices = new Vector3[points.Count*2];

    Vector3[] normals = new Vector3[points.Count*2];

    Vector2[] uv = new Vector2[points.Count*2];

    int numTriangles = 0;

    for(int i = 0;i < points.Count;i++)

    {

        if(!points[i].newLine) numTriangles += 6;

    }

    List<int> triangles = new List<int>(numTriangles);

    Vector3 nextDir; //This will point to the next point

    Vector3 offsetDir; //Direction to the vertices from the first point 

    int triangleStart = 0; //What triangle in this line segement we are on

    Point pointA, pointB; //Temps for lag storage.

    Point currentPoint = new Point(new Vector3(0, 0, 0), new Vector3(0, 0, 0), 1, false);

    Point lastPoint = currentPoint;

    pointA = pointB = currentPoint;

 

    //First we build the top and bottom vertice point by point.

    for(int i = 0;i < points.Count;i++)

    {

    // Sliding window: pointA is the previous point, lastPoint the one being emitted and
    // currentPoint the next. At the final point, currentPoint stays equal to lastPoint.
    if(i > 0) pointA = lastPoint;

    lastPoint = i == 0 ? points[i] : currentPoint;

    if(i < points.Count-1) currentPoint = points[i+1];

    bool lineComplete = (i == points.Count-1 || points[i+1].newLine);

 

    if(lastPoint.newLine) triangleStart = 0; 

    // A strip's first point uses the direction to the next point and its last point the direction
    // from the previous one. Inner points use the average of both.
    if(triangleStart == 0){

            nextDir = (currentPoint.position - (lastPoint.position)).normalized;

        }else if(lineComplete){

            nextDir = (lastPoint.position - (pointA.position)).normalized;

        }else{

            Vector3 nextD = (lastPoint.position - (pointA.position)).normalized;

            Vector3 currentD = (currentPoint.position - (lastPoint.position)).normalized;

            nextDir = (nextD + currentD)/2;

            // Width grows by 2/(dot+1) while the unnormalized average has length sqrt((1+dot)/2),
            // so the side offset becomes (width/2)/cos(half the bend); a 90-degree turn gives
            // about 1.41 times half the width. Point is a struct, so only this local copy changes.
            lastPoint.width = lastPoint.width*2/(Vector3.Dot(nextD, currentD) + 1);

        }

        offsetDir = Vector3.Cross((lastPoint.normal * (lastPoint.width/2)), nextDir);

        vertices[i*2] = lastPoint.position + offsetDir;

        vertices[i*2+1] = lastPoint.position - offsetDir;

        normals[i*2] = lastPoint.normal;

        normals[i*2+1] = lastPoint.normal;

        // v rises by one per point along a strip and restarts at 0 with each new strip.
        uv[i*2] = new Vector2(0,triangleStart);

        uv[i*2+1] = new Vector2(1,triangleStart);

        // Joins the previous vertex pair (2i-2, 2i-1) with this pair into two triangles. This is
        // skipped at a strip's first point.
        if(triangleStart > 0){

            triangles.Add((i*2)+1);

            triangles.Add((i*2));

            triangles.Add((i*2)-2);

            triangles.Add((i*2)-2);

            triangles.Add((i*2)-1);

            triangles.Add((i*2)+1);

        }

        triangleStart ++;

    }

    mesh.vertices = vertices;

    mesh.normals = normals;

    mesh.uv = uv;

   mesh.triangles = triangles.ToArray();

   mesh.RecalculateBounds();

}

	public void Reset()

{

    meshFilter = GetComponent<MeshFilter>();

    mesh = new Mesh();

    meshFilter.mesh = mesh;

    points = new List<Point>();

}

	public void AddPoint(Vector3 position, Vector3 normal)

{

    AddPoint(position, normal, defaultWidth);

}

	public void AddPoint(Vector3 position, Vector3 normal, float width)

{

    AddPoint(position, normal, width, false);

}

	public void AddPoint(Vector3 position, Vector3 normal, bool newLine)

{

    AddPoint(position, normal, defaultWidth, newLine);

}

	public void AddPoint(Vector3 position, Vector3 normal, float width, bool newLine)

{

    if(normal.sqrMagnitude != 1) normal.Normalize();

    // Lifts the point along its normal by normalOffset plus a random amount within half of
    // additionalRandomOffset either way. With both at .01, the lift is between .005 and .015.
    position += normal * (normalOffset - additionalRandomOffset/2 + UnityEngine.Random.Range(0, additionalRandomOffset));

    // Two newLine points in a row collapse into one, because the second replaces the first.
    if(newLine && points.Count > 0 && points[points.Count-1].newLine){

        points[points.Count-1] = new Point(position, normal, width, true);

    }else if(newLine){

        points.Add (new Point(position, normal, width, true));

    }else if(points.Count > 1 && !points[points.Count-1].newLine && (points[points.Count-2].position - points[points.Count-1].position).sqrMagnitude < minDistance * minDistance){

        // Compares squared lengths, so a minDistance of 0.5 is checked as 0.25.
        points[points.Count-1] = new Point(position, normal, width, false);

    }else{

        points.Add (new Point(position, normal, width, false));   

    }

} 
	
	
}
