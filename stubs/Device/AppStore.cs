// Stand-in for the phone's app store billing (not a real store).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Device
{
	/// <summary>
	/// Every purchase answers unpaid (cancelled), unless a test has called PayNextPurchase first.
	/// </summary>
	public static class AppStore
	{
		public class Receipt
		{
			public string ProductId;
			public bool Paid;
		}

		// Every purchase asked for, in order.
		public static readonly List<Receipt> Purchases = new List<Receipt>();
		private static bool payNext;

		// Test hook: the next purchase is paid.
		public static void PayNextPurchase()
		{
			payNext = true;
		}

		public static void Purchase(string productId, Action<bool> done)
		{
			bool paid = payNext;
			payNext = false;
			Purchases.Add(new Receipt { ProductId = productId, Paid = paid });
			Debug.Log("App store purchase " + productId + (paid ? ": paid" : ": cancelled"));
			done(paid);
		}
	}
}
