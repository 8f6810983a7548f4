using UnityEngine;

/// <summary>
/// Shows or hides the banner object as the shop's banner setting says.
/// </summary>
public class BannerAdCheck : MonoBehaviour
{
	[SerializeField]
	private GameObject banner;

	public void Set()
	{
		GameObject target = banner != null ? banner : gameObject;
		target.SetActive(DiamondShop.BannerDisp);
	}
}
