/*
 * Helpers for truss placement. TrussAttach selects one orientation from its list by index.
 * TrussAuto records a target object and builds its hierarchy path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TrussAttach : MonoBehaviour {

    public List<trussSelected> ListeOrientation;

    public int index;

    public Vector3 angle = Vector3.zero;

    public trussSelected getTrussSelected() {
        // Returns null for any index outside the list.
        if (index >=0 && index < ListeOrientation.Count) return ListeOrientation[index];
        return null;
        
    }
    
    
}
public class TrussAuto : MonoBehaviour {
    public List<TrussAttach> ListeAttach;
    public int indexAttach;

    public GameObject target;
    public Vector3 indexForTarget = new Vector3(-1, -1, -1);
    public string path = string.Empty;
    public TypeTruss typeTruss;

    public enum TypeTruss
    {
        _Line,
        _Angle,
        _Cerce
    }

    /// <summary>
    /// Walks up the parents until one named LesObjets. Example: T1 under Group under LesObjets
    /// gives "LesObjets/Group/T1". If there is no target, it returns an empty string.
    /// </summary>
    public string getPath(){
        if (target == null) return string.Empty;
        string res = target.name;
        Transform t = target.transform.parent;
        while (t.name != "LesObjets")
        {
            res = t.name + "/" + res;
            t = t.transform.parent;
        }
        res = "LesObjets/" + res;
        return res;

    }

    /// <summary>
    /// Does the same walk as getPath() but for any object passed in.
    /// </summary>
    public string getPath(GameObject g)
    {
        if (g == null) return string.Empty;
       
        string res = g.name;
        Transform t = g.transform.parent;
        while (t.name != "LesObjets")
        {
            res = t.name + "/" + res;
            t = t.transform.parent;
        }
        res = "LesObjets/" + res;
        return res;

    }

    

    

}
