// Stand-in for the iTween tweening library (not the real library).
using System;
using System.Collections;
using UnityEngine;

// Each call adds an iTween component to the target, which tweens its transform over "time"
// seconds (default 1) with "easetype" (default easeOutExpo), then sends "oncomplete" to
// "oncompletetarget" (default: the target) and removes itself.
public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutExpo, easeInOutCubic, easeInBounce, easeOutBounce, easeInOutBack }

	string type;
	Hashtable args;
	bool isLocal;
	float time = 1f;
	EaseType easeType = EaseType.easeOutExpo;
	float runningTime;
	bool started;
	bool stopped;
	Vector3 from;
	Vector3 to;

	public static Hashtable Hash(params object[] args)
	{
		if (args.Length % 2 != 0) {
			Debug.LogError("Tween Error: Hash requires an even number of arguments!");
			return null;
		}
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i < args.Length; i += 2) {
			table.Add(args[i], args[i + 1]);
		}
		return table;
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "scale");
	}

	// Jumps to the given scale and tweens back to the current one.
	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		LaunchFrom(target, args, "scale");
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "position");
	}

	// Jumps to the given position and tweens back to the current one.
	public static void MoveFrom(GameObject target, Hashtable args)
	{
		LaunchFrom(target, args, "position");
	}

	// Euler angles in degrees; each axis takes the shorter way round, as iTween does.
	public static void RotateTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "rotation");
	}

	// A new tween of one kind replaces the one running on the same object.
	static iTween Launch(GameObject target, Hashtable args, string type)
	{
		foreach (Component c in target.components) {
			if (c is iTween other && other.type == type && !other.stopped) {
				other.Stop();
			}
		}

		iTween tween = target.AddComponent<iTween>();
		tween.type = type;
		tween.args = new Hashtable(args);
		if (args.Contains("islocal")) tween.isLocal = (bool)args["islocal"];
		if (args.Contains("time")) tween.time = Convert.ToSingle(args["time"]);
		if (args.Contains("easetype")) tween.easeType = (EaseType)args["easetype"];
		return tween;
	}

	static void LaunchFrom(GameObject target, Hashtable args, string type)
	{
		iTween tween = Launch(target, args, type);
		Vector3 current = tween.Get();
		tween.Set(Target(tween.args, type, current));
		tween.args.Remove("x"); tween.args.Remove("y"); tween.args.Remove("z");
		tween.args[type] = current;
	}

	// The value under key (a Vector3), else current with any of "x", "y", "z" put in.
	static Vector3 Target(Hashtable args, string key, Vector3 current)
	{
		if (args.Contains(key)) return (Vector3)args[key];
		if (args.Contains("x")) current.x = Convert.ToSingle(args["x"]);
		if (args.Contains("y")) current.y = Convert.ToSingle(args["y"]);
		if (args.Contains("z")) current.z = Convert.ToSingle(args["z"]);
		return current;
	}

	void Stop()
	{
		stopped = true;
		Destroy(this);
	}

	void Update()
	{
		if (stopped) return;
		if (args == null) {
			Stop();
			return;
		}
		if (!started) {
			started = true;
			from = Get();
			to = Target(args, type, from);
			if (type == "rotation") {
				to = new Vector3(Shortest(from.x, to.x), Shortest(from.y, to.y), Shortest(from.z, to.z));
			}
		}

		runningTime += Time.deltaTime;
		if (time <= 0f || runningTime >= time) {
			Set(to);
			Complete();
			return;
		}
		Set(from + (to - from) * Ease(easeType, runningTime / time));
	}

	void Complete()
	{
		Stop();
		if (!args.Contains("oncomplete")) return;
		GameObject receiver = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
		if (receiver == null) return;
		receiver.SendMessage((string)args["oncomplete"], args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
	}

	Vector3 Get()
	{
		switch (type) {
		case "scale": return transform.localScale;
		case "rotation": return transform.localEulerAngles;
		default: return isLocal ? transform.localPosition : transform.position;
		}
	}

	void Set(Vector3 value)
	{
		switch (type) {
		case "scale": transform.localScale = value; break;
		case "rotation": transform.localEulerAngles = value; break;
		default:
			if (isLocal) transform.localPosition = value; else transform.position = value;
			break;
		}
	}

	// The end angle reached from start the shorter way round (for a difference beyond 180 degrees).
	static float Shortest(float start, float end)
	{
		if (end - start < -180f) return start + (360f - start) + end;
		if (end - start > 180f) return start - ((360f - end) + start);
		return end;
	}

	static float Ease(EaseType ease, float t)
	{
		switch (ease) {
		case EaseType.linear:
			return t;
		case EaseType.easeOutExpo:
			return 1f - MathF.Pow(2f, -10f * t);
		case EaseType.easeInOutCubic:
			return t < 0.5f ? 4f * t * t * t : 1f + 4f * (t - 1f) * (t - 1f) * (t - 1f);
		case EaseType.easeInBounce:
			return 1f - OutBounce(1f - t);
		case EaseType.easeOutBounce:
			return OutBounce(t);
		case EaseType.easeInOutBack:
			float s = 1.70158f * 1.525f;
			float u = t * 2f;
			if (u < 1f) return 0.5f * (u * u * ((s + 1f) * u - s));
			u -= 2f;
			return 0.5f * (u * u * ((s + 1f) * u + s) + 2f);
		}
		return t;
	}

	static float OutBounce(float t)
	{
		if (t < 1f / 2.75f) return 7.5625f * t * t;
		if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}
}
