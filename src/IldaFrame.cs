using System;
using System.Collections.Generic;
using System.Linq;

/******************************************************************************/

/******************************************************************************/

public class IldaFrame {
    public IldaFrame() {
        // The list field is initialized before the constructor body runs, so Clear acts on an
        // empty list here.
        Reset();
    }

    //reset the object
    public void Reset() {
        points.Clear();
    }

    //add a point to the frame
    public void AddPoint(IldaPoint point) {
        points.Add(point);
    }

    /******************************************************************************/
    /******************************************************************************/
    //get the number of points in the frame
    public int GetPointCount() {
        return points.Count;
    }

    //get a point by it's index
    public IldaPoint GetPoint(int point_index) {
        // Negative or past-the-end indexes return a new default point instead of throwing, so
        // callers cannot tell it from a stored one.
        if (point_index < 0)
            return new IldaPoint();
        if (point_index >= points.Count)
            return new IldaPoint();
        return points[point_index];
    }

    List<IldaPoint> points = new List<IldaPoint>();
}
