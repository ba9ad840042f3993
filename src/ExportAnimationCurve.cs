using System;
using UnityEngine;

[Serializable]
public class ExportAnimationCurve : MonoBehaviour
{
	public AnimationCurve exportCurve = default(AnimationCurve);

	public ExportAnimationCurve()
	{
	}

	public virtual void Start()
	{
		string text = "new AnimationCurve( ";
		for (int i = 0; i < exportCurve.length; i++)
		{
			text = text + ("new Keyframe(" + exportCurve[i].time + "f, " + exportCurve[i].value + "f)");
			if (i < exportCurve.length - 1)
			{
				text = text + ", ";
			}
		}
		text = text + " ) ";
		Debug.Log("AnimationCurve:");
		Debug.Log(text);
	}

	public virtual void Main()
	{
	}
}
