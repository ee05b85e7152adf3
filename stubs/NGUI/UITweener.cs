// Stand-in for the UI library's tweens (NGUI): TweenPosition, TweenRotation and TweenScale. Each
// frame an enabled tween moves its transform from `from` toward `to` (or back) over duration
// seconds, 0 meaning at once; at the end it disables itself and runs onFinished. Setting
// enabled = true plays it on from where it stands.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate> ();
	float factor;
	float direction = 1f;

	void Update ()
	{
		factor += duration > 0 ? direction * Time.deltaTime / duration : direction;
		if (factor > 0f && factor < 1f) {
			Sample (factor);
			return;
		}
		factor = Mathf.Clamp01 (factor);
		Sample (factor);
		enabled = false;
		EventDelegate.Execute (onFinished);
	}

	public void PlayForward ()
	{
		direction = 1f;
		enabled = true;
	}

	public void PlayReverse ()
	{
		direction = -1f;
		enabled = true;
	}

	public void ResetToBeginning ()
	{
		factor = direction < 0 ? 1f : 0f;
		Sample (factor);
	}

	protected abstract void Sample (float at);
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	protected override void Sample (float at)
	{
		transform.localPosition = Vector3.Lerp (from, to, at);
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from, to;

	protected override void Sample (float at)
	{
		transform.localRotation = Quaternion.Euler (Vector3.Lerp (from, to, at));
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;

	protected override void Sample (float at)
	{
		transform.localScale = Vector3.Lerp (from, to, at);
	}
}
