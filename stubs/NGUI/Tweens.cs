// Stand-in for the NGUI UI kit's tweeners UITweener, TweenScale and TweenColor (not the real kit).
using System;
using System.Collections.Generic;
using UnityEngine;

// Runs from 0 to 1 over duration while enabled, then turns itself off and calls onFinished.
public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }

	public Method method = Method.Linear;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;
	float mDirection = 1f;

	protected void Update()
	{
		mFactor += (duration > 0f ? mDirection / duration : 1000f * mDirection) * Time.deltaTime;
		bool finished = duration <= 0f || mFactor > 1f || mFactor < 0f;
		mFactor = Mathf.Clamp01(mFactor);
		Sample(mFactor);
		if (finished) {
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	void Sample(float factor)
	{
		float val = factor;
		switch (method) {
		case Method.EaseIn: val = 1f - MathF.Sin(0.5f * MathF.PI * (1f - factor)); break;
		case Method.EaseOut: val = MathF.Sin(0.5f * MathF.PI * factor); break;
		case Method.EaseInOut: val = factor - MathF.Sin(factor * 2f * MathF.PI) / (2f * MathF.PI); break;
		}
		OnUpdate(val);
	}

	protected abstract void OnUpdate(float factor);

	// Back to the start value; the next play runs from there.
	public void ResetToBeginning()
	{
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor);
	}

	public void PlayForward()
	{
		mDirection = 1f;
		enabled = true;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor)
	{
		transform.localScale = from + (to - from) * factor;
	}
}

// Tweens the colour of the widget on its object.
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget == null) return;
		widget.color = new Color(from.r + (to.r - from.r) * factor, from.g + (to.g - from.g) * factor,
			from.b + (to.b - from.b) * factor, from.a + (to.a - from.a) * factor);
	}
}
