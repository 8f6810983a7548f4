using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A button that, when tapped, sends each entry's method with its string to the entry's object.
/// </summary>
public class TouchMessage : MonoBehaviour {

	//タップを受け付けるか
	public bool onClickFlag = true;

	public List<CountDown.SendObject> sendObjects = new List<CountDown.SendObject>();

	//NGUIから呼ばれる
	void OnClick() {
		if (!onClickFlag) {
			return;
		}
		for (int i = 0; i < sendObjects.Count; i++) {
			if (sendObjects[i] != null && sendObjects[i].sendObject != null) {
				sendObjects[i].sendObject.SendMessage(sendObjects[i].methodName, sendObjects[i].stringParam, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
