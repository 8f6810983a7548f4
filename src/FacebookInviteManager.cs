using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The friend invite window: friends are ticked up to selectMax, then invited.
/// </summary>
public class FacebookInviteManager : MonoBehaviour {

	public MessageWindow inviteWindow;
	//一度に招待できる人数
	public int selectMax = 50;
	public List<FacebookInviteButton> selectList = new List<FacebookInviteButton>();

	/// <summary>
	/// check is the button's state before the tap. Unticking is always accepted; ticking only
	/// while fewer than selectMax are ticked. Returns whether the tick may flip.
	/// </summary>
	public bool SetDecision(FacebookInviteButton button, bool check) {
		if (check) {
			selectList.Remove(button);
			return true;
		}
		if (selectList.Count >= selectMax) {
			return false;
		}
		selectList.Add(button);
		return true;
	}

	//ステージのプレイロック解除用に招待ウィンドウを開く
	public void OpenFacebookInviteWindowStagePlayLock() {
		inviteWindow.Open();
	}
}
