/*
 * Keeps one Tapjoy offer-wall placement, created after the SDK connects, and turns Tapjoy currency
 * the player earns into diamonds. ShowWall shows the placement if its content is ready. Otherwise
 * it sets Show and requests content, and the request-success handler shows the wall once content
 * arrives. Showing content starts a new request at once, so the next opening can be immediate.
 * When the wall is dismissed the balance is fetched, and a positive balance is spent on Tapjoy,
 * added to the save data, announced to the player and logged to a web endpoint. The static flags
 * are shared by every instance and by outside callers that read Show.
 */
using UnityEngine;
using TapjoyUnity;

/// <summary>
/// Handles the Tapjoy offer wall placement and the currency exchange.
/// </summary>
public class TapjoyPlacement : MonoBehaviour {
	/// <summary>
	/// Null until HandleOnConnectSuccess runs; ShowWall does nothing while it is null.
	/// </summary>
	private static TJPlacement Placement;
	/// <summary>
	/// Set while a SpendCurrency call is pending and cleared only by the spend success response, so
	/// balance responses are ignored until then.
	/// </summary>
	private static bool Exchange;
	/// <summary>
	/// Set while a content request is in flight so overlapping requests are dropped; the request
	/// success and failure handlers clear it.
	/// </summary>
	private static bool Request;
	/// <summary>
	/// True when a caller asked for the wall before content was ready; the request success handler
	/// then shows the wall and clears the flag.
	/// </summary>
	public static bool Show;

	/// <summary>
	/// OnEnable callback sets up TapjoyPlacement delegates.
	/// </summary>
	void OnEnable () {
		// These are static events, so every handler added here must be removed in OnDisable or a
		// disabled object would keep receiving callbacks.
		Tapjoy.OnConnectSuccess += HandleOnConnectSuccess;
		Tapjoy.OnConnectFailure += HandleOnConnectFailure;
		Tapjoy.OnGetCurrencyBalanceResponse += HandleGetCurrencyBalanceResponse;
		Tapjoy.OnGetCurrencyBalanceResponseFailure += HandleGetCurrencyBalanceResponseFailure;
		Tapjoy.OnSpendCurrencyResponse += HandleSpendCurrencyResponse;
		Tapjoy.OnSpendCurrencyResponseFailure += HandleSpendCurrencyResponseFailure;

		TJPlacement.OnRequestSuccess += HandleOnRequestSuccess;
		TJPlacement.OnRequestFailure += HandleOnRequestFailure;
		TJPlacement.OnContentShow += HandleOnContentShow;
		TJPlacement.OnContentDismiss += HandleOnContentDismiss;
	}
	
	/// <summary>
	/// OnDisable callback removes TapjoyPlacement delegates.
	/// </summary>
	void OnDisable () {
		Tapjoy.OnConnectSuccess -= HandleOnConnectSuccess;
		Tapjoy.OnConnectFailure -= HandleOnConnectFailure;
		Tapjoy.OnGetCurrencyBalanceResponse -= HandleGetCurrencyBalanceResponse;
		Tapjoy.OnGetCurrencyBalanceResponseFailure -= HandleGetCurrencyBalanceResponseFailure;
		Tapjoy.OnSpendCurrencyResponse -= HandleSpendCurrencyResponse;
		Tapjoy.OnSpendCurrencyResponseFailure -= HandleSpendCurrencyResponseFailure;

		TJPlacement.OnRequestSuccess -= HandleOnRequestSuccess;
		TJPlacement.OnRequestFailure -= HandleOnRequestFailure;
		TJPlacement.OnContentShow -= HandleOnContentShow;
		TJPlacement.OnContentDismiss -= HandleOnContentDismiss;
	}

	#region TapjoyConnect APIs
	
	// To set a Tapjoy Connect callback for successful connection.
	void HandleOnConnectSuccess ()
	{
		// The placement exists only after a successful connect; before that ShowWall has nothing
		// to show.
		Placement = TJPlacement.CreatePlacement ("Insufficient Currency");
	}
	
	// To set a Tapjoy Connect callback for connection failure.
	void HandleOnConnectFailure ()
	{
	}

	private static void RequestContent () {
		if (Request) {
			return;
		}
		
		// Set before the request call, so a second caller during the request sees it as in flight.
		Request = true;
		
		// Make Tapjoy Placement Content request
		if (Placement != null) {
			Placement.RequestContent ();
		}
	}

	void HandleOnRequestSuccess (TJPlacement placement) {
		Request = false;
		// The wall is shown only when ShowWall asked for it; requests started by
		// HandleOnContentShow just preload.
		if (Show) {
			Show = false;
			ShowWall ();
		}
	}
	
	void HandleOnRequestFailure (TJPlacement placement, string error) {
		Request = false;
	}
	
	public static void ShowWall () {
		if (Placement != null) {
			if (Placement.IsContentReady ()) {
				Placement.ShowContent ();
			} else {
				Show = true;

				RequestContent ();
			}
		}
	}

	void HandleOnContentShow (TJPlacement placement) {
		Show = false;

		// Preloads the next content while the current content is on screen, so a later ShowWall
		// can show it at once.
		RequestContent ();
	}
	
	void HandleOnContentDismiss (TJPlacement placement) {
		// Dismissal is when offers may have been completed, so the balance is fetched here; its
		// response drives the exchange.
		Tapjoy.GetCurrencyBalance ();
	}
	
	// Callback implementation for the GetCurrencyBalance API
	public void HandleGetCurrencyBalanceResponse(string currencyName, int balance)
	{
		Debug.Log ("C#: HandleGetCurrencyBalanceResponse: currencyName: " + currencyName + ", balance: " + balance);

		ExchangeTapPointsToDiamond (balance);
	}
	
	// Callback implementation for the GetCurrencyBalance API when operation fails
	public void HandleGetCurrencyBalanceResponseFailure(string error)
	{
		Debug.Log ("C#: HandleGetCurrencyBalanceResponseFailure: " + error);
	}

	// タップポインを獲得したダイヤに変換する->獲得したタップポインを使用する
	private void ExchangeTapPointsToDiamond (int tapPoints) {
		// Drops a balance response that arrives while an earlier spend is still pending, so the
		// same points are not credited twice.
		if (Exchange) {
			return;
		}

		// A zero or negative balance credits nothing and leaves Exchange unset.
		if (tapPoints > 0) {
			Exchange = true;

			// Call the spend currency API
			Tapjoy.SpendCurrency (tapPoints);

			// Old totals are captured before the update so the log can send both before and after
			// values; for example, 50 points with 100 diamonds gives 150 diamonds, and both 100
			// and 150 are sent.
			int diamond = SaveData.instance.data.diamondPoint;
			int tap = SaveData.instance.data.tapJoyPoints;

			// Each point becomes one diamond, and tapJoyPoints keeps a running total of points
			// exchanged.
			SaveData.instance.data.diamondPoint += tapPoints;
			SaveData.instance.data.tapJoyPoints += tapPoints;
			SaveData.instance.Save ();

			MainManager.instance.OpenTapJoyMessage (tapPoints);

			ObveZa.MonoBehaviour.WWW.Json.JsonOperation aJo = ObveZa.MonoBehaviour.WWW.Json.JsonManager.Create (
				"https://lb2.server.example/SmartBowling_2Web/rest/history/insertUserAction",
				new string[] {
					"device_id", Global.deviceId,
					"action_state01", tapPoints.ToString (),
					"action_state02", diamond.ToString (),
					"action_state03", SaveData.instance.data.diamondPoint.ToString (),
					"user_state01", tap.ToString (),
					"user_state02", SaveData.instance.data.tapJoyPoints.ToString (),
					"action_category", "101",
					"app_ver", "1"
			});
			aJo.Start ();
		}
	}
	
	// Callback implementation for the SpendCurrency API
	public void HandleSpendCurrencyResponse(string currencyName, int balance)
	{
		Debug.Log ("C#: HandleSpendCurrencyResponse: currencyName: " + currencyName + ", balance: " + balance);

		// Lets the next balance response exchange again.
		Exchange = false;
	}
	
	// Callback implementation for the SpendCurrency API when operation fails
	public void HandleSpendCurrencyResponseFailure(string error)
	{
		Debug.Log ("C#: HandleSpendCurrencyResponseFailure: " + error);
	}
	#endregion
}
