// Stand-in for the NGUI UI kit's UIInput and EventDelegate (not the real kit).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// A method of a component to call, as the kit's event lists hold it.
[System.Serializable]
public class EventDelegate
{
	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;

	public EventDelegate() { }

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	public void Execute()
	{
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return;
		MethodInfo method = mTarget.GetType().GetMethod(mMethodName,
			BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
		if (method != null) method.Invoke(mTarget, null);
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		// A copy, so a listener may change the list.
		foreach (EventDelegate del in list.ToArray()) {
			if (del != null) del.Execute();
		}
	}
}

public class UIInput : MonoBehaviour
{
	// The input whose listeners are being called.
	public static UIInput current;

	public List<EventDelegate> onChange = new List<EventDelegate>();
	// The label that shows the value (the default text while the value is empty).
	public UILabel label;

	[SerializeField] string mValue = "";
	[SerializeField] string mDefaultText = "";

	// A new value calls the onChange listeners with current set to this input.
	public string value
	{
		get { return mValue; }
		set
		{
			if (value == null) value = "";
			if (mValue == value) return;
			mValue = value;
			UpdateLabel();
			UIInput previous = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = previous;
		}
	}

	public string text
	{
		get { return value; }
		set { this.value = value; }
	}

	public string defaultText
	{
		get { return mDefaultText; }
		set { mDefaultText = value; UpdateLabel(); }
	}

	void UpdateLabel()
	{
		if (label != null) label.text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue;
	}
}
