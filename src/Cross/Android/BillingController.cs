using UnityEngine;
using ObveZa.MonoBehaviour.WWW.Json;

namespace Cross.Android
{
	/// <summary>
	/// Buys billingProductId from the phone's app store. A paid purchase is posted to the server
	/// with int01..int04 (set by the subclass before OnClickExecute) and then Success or Failure and
	/// Finally get the server call. An unpaid (cancelled) purchase, or one before Initialize, calls
	/// Failure(null) and Finally(null).
	/// </summary>
	public class BillingController : MonoBehaviour
	{
		[SerializeField]
		protected BillingProductId billingProductId;
		protected int? int01;
		protected int? int02;
		protected int? int03;
		protected int? int04;

		private int userId;
		private bool initialized;

		public void Initialize(int userId)
		{
			this.userId = userId;
			initialized = true;
		}

		public virtual void Success(JsonOperation jo)
		{
		}

		public virtual void Failure(JsonOperation jo)
		{
		}

		public virtual void Finally(JsonOperation jo)
		{
		}

		// For BuyButtonController, which cannot reach the protected method.
		internal void Execute()
		{
			OnClickExecute();
		}

		protected virtual void OnClickExecute()
		{
			if (!initialized) {
				Failure(null);
				Finally(null);
				return;
			}
			BillingProductId productId = billingProductId;
			Device.AppStore.Purchase(productId.ToString(), paid => {
				if (!paid) {
					Failure(null);
					Finally(null);
					return;
				}
				JsonManager.Create(Global.API + "insertUserPayment", Success, Failure, Finally,
					"device_id", Global.deviceId,
					"user_id", userId.ToString(),
					"product_id", productId.ToString(),
					"int01", Text(int01),
					"int02", Text(int02),
					"int03", Text(int03),
					"int04", Text(int04)
				).Start();
			});
		}

		private static string Text(int? value)
		{
			return value.HasValue ? value.Value.ToString() : "";
		}
	}
}
