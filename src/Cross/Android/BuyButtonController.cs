using UnityEngine;

namespace Cross.Android
{
	/// <summary>
	/// The buy button of one store product: a tap starts the purchase through the BillingController
	/// on this object or the nearest one above it.
	/// </summary>
	public class BuyButtonController : MonoBehaviour
	{
		public string productIdentifier;

		void OnClick()
		{
			for (Transform t = transform; t != null; t = t.parent) {
				BillingController billing = t.GetComponent<BillingController>();
				if (billing != null) {
					billing.Execute();
					return;
				}
			}
		}
	}
}
