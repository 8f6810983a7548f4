using UnityEngine;

/// <summary>
/// An item slot of the ready window.
/// </summary>
public class StageItem : MonoBehaviour {

	public UILabel numLabel;
	public UISprite itemSprite;
	public UISprite lockSprite;
	public UISprite checkSprite;
	public BuyDiamondButton buyButton;
	//スキルの動作
	public bool update = true;
	public Collider collider;
}
