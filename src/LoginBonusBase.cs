/*
 * Holds one calendar cell's sprites and label for LoginBonus.
 */
using UnityEngine;

public class LoginBonusBase : MonoBehaviour {

	public UISprite		icon;
	public UISprite		frame;
	public UISprite		check;
	public UISprite		filter;
	public UILabel	desLabel;
}
