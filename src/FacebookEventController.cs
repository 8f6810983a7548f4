/*
 * Runs the Facebook side of the game: login, a friends query, logout and the invite dialog. When
 * the dialog returns recipients, Callback asks the game server which friends this device has
 * already invited. LoadFBListSuccess then registers each new recipient up to a total of three, and
 * every successful registration adds one diamond. The recipients are kept in sendingList and the
 * pending request in checkOperation between these two steps, so Callback must run before
 * LoadFBListSuccess.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;
using ObveZa.MonoBehaviour.WWW.Json;
using ObveZa.Mij.GlobalData;
using LitJson;

using System;

public sealed class FacebookEventController : MonoBehaviour
{
    JsonOperation checkOperation;
    JsonOperation sendOperation;

    /// <summary>
    /// Recipients from the last invite dialog, kept here because the server check that follows
    /// finishes later in its own callback.
    /// </summary>
    FBInvitationList sendingList;

    public int actionType;

    public string FriendSelectorTitle = string.Empty;
    public string FriendSelectorMessage = "Derp";
    /// <summary>
    /// JSON array parsed into the dialog's filter list; null or empty sends no filters.
    /// </summary>
    public string FriendSelectorFilters = "[\"all\",\"app_users\",\"app_non_users\"]";
    public string FriendSelectorData = "{}";
    public string[] FriendSelectorExcludeIds = new string[5];
    /// <summary>
    /// An empty value, or text that does not parse as an integer, leaves the recipient limit null.
    /// </summary>
    public string FriendSelectorMax = string.Empty;
    public string[] FriendSelectorToIds = new string[5];

    public GameObject FBButtonObj;

    void Start()
    {

    }

    void Update()
    {
    }

    // View functions
    /// <summary>
    /// ログイン関数
    /// </summary>
    public void doLogin()
    {
        FB.Login("email,publish_actions", loginCallback);
    }
    private void loginCallback(FBResult result)
    {
        Debug.Log("##### Login callback: success Response:\n" + result.Text);
        LocaleUtil.printNativeIOS("Login callback: success Response:\n" + result.Text);
        // The button is hidden only if the login actually succeeded, so a cancelled login leaves
        // it usable.
        if (FBButtonObj != null && FB.IsLoggedIn)
        {
            FBButtonObj.SetActive(false);
        }

    }
    /// <summary>
    /// 友達をゲットする
    /// </summary>
    public void doAPICall()
    {
        if (FB.IsLoggedIn)
        {
            FB.API("/me/friends?fields=picture,id,name", Facebook.HttpMethod.GET, apiCallback);
        }
        else
        {
            // When not logged in, this only starts the login; the friends query is not repeated
            // afterwards, so the caller has to call again.
            doLogin();
        }
    }
    private void apiCallback(FBResult result)
    {
        Debug.Log("##### Logout called.");
        LocaleUtil.printNativeIOS("FB.API output - " + result.Text);
    }


    // ログアウト
    public void doLogout()
    {
        FB.Logout();
        Debug.Log("##### Logout called.");
        LocaleUtil.printNativeIOS("Logout called.");
    }

    // 招待機能

    public void openFriendSelectWindow()
    {
        CallAppRequestAsFriendSelector();
    }

    /// <summary>
    /// 招待画面
    /// </summary>
    private void CallAppRequestAsFriendSelector()
    {
        // Nullable, so an unset or unparsable limit reaches AppRequest as null rather than zero.
        var max = default(int?);
        if (FriendSelectorMax != string.Empty)
        {
            try
            {
                max = int.Parse(FriendSelectorMax);
            }
            catch (Exception e)
            {
                LocaleUtil.printNativeIOS("###" + e.Message);
            }
        }
        List<object> filters = null;
        if (!string.IsNullOrEmpty(FriendSelectorFilters))
        {
            try
            {
                filters = Json.Deserialize(FriendSelectorFilters) as List<object>;
            }
            catch
            {
                // A malformed filter string stops here, before the dialog opens.
                throw new Exception("JSON Parse error");
            }
        }
        FB.AppRequest(FriendSelectorMessage, null, filters, FriendSelectorExcludeIds, max, FriendSelectorData, FriendSelectorTitle, Callback);
    }

    /// <summary>
    /// 招待したときに呼ばれるコールバック
    /// </summary>
    /// <param name="result"></param>
    private void Callback(FBResult result)
    {
        LocaleUtil.printNativeIOS("Send Invitation callback: success Response:\n" + result.Text);

        // On an error, nothing is sent to the server and no diamonds are granted.
        if (!string.IsNullOrEmpty(result.Error))
        {
            return;
        }

        sendingList = JsonMapper.ToObject<FBInvitationList>(result.Text);
        // A cancelled dialog answers without recipients: nobody was invited.
        if (sendingList.to == null)
        {
            return;
        }
        LocaleUtil.printNativeIOS("Sending List Id[0]: \n" + sendingList.to[0]);
        // Stored in a field because LoadFBListSuccess reads the response text from this operation.
        checkOperation = JsonManager.Create("https://api.example/SmartBowling_2Web/rest/user/getFBInvitedFriendIdList",
                        LoadFBListSuccess, LoadFBListFailure, null, new string[]{
                        "device_id", Global.deviceId,
                    });
        checkOperation.Start();
    }

    /// <summary>
    /// 招待ＦＢリストを取得する処理に成功したときの挙動
    /// </summary>
    /// <param name="jo"></param>
    private void LoadFBListSuccess(JsonOperation jo)
    {
        FBAlreadyInvitedList invitedList = JsonMapper.ToObject<FBAlreadyInvitedList>(checkOperation.www.text);



        // At three or more recorded invitations, the whole batch is ignored and checkOperation is
        // not cleared.
        if (invitedList.id_list.Length >= 3)
        {
            return;
        }

        // The cap of 3 counts the friends this batch adds too.
        int invitedCount = invitedList.id_list.Length;
        // Each recipient is compared case-insensitively with the server ids. Example: the server
        // has one id and the dialog returns new friends A, B and C. A and B are sent and the count
        // reaches 3, so C is skipped.
        foreach (string str in sendingList.to)
        {
            bool existsFlag = false;
            foreach (string idStr in invitedList.id_list)
            {
                if (string.Compare(str, idStr, true) == 0)
                {
                    existsFlag = true;
                    break;
                }
            }

            if (!existsFlag && invitedCount < 3)
            {
                invitedCount++;
                // Each request replaces the previous one in sendOperation, and the requests run
                // independently of each other.
                sendOperation = JsonManager.Create("https://api.example/SmartBowling_2Web/rest/user/insertUserFBInvitation",
                        SendFBInvitationSuccess, SendFBInvitationFailure, null, new string[]{
                        "device_id", Global.deviceId,
                        "friend_identity", str
                    });
                sendOperation.Start();
            }
        }

        // Cleared once the batch is dispatched; the pending requests do not use it.
        checkOperation = null;
    }

    /// <summary>
    /// 招待FBリスト取得に失敗したときの処理
    /// </summary>
    /// <param name="jo"></param>
    private void LoadFBListFailure(JsonOperation jo)
    {
        Debug.Log("LoadFBListFailure");
    }

    /// <summary>
    /// 招待FBリスト送信に成功したときの処理
    /// </summary>
    /// <param name="jo"></param>
    private void SendFBInvitationSuccess(JsonOperation jo)
    {
        Debug.Log("SendFBInvitationSuccess");
        // The jewel for an invited friend comes once the server has recorded the invitation.
        SaveData.instance.data.diamondPoint++;
    }

    /// <summary>
    /// 招待FBリスト送信に失敗したときの処理
    /// </summary>
    /// <param name="jo"></param>
    private void SendFBInvitationFailure(JsonOperation jo)
    {
        Debug.Log("SendFBInvitationFailure");
    }

    /// <summary>
    /// 送信ＦＢリスト（予定）
    /// </summary>
    private class FBInvitationList
    {
        public FBInvitationList()
        {
        }

        public FBInvitationList(string[] _list, string _req)
        {
            to = _list;
            request = _req;
        }

        public string[] to { get; set; }
        public string request { get; set; }
    }

    /// <summary>
    /// 送信済みＦＢリスト
    /// </summary>
    private class FBAlreadyInvitedList
    {
        public FBAlreadyInvitedList()
        {
        }

        public FBAlreadyInvitedList(string[] _list, bool _eof)
        {
            id_list = _list;
            eof = _eof;
        }

        public string[] id_list { get; set; }
        public bool eof { get; set; }
    }
}
