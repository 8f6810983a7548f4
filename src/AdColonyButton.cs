using UnityEngine;

/// <summary>
/// Adds hearts when an AdColony video or V4VC reward completes, reports each gain to the server,
/// and grants the item once the heart count reaches DiamondShop.UnityAdsHeartMaxNum.
/// </summary>
public class AdColonyButton : MonoBehaviour
{
    void Start()
    {
        /// AdColony will call the delegates when videos are finished or when V4VC rewards are granted.
        AdColony.OnVideoFinished = OnVideoFinished;
        // Plain assignment replaces any handler set earlier, so whichever Start runs last receives
        // the callbacks.
        AdColony.OnV4VCResult = OnV4VCResult;
    }

    /// <summary>
    /// Only checks the V4VC zone. When no ad is ready, nothing is shown and the player gets only a
    /// log line.
    /// </summary>
    public void PlayAVideo()
    {
        /// This time lets check if V4VC ad is available.
        if (AdColony.IsV4VCAvailable(AdColonyManager.ZoneId))
            AdColony.ShowV4VC(false, AdColonyManager.ZoneId); // Passing false as the first argument means that we dont want to show a prompt popup.
        else
            Debug.Log("Video Not Available");
    }

    /// Called when a video ad which is not V4VC is finished. Example video would be a pre-roll video when starting an app.
    void OnVideoFinished(bool ad_was_shown)
    {
        // The heart is added before the report is built, so action_state02 carries the new total.
        // For example, 2 hearts become 3 and "3" is sent.
        if (ad_was_shown)
        {
			// ハート加算
			SaveData.instance.data.unityAdsHeartNum++;

            // ユーザデータ登録
            ObveZa.MonoBehaviour.WWW.Json.JsonOperation jo = ObveZa.MonoBehaviour.WWW.Json.JsonManager.Create
            (
                "https://api.example/SmartBowling_2Web/rest/history/insertUserAction"
                , new string[]{
                    "device_id", Global.deviceId,
                    "action_state01", DiamondShop.UnityAdsHeartMaxNum.ToString(),
                    "action_state02", SaveData.instance.data.unityAdsHeartNum.ToString(),
                    "action_state03", SaveData.instance.data.chancePoint.ToString(),
                    "user_state01", DiamondShop.UnityAdsDailyDispNum.ToString(),
                    "user_state02", (SaveData.instance.data.unityAdsDaily + 1).ToString(),
                    "user_state03", SaveData.instance.data.diamondPoint.ToString(),
                    "action_category", "107",
                    "app_ver", "1"
			});
            // user_state02 reports unityAdsDaily + 1 without storing it. The saved daily count is
            // not changed here.
            jo.Start();

            // ハート最大数に到達
            if (DiamondShop.UnityAdsHeartMaxNum <= SaveData.instance.data.unityAdsHeartNum)
            {
                // ボールを取得する
                UnityAdsButton.instance.GetItem();
            }
        }
    }
	
    /// Called when a V4VC ad finishes. Will return you details of the result.
    void OnV4VCResult(bool success, string name, int amount)
    {
        // Adds amount as given, and amount may be 0. The report is still sent, and a count already
        // at the maximum triggers GetItem again.
        if (success)
        {
			// ハート加算
			SaveData.instance.data.unityAdsHeartNum += amount;
							
            /// Here you would give the user their reward based on the name of the currency and the amount.
            /// Reward should always be given in accordance to what is determined on the server not in clientside code.
            /// It is possible for the amount awarded to be 0.
            /// Example: You could use switch statements, if/else or anything needed to determine an action depending on the reward.

            // ユーザデータ登録
            ObveZa.MonoBehaviour.WWW.Json.JsonOperation jo = ObveZa.MonoBehaviour.WWW.Json.JsonManager.Create
            (
                "https://api.example/SmartBowling_2Web/rest/history/insertUserAction"
                , new string[]{
                    "device_id", Global.deviceId,
                    "action_state01", DiamondShop.UnityAdsHeartMaxNum.ToString(),
                    "action_state02", SaveData.instance.data.unityAdsHeartNum.ToString(),
                    "action_state03", SaveData.instance.data.chancePoint.ToString(),
                    "user_state01", DiamondShop.UnityAdsDailyDispNum.ToString(),
                    "user_state02", (SaveData.instance.data.unityAdsDaily + 1).ToString(),
                    "user_state03", SaveData.instance.data.diamondPoint.ToString(),
                    "action_category", "107",
                    "app_ver", "1"
			});
            // The report is built after amount is added, so action_state02 is the post-reward
            // total.
            jo.Start();

            // ハート最大数に到達
            if (DiamondShop.UnityAdsHeartMaxNum <= SaveData.instance.data.unityAdsHeartNum)
            {
                // ボールを取得する
                UnityAdsButton.instance.GetItem();
            }
        }
        else
        {
            // A failed reward changes no count and sends no report.
            Debug.LogWarning("V4VC FAILED!");
            //Control Panel -> Events -> Listed -> Set Condition To V4VC: Disabled (Do not auto reward a virtual currency)
        }
    }
}
