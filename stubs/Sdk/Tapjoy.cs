// Stand-in for the Tapjoy SDK's Tapjoy and TJPlacement (not the real SDK).
using System;
using UnityEngine;

namespace TapjoyUnity
{
	/// <summary>
	/// Connected from the start: each connect handler is told so as it is added. The currency
	/// balance is 0 until a test credits it.
	/// </summary>
	public static class Tapjoy
	{
		public const string CurrencyName = "Jewel";
		private static int balance;
		private static Action connectSuccess;

		public static event Action OnConnectSuccess {
			add { connectSuccess += value; value(); }
			remove { connectSuccess -= value; }
		}
		public static event Action OnConnectFailure;
		public static event Action<string, int> OnGetCurrencyBalanceResponse;
		public static event Action<string> OnGetCurrencyBalanceResponseFailure;
		public static event Action<string, int> OnSpendCurrencyResponse;
		public static event Action<string> OnSpendCurrencyResponseFailure;

		// Test hook: the offer wall earned this much currency.
		public static void Credit(int amount)
		{
			balance += amount;
		}

		public static int Balance {
			get { return balance; }
		}

		public static void GetCurrencyBalance()
		{
			if (OnGetCurrencyBalanceResponse != null) OnGetCurrencyBalanceResponse(CurrencyName, balance);
		}

		public static void SpendCurrency(int amount)
		{
			if (amount > balance) {
				if (OnSpendCurrencyResponseFailure != null) OnSpendCurrencyResponseFailure("Balance too low");
				return;
			}
			balance -= amount;
			if (OnSpendCurrencyResponse != null) OnSpendCurrencyResponse(CurrencyName, balance);
		}
	}

	/// <summary>
	/// A placement whose content is always ready; showing it opens and closes the wall at once.
	/// </summary>
	public class TJPlacement
	{
		public static event Action<TJPlacement> OnRequestSuccess;
		public static event Action<TJPlacement, string> OnRequestFailure;
		public static event Action<TJPlacement> OnContentShow;
		public static event Action<TJPlacement> OnContentDismiss;

		public readonly string name;

		private TJPlacement(string name)
		{
			this.name = name;
		}

		public static TJPlacement CreatePlacement(string placementName)
		{
			return new TJPlacement(placementName);
		}

		public void RequestContent()
		{
			if (OnRequestSuccess != null) OnRequestSuccess(this);
		}

		public bool IsContentReady()
		{
			return true;
		}

		public void ShowContent()
		{
			Debug.Log("Tapjoy shows " + name);
			if (OnContentShow != null) OnContentShow(this);
			if (OnContentDismiss != null) OnContentDismiss(this);
		}
	}
}
