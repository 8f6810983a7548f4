/*
 * Collects compile-time constants for two web backends and holds no state or logic. Post and Post2
 * hold snake_case field names, plus a few fixed literal values. URL and URL2 hold complete https
 * endpoint strings on two different servers, each built from its own Main prefix. Because these
 * are const members, their values are embedded into referencing code at compile time. Referencing
 * assemblies must therefore be rebuilt to see an edit.
 */
using UnityEngine;

namespace ObveZa.MonoBehaviour.WWW.Json
{
	/// <summary>
	/// Groups key names and fixed values in three const declarations. Two names can map to one key
	/// string: UserValue01 and UserValue1 both yield "user_value01". Either name compiles to the
	/// same text, and changing one does not change the other.
	/// </summary>
	public static class Post
	{
		/// <summary>
		/// Most strings here are field names, but UNITY_DEVICE_ID, UNITY_COUNTRY and AppVer hold
		/// fixed literals instead. AppVerStr is the key "app_ver", and AppVer is the value "1" in
		/// this class, whereas Post2.AppVer is "2". A comma-separated const list shares one
		/// declared type, so every member of this list is a string.
		/// </summary>
		public const string
		UNITY_DEVICE_ID = "356778051349810_",
		UNITY_COUNTRY = "JP",
		DeviceID = "device_id",
		CountryCode = "country_code",
		UserName = "user_name",
		UserValue01 = "user_value01",
		Period = "period",
		SortType = "sort_type",
		TotalPlaytime = "total_playtime",
		UserState1 = "user_state01",
		UserState2 = "user_state02",
		UserState3 = "user_state03",
		UserState4 = "user_state04",
		UserState5 = "user_state05",
		UserState6 = "user_state06",
		UserState7 = "user_state07",
		UserState8 = "user_state08",
		UserState10 = "user_state10",
		UserState11 = "user_state11",
		UserAchieve = "user_achieve",
		UserEvent = "user_event",
		UserDifficult = "user_difficult",
		UserItems = "user_items",
		PushFlag = "push_flag",
		Comment = "comment",
		ActionCategory = "action_category",
		ActionState01 = "action_state01",
		ActionState02 = "action_state02",
		ActionState03 = "action_state03",
		DispType = "disp_type",
		AppVerStr = "app_ver",
		AppVer = "1";

		/// <summary>
		/// AppVerCode is the only int in Post, so it needs a declaration of its own. It is not
		/// interchangeable with the string AppVer: one reads as 34, the other as "1".
		/// </summary>
		public const int
		AppVerCode = 34;

		/// <summary>
		/// Do not derive a key from its member name, because padding differs between them.
		/// UserValue1 gives "user_value01" and Int01 gives "int01", yet UserScore2 gives
		/// "user_score2" with no zero. Names such as Cats, Bowl and House sit beside the URL
		/// entries UpdateCatStatus3, UpdateBowlStatus and UpdateHouseStatus, but nothing here links
		/// them.
		/// </summary>
		public const string
		ItemCategory = "item_category",
		ItemRank = "item_rank",
		ItemBefore = "item_before",
		ItemAfter = "item_after",
		CompleteStatus = "complete_status",
		PruductId = "pruduct_id",
		CashValue = "cash_value",
		OrderNumber = "order_number",
		Id = "id",
		ItemId = "item_id",
		CoinType = "coin_type",
		CoinUsage = "coin_usage",
		CoinBefore = "coin_before",
		CoinAfter = "coin_after",
		PresentId = "present_id",
		EventId = "event_id",
		TypeId = "type_id",
		UserValue1 = "user_value01",
		UserValue2 = "user_value02",
		UserValue3 = "user_value03",
		UserValue4 = "user_value04",
		UserValue5 = "user_value05",
		InvitationCode = "invitation_code",
		ChangeCode = "change_code",
		DeleteFlg = "delete_flg",
		CatState = "cat_state",
		FacebookId = "facebook_id",
		RequestId = "request_id",
		Int01 = "int01",
		Int02 = "int02",
		Int03 = "int03",
		Int04 = "int04",
		Int05 = "int05",
		String01 = "string01",
		String02 = "string02",
		String03 = "string03",
		String04 = "string04",
		String05 = "string05",
		FBIdentity = "friend_identity",
		DeviceToken = "device_token",
		CategoryId = "category_id",			
		UserScore = "user_score",
		UserScore2 = "user_score2",
		DateType = "date_type",
		OuchiUserId = "ouchi_user_id",
		Cats = "cats",
		Bowl = "bowl",
		Curtain = "curtain",
		Dangle = "dangle",
		Floor = "floor",
		Food = "food",
		House = "house",
		Mat = "mat",
		Toy = "toy",
		Trimmer = "trimmer",
		Wall = "wall",
		Window = "window",
		IconId = "icon_id",
		UserLevel = "user_level",
		ReferrerType = "referrer_type",
		GameId = "game_id",
		ClearTime = "clear_time",
		HistoryStack = "history_stack";
		
	}
	
	/// <summary>
	/// Holds a second key set. For every name it shares with Post, the key text is identical, so
	/// Post.DeviceID and Post2.DeviceID both give "device_id". The one exception is AppVer, which
	/// is "2" here. Post2 also adds names Post lacks, such as UserValue02 to UserValue07,
	/// LoginDateTime and Battle_category.
	/// </summary>
	public static class Post2
	{
		
		/// <summary>
		/// This is a single string list, and several names overlap. UserValue02 and UserValue2 both
		/// yield "user_value02", as do the 03 and 04 forms with UserValue3 and UserValue4, and
		/// UserValue01 with UserValue1.
		/// </summary>
		public const string
		DeviceID = "device_id",
		CountryCode = "country_code",
		UserName = "user_name",
		UserValue01 = "user_value01",
		UserValue02 = "user_value02",
		UserValue03 = "user_value03",
		UserValue04 = "user_value04",
		Period = "period",
		SortType = "sort_type",
		TotalPlaytime = "total_playtime",
		UserState1 = "user_state01",
		UserState2 = "user_state02",
		UserState3 = "user_state03",
		UserState4 = "user_state04",
		UserState5 = "user_state05",
		ActionCategory = "action_category",
		ActionState01 = "action_state01",
		ActionState02 = "action_state02",
		ActionState03 = "action_state03",
		DispType = "disp_type",
		AppVerStr = "app_ver",
		AppVer = "2",
		ItemCategory = "item_category",
		ItemRank = "item_rank",
		ItemBefore = "item_before",
		ItemAfter = "item_after",
		CompleteStatus = "complete_status",
		PruductId = "pruduct_id",
		CashValue = "cash_value",
		OrderNumber = "order_number",
		Id = "id",
		ItemId = "item_id",
		CoinType = "coin_type",
		CoinUsage = "coin_usage",
		CoinBefore = "coin_before",
		CoinAfter = "coin_after",
		PresentId = "present_id",
		EventId = "event_id",
		TypeId = "type_id",
		UserValue1 = "user_value01",
		UserValue2 = "user_value02",
		UserValue3 = "user_value03",
		UserValue4 = "user_value04",
		UserValue5 = "user_value05",
		UserValue6 = "user_value06",
		UserValue7 = "user_value07",
		LoginDateTime = "login_datetime",

		Battle_category = "battle_category";

	}
	
	/// <summary>
	/// Holds full endpoint addresses for the first server. Every entry starts with the text of Main
	/// and adds a path under user, battle, history, device, referrer, facebook, friend or battle_w.
	/// Each entry spells out the whole address rather than building on Main. Moving to another host
	/// therefore means editing every line, not only Main.
	/// </summary>
	public static class URL
	{
		/// <summary>
		/// Member names do not always match the path that is sent. For example, UtilFlags ends in
		/// checkUtil and InsertDeviceToken ends in updateDeviceTokenStatus, so search by path
		/// rather than by name. Letter case also varies, as in battle/LoadCurrentEvent beside
		/// battle_w/loadEventInfo. The four InsertUserAction entries reach four distinct paths.
		/// Keep each string exactly as written.
		/// </summary>
		public const string
		
		Main = "https://lb2.game-server.example/SmartBowling_2Web/rest",

		UpdateUserStatus = "https://lb2.game-server.example/SmartBowling_2Web/rest/user/updateUserStatus",
		InsertUserScore = "https://lb2.game-server.example/SmartBowling_2Web/rest/battle/insertUserScore",
		LoadRankingList = "https://lb2.game-server.example/SmartBowling_2Web/rest/battle/loadRankingList",
		InsertUserLogin = "https://lb2.game-server.example/SmartBowling_2Web/rest/history/insertUserLogin",
		
		InsertUserAction = "https://lb2.game-server.example/SmartBowling_2Web/rest/history/insertUserAction",
		InsertUserAction_2 = "https://lb2.game-server.example/SmartBowling_2Web/rest/history/insertUserAction_2",
		InsertUserAction2 = "https://lb2.game-server.example/SmartBowling_2Web/rest/history/insertUserAction2",
		InsertUserAction2_2 = "https://lb2.game-server.example/SmartBowling_2Web/rest/history/insertUserAction2_2",

		LoadAdStatus = "https://lb2.game-server.example/SmartBowling_2Web/rest/user/loadAdStatus",
		
		LoadAdStatusById = "https://lb2.game-server.example/SmartBowling_2Web/rest/user/loadAdStatusById",

		LoadIncentiveFlgResource = "https://lb2.game-server.example/SmartBowling_2Web/rest/user/loadIncentiveFlgResource",

		UtilFlags = "https://lb2.game-server.example/SmartBowling_2Web/rest/user/checkUtil",
		InsertUserPurchase = "https://lb2.game-server.example/SmartBowling_2Web/rest/history/insertUserPurchase",
		InsertUserItems = "https://lb2.game-server.example/SmartBowling_2Web/rest/history/insertUserItems",
		
		LoadStarRankingList = "https://lb2.game-server.example/SmartBowling_2Web/rest/battle/loadStarRankingList",
		
		RequestPresentList = "https://lb2.game-server.example/SmartBowling_2Web/rest/user/requestPresentList",
		RequestPresentHistory = "https://lb2.game-server.example/SmartBowling_2Web/rest/user/requestPresentHistory",
		RequestPresentItem = "https://lb2.game-server.example/SmartBowling_2Web/rest/user/requestPresentItem",
		
		LoadDateTime = "https://lb2.game-server.example/SmartBowling_2Web/rest/battle/loadDateTime",
		
		LoadCurrentEvent = "https://lb2.game-server.example/SmartBowling_2Web/rest/battle/LoadCurrentEvent",
		
		LoadEventRewards = "https://lb2.game-server.example/SmartBowling_2Web/rest/battle/LoadEventRewards",
		
		LoadEventUserRank = "https://lb2.game-server.example/SmartBowling_2Web/rest/battle/LoadEventUserRank",
		
		InsertEventUserScore = "https://lb2.game-server.example/SmartBowling_2Web/rest/battle/insertEventUserScore",
		
		LoadUserStatusJewel12B = "https://lb2.game-server.example/SmartBowling_2Web/rest/user/loadUserStatusJewel12b",
		
		LoadUserStatusJewel12C = "https://lb2.game-server.example/SmartBowling_2Web/rest/user/loadUserStatusJewel12c",
		
		LoadUserStatusJewel12D = "https://lb2.game-server.example/SmartBowling_2Web/rest/user/loadUserStatusJewel12d",

		UpdateCatStatus3 = "https://lb2.game-server.example/SmartBowling_2Web/rest/user/updateCatStatus3",

		UpdateHouseStatus = "https://lb2.game-server.example/SmartBowling_2Web/rest/user/updateHouseStatus",
		
		UpdateBowlStatus = "https://lb2.game-server.example/SmartBowling_2Web/rest/user/updateBowlStatus",
		
		UpdateFroolStatus = "https://lb2.game-server.example/SmartBowling_2Web/rest/user/updateFroolStatus",

		UpdateTrimStatus = "https://lb2.game-server.example/SmartBowling_2Web/rest/user/updateTrimStatus",

		UpdateCurtainStatus = "https://lb2.game-server.example/SmartBowling_2Web/rest/user/updateCurtainStatus",

		UpdateFoodStatus = "https://lb2.game-server.example/SmartBowling_2Web/rest/user/updateFoodStatus",

		UpdateWallStatus = "https://lb2.game-server.example/SmartBowling_2Web/rest/user/updateWallStatus",

		UpdateWindowStatus = "https://lb2.game-server.example/SmartBowling_2Web/rest/user/updateWindowStatus",

		UpdateMatStatus = "https://lb2.game-server.example/SmartBowling_2Web/rest/user/updateMatStatus",

		UpdateDangleStatus = "https://lb2.game-server.example/SmartBowling_2Web/rest/user/updateDangleStatus",

		UpdateToyStatus = "https://lb2.game-server.example/SmartBowling_2Web/rest/user/updateToyStatus",

		DeviceLoadChangeCode = "https://lb2.game-server.example/SmartBowling_2Web/rest/device/loadChangeCode",
		
		DeviceExecuteDeviceChange = "https://lb2.game-server.example/SmartBowling_2Web/rest/device/executeDeviceChange",

		LoadProductInfo = "https://lb2.game-server.example/SmartBowling_2Web/rest/user/loadProductInfo",
		
		LoadAdReferrerType = "https://lb2.game-server.example/SmartBowling_2Web/rest/referrer/loadAdReferrerType",
		
		InsertFacebook = "https://lb2.game-server.example/SmartBowling_2Web/rest/facebook/insertFacebook",
		
		UpdateFacebookUser = "https://lb2.game-server.example/SmartBowling_2Web/rest/facebook/updateFacebookUser",

		GetFBAlreadyInvitedIds = "https://lb2.game-server.example/SmartBowling_2Web/rest/user/getFBInvitedFriendIdList",

		InsertFBInvitation = "https://lb2.game-server.example/SmartBowling_2Web/rest/user/insertUserFBInvitation",

		InsertDeviceToken = "https://lb2.game-server.example/SmartBowling_2Web/rest/user/updateDeviceTokenStatus",

		CheckNgPurchase = "https://lb2.game-server.example/SmartBowling_2Web/rest/user/check_ng",
		
		WLoadEventInfo = "https://lb2.game-server.example/SmartBowling_2Web/rest/battle_w/loadEventInfo",

		WLoadEventRewards = "https://lb2.game-server.example/SmartBowling_2Web/rest/battle_w/loadEventRewards",

		WLoadEventUserRank = "https://lb2.game-server.example/SmartBowling_2Web/rest/battle_w/loadEventUserRank",

		WInsertUserScore = "https://lb2.game-server.example/SmartBowling_2Web/rest/battle_w/insertUserScore",

		WLoadDateTime = "https://lb2.game-server.example/SmartBowling_2Web/rest/battle_w/loadDateTime",
		
		LoadBadgeRankingList = "https://lb2.game-server.example/SmartBowling_2Web/rest/battle/loadBadgeRankingList",
		
		UpdateUserScore2 = "https://lb2.game-server.example/SmartBowling_2Web/rest/battle/updateUserScore2",

		LoadUserRank2 = "https://lb2.game-server.example/SmartBowling_2Web/rest/battle/loadUserRank2",

		UpdateUserOuchiInfo = "https://lb2.game-server.example/SmartBowling_2Web/rest/friend/updateUserOuchiInfo",

		LoadUserOuchiInfo = "https://lb2.game-server.example/SmartBowling_2Web/rest/friend/loadUserOuchiInfo",

		LoadOuchiUserList = "https://lb2.game-server.example/SmartBowling_2Web/rest/friend/loadOuchiUserList",

		LoadNadeEsaRank = "https://lb2.game-server.example/SmartBowling_2Web/rest/battle/loadNadeEsaRank",

		GetAdId = "https://lb2.game-server.example/SmartBowling_2Web/rest/user/getAdId",

		InsertReffere = "https://lb2.game-server.example/SmartBowling_2Web/rest/referrer/register_referrer",

		SendSolitaireBattleHistory = "https://lb2.game-server.example/SmartBowling_2Web/rest/battle/sendSolitaireBattleHistory",

		LoadSolitaireRivalList = "https://lb2.game-server.example/SmartBowling_2Web/rest/battle/loadSolitaireRivalList"

		
		;
	}
	
	/// <summary>
	/// Holds addresses on a second server, with an explicit port and a different base path. Its
	/// names are a subset of URL's plus DeleteUserEvent, and for shared names the path after Main
	/// is identical. Swapping URL.X for URL2.X therefore changes only the prefix. URL-only names
	/// such as InsertUserAction_2 are absent here, so using them with URL2 fails to compile.
	/// </summary>
	public static class URL2
	{
		/// <summary>
		/// As in URL, each entry repeats the Main prefix literally. The closing semicolon sits on
		/// its own line after DeleteUserEvent, so adding an endpoint means first appending a comma
		/// to that entry.
		/// </summary>
		public const string
		
		Main = "https://app4.game-server.example:8080/bingoweb/rest",

		UpdateUserStatus = "https://app4.game-server.example:8080/bingoweb/rest/user/updateUserStatus",
		InsertUserScore = "https://app4.game-server.example:8080/bingoweb/rest/battle/insertUserScore",
		LoadRankingList = "https://app4.game-server.example:8080/bingoweb/rest/battle/loadRankingList",
		InsertUserLogin = "https://app4.game-server.example:8080/bingoweb/rest/history/insertUserLogin",
		
		InsertUserAction = "https://app4.game-server.example:8080/bingoweb/rest/history/insertUserAction",
		LoadAdStatus = "https://app4.game-server.example:8080/bingoweb/rest/user/loadAdStatus",
		
		LoadAdStatusById = "https://app4.game-server.example:8080/bingoweb/rest/user/loadAdStatusById",

		LoadIncentiveFlgResource = "https://app4.game-server.example:8080/bingoweb/rest/user/loadIncentiveFlgResource",
		
		UtilFlags = "https://app4.game-server.example:8080/bingoweb/rest/user/checkUtil",
		InsertUserPurchase = "https://app4.game-server.example:8080/bingoweb/rest/history/insertUserPurchase",
		InsertUserItems = "https://app4.game-server.example:8080/bingoweb/rest/history/insertUserItems",
		
		LoadStarRankingList = "https://app4.game-server.example:8080/bingoweb/rest/battle/loadStarRankingList",
		
		RequestPresentList = "https://app4.game-server.example:8080/bingoweb/rest/user/requestPresentList",
		RequestPresentHistory = "https://app4.game-server.example:8080/bingoweb/rest/user/requestPresentHistory",
		RequestPresentItem = "https://app4.game-server.example:8080/bingoweb/rest/user/requestPresentItem",
		
		LoadDateTime = "https://app4.game-server.example:8080/bingoweb/rest/battle/loadDateTime",
		
		LoadCurrentEvent = "https://app4.game-server.example:8080/bingoweb/rest/battle/LoadCurrentEvent",
		
		LoadEventRewards = "https://app4.game-server.example:8080/bingoweb/rest/battle/LoadEventRewards",
		
		LoadEventUserRank = "https://app4.game-server.example:8080/bingoweb/rest/battle/LoadEventUserRank",
		
		InsertEventUserScore = "https://app4.game-server.example:8080/bingoweb/rest/battle/insertEventUserScore",

		DeleteUserEvent = "https://app4.game-server.example:8080/bingoweb/rest/battle/deleteUserEvent"

		;
	}
	

	
}	
