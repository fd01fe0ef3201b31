/*
 * Tween coroutine that slides this object's world position to a target over a set time, optionally
 * shaped by a curve; the background scroller starts it for each spawned scenery object.
 */
using UnityEngine;
using System.Collections;

public class BackgroundItem : MonoBehaviour
{

	// Use this for initialization
	void Awake()
	{
		
	}
	
	void Start()
	{

	}
	
	public IEnumerator MoveFromCurrentToPoint(Vector3 destPoint, float time, AnimationCurve animCurve = null)
	{
		if (time <= 0)
		{
			this.transform.position = destPoint;
			yield break;
		}
		Vector3 startPoint = this.transform.position;
		float currentTime = 0;
		// The loop runs while elapsed time is within the duration, so the last frame can overshoot
		// (normTime 1.2), which Lerp clamps to destPoint.
		while (currentTime <= time)
		{
			currentTime += Time.deltaTime;
			float normTime = currentTime / time;
			if (animCurve != null)
				normTime = animCurve.Evaluate(normTime);
			Vector3 newPos = Vector3.Lerp(startPoint, destPoint, normTime);
			this.transform.position = newPos;
			yield return new WaitForEndOfFrame();
		}
	}
}
