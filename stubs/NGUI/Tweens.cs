// Stand-in for NGUI's tweens: while enabled, the factor runs from 0 to 1 over duration and each
// tween sets its value between from and to; at 1 the tween disables itself.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1;
	float factor;

	public void PlayForward() { enabled = true; }

	public void ResetToBeginning()
	{
		factor = 0;
		Sample(0);
	}

	/// <summary>
	/// The tween plays once, on Time.deltaTime only. It lacks NGUI's start delay, loop and
	/// ping-pong styles and unscaled time.
	/// </summary>
	void Update()
	{
		factor = Mathf.Clamp(factor + Time.deltaTime / duration, 0, 1);
		Sample(factor);
		if (factor >= 1) enabled = false;
	}

	protected abstract void Sample(float f);

	protected static Vector3 Lerp(Vector3 from, Vector3 to, float f) { return from + (to - from) * f; }
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float f) { transform.localPosition = Lerp(from, to, f); }
}

public class TweenScale : UITweener
{
	public Vector3 from = new Vector3(1, 1, 1), to = new Vector3(1, 1, 1);
	protected override void Sample(float f) { transform.localScale = Lerp(from, to, f); }
}

public class TweenRotation : UITweener
{
	public Vector3 from, to;
	/// <summary>
	/// This sets the world rotation, where NGUI's TweenRotation sets localRotation.
	/// </summary>
	protected override void Sample(float f) { transform.rotation = Quaternion.Euler(Lerp(from, to, f)); }
}

public class TweenColor : UITweener
{
	public Color from = new Color(1, 1, 1, 1), to = new Color(1, 1, 1, 1);

	protected override void Sample(float f)
	{
		GetComponent<UIWidget>().color = new Color(from.r + (to.r - from.r) * f, from.g + (to.g - from.g) * f,
			from.b + (to.b - from.b) * f, from.a + (to.a - from.a) * f);
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1, to = 1;
	protected override void Sample(float f) { GetComponent<UIWidget>().alpha = from + (to - from) * f; }
}
