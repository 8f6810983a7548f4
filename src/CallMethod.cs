using UnityEngine;

/// <summary>
/// A stored call: Send calls methodName on target, with param unless it is empty.
/// </summary>
[System.Serializable]
public class CallMethod {

	public GameObject target;
	public string methodName;
	public string param;

	public CallMethod() {
	}

	public CallMethod(GameObject target, string methodName, string param) {
		this.target = target;
		this.methodName = methodName;
		this.param = param;
	}

	public void Send() {
		if (target == null) {
			return;
		}
		// An empty param means a call without an argument, so overloads taking none are chosen.
		if (string.IsNullOrEmpty(param)) {
			target.SendMessage(methodName);
		} else {
			target.SendMessage(methodName, param, SendMessageOptions.DontRequireReceiver);
		}
	}
}
