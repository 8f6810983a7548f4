/*
 * Static wrappers for requests to a REST backend. Each method packs its parameters as alternating
 * name and value strings and passes them, with optional success, failure and finally callbacks, to
 * JsonManager.Create. It starts the request at once and returns the operation so the caller can
 * track it. The calls cover updating and loading user status, recording Facebook data and
 * transferring a user to another device through change codes.
 */
using UnityEngine;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;

public static class Service
{
    public static JsonOperation UpdateUserStatus(System.Action<JsonOperation> success, System.Action<JsonOperation> failure, System.Action<JsonOperation> @finally,
                                                 string appVer, string deviceId, string country, string userName, int stage, double playTime, int eventstar, int star, int level, int tapPoints, int eventId,
                                                 int diamondNum, int coinNum, string userAchieve, string userEvent, string userDifficult, string userItems, bool notificationFlag, string comment, int catId, int bedId)
    {
        // A flat list of alternating names and values, so every Add of a name must be followed by
        // the Add of its value.
        var list = new List<string>();
        list.Add("app_ver");
        list.Add(appVer);
        list.Add("device_id");
        list.Add(deviceId);
        list.Add("country_code");
        list.Add(country);
        // user_name is left out entirely when the name is null or empty.
        if (string.IsNullOrEmpty(userName) == false)
        {
            list.Add("user_name");
            list.Add(userName);
        }
        list.Add("user_state01");
        list.Add(stage.ToString());
        list.Add("user_state02");
        // The cast truncates the seconds toward zero, so 12.9 is sent as "12".
        list.Add(((int)playTime).ToString());
        list.Add("user_state03");
        list.Add(eventstar.ToString());
        list.Add("user_state04");
        list.Add(star.ToString());
        list.Add("user_state05");
        list.Add(level.ToString());
        list.Add("user_state06");
        // This value comes from the save data and not from a parameter, so SaveData.instance must
        // already be set up.
        list.Add(SaveData.instance.oRMAccess.GetCollectionNum().ToString());
        list.Add("user_state07");
        list.Add(tapPoints.ToString());
        // user_state08 is sent only for a positive eventId, and 0 or a negative id omits it.
        if(eventId > 0)
        {
            list.Add("user_state08");
            list.Add(eventId.ToString());
        }
        list.Add("user_state10");
        list.Add(diamondNum.ToString());
        list.Add("user_state11");
        list.Add(coinNum.ToString());
        list.Add("user_achieve");
        list.Add(userAchieve);
        list.Add("user_event");
        list.Add(userEvent);
        list.Add("user_difficult");
        list.Add(userDifficult);
        list.Add("user_items");
        list.Add(userItems);
        list.Add("push_flag");
        // The flag goes out as "1" or "0".
        list.Add((notificationFlag ? "1": "0"));
        list.Add("comment");
        list.Add(comment);
        // catId is sent as icon_id and bedId as user_level, each only when it is positive.
        if(catId > 0)
        {
            list.Add("icon_id");
            list.Add(catId.ToString());
        }
        if(bedId > 0)
        {
            list.Add("user_level");
            list.Add(bedId.ToString());
        }

        // The array keeps the name and value order that the list was built in.
        var json = JsonManager.Create("https://api.example/SmartBowling_2Web/rest/user/updateUserStatus", success, failure, @finally, list.ToArray());
        json.Start();

        return json;
    }
    /// <summary>
    /// Sends only the device id and delete_flg "0" to the same endpoint as the full status update.
    /// </summary>
    public static JsonOperation UpdateUserStatusDeleteFlg(System.Action<JsonOperation> success, System.Action<JsonOperation> failure, System.Action<JsonOperation> @finally,
                                                 string deviceId )
    {
        var json = JsonManager.Create("https://api.example/SmartBowling_2Web/rest/user/updateUserStatus", success, failure, @finally,
                                      "device_id", deviceId,
                                      "delete_flg", "0"
                     );
        json.Start();

        return json;
    }

	/// <summary>
	/// Fetches the status for one device id, and the result reaches the caller through the
	/// callbacks.
	/// </summary>
	public static JsonOperation LoadUserStatusJewel12 (System.Action<JsonOperation> success, System.Action<JsonOperation> failure, System.Action<JsonOperation> @finally,
                                               string deviceId ) {
		var json = JsonManager.Create ("https://api.example/SmartBowling_2Web/rest/user/loadUserStatusJewel12d", success, failure, @finally,
		                              "device_id", deviceId
		                              );
		json.Start ();
        
		return json; 
	}
	
	/// <summary>
	/// Has no callbacks, so the caller can only inspect the returned operation. The integers are
	/// sent as decimal strings.
	/// </summary>
	public static JsonOperation InsertFacebook(string facebookId, string requestId, int int01, int int02, int int03, int int04, int int05, string string01, string string02, string string03, string string04, string string05) 	
	{
        var json = JsonManager.Create("https://api.example/SmartBowling_2Web/rest/facebook/insertFacebook",
                                      "facebook_id", facebookId,
                                      "request_id", requestId,
                                      "int01", int01.ToString(), "int02", int02.ToString(), "int03", int03.ToString(), "int04", int04.ToString(), "int05", int05.ToString(), "string01", string01, "string02", string02, "string03", string03, "string04", string04, "string05", string05
                     );
        json.Start();

        return json;
    }
	
	public static JsonOperation UpdateFacebookUser()
	{
		// Uses the signed-in Facebook id and an empty request id, with no callbacks.
		return UpdateFacebookUser(FB.UserId, string.Empty, null, null, null);
	}
	
	public static JsonOperation UpdateFacebookUser(string facebookId, string requestId, System.Action<JsonOperation> success, System.Action<JsonOperation> failure, System.Action<JsonOperation> @finally)
	{
        // Sends only the Facebook id and the request id, and the callbacks may be null, as the
        // overload above passes.
        var json = JsonManager.Create("https://api.example/SmartBowling_2Web/rest/facebook/updateFacebookUser", success, failure, @finally,
                                      "facebook_id", facebookId,
                                      "request_id", requestId
                     );
        json.Start();
        return json;
	}
	
	/*ユーザー引き継ぎ用*/
    public static JsonOperation DeviceLoadChangeCode(System.Action<JsonOperation> success, System.Action<JsonOperation> failure, System.Action<JsonOperation> @finally,
																		string deviceId) {
		// Requests a change code for the given device id.
		var json = JsonManager.Create ("https://api.example/SmartBowling_2Web/rest/device/loadChangeCode", success, failure, @finally,
		                              "device_id", deviceId		 
		                              );
		json.Start ();
		return json;
	}
	
    public static JsonOperation DeviceExecuteDeviceChange(System.Action<JsonOperation> success, System.Action<JsonOperation> failure, System.Action<JsonOperation> @finally,
																		string deviceId, string invitationCode, string changeCode) {
		// Sends the device id together with an invitation code and a change code.
		var json = JsonManager.Create ("https://api.example/SmartBowling_2Web/rest/device/executeDeviceChange", success, failure, @finally,
		                              "device_id", deviceId,
		                              "invitation_code", invitationCode,
		                              "change_code", changeCode
		                              );
		json.Start ();
		return json;
	}
}
