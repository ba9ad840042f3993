using UnityEngine;

public class ExportAnimationCurve : MonoBehaviour
{
	public AnimationCurve exportCurve;

	public void Start()
	{
		// Builds C# source text that recreates the curve, logged once at Start.
		string text = "new AnimationCurve( ";
		for (int i = 0; i < exportCurve.length; i++)
		{
			// Only each key's time and value are written, so tangents are not carried over.
			text += "new Keyframe(" + exportCurve[i].time + "f, " + exportCurve[i].value + "f)";
			// A comma goes only between keys, so an empty curve prints "new AnimationCurve(  ) ".
			if (i < exportCurve.length - 1)
			{
				text += ", ";
			}
		}
		text += " ) ";
		Debug.Log("AnimationCurve:");
		Debug.Log(text);
	}
}
