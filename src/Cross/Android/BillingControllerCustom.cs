/*
 * Prepares and completes in-app purchases for the selected BillingProductId. Before a purchase,
 * OnClickExecute calls a SetData method that fills the item count, the before and after balances
 * and the price, then passes control to the base controller. After a successful purchase, Success
 * routes the same product to a BuySuccess method that updates the save data and saves it. Both
 * switches must list the same products, because each SetData step has a matching BuySuccess step.
 * Initialization runs once, on the first LateUpdate, using the saved user id.
 */
using UnityEngine;
using ObveZa.MonoBehaviour.WWW.Json;

namespace Cross.Android{
	public class BillingControllerCustom : BillingController {
		
		private const int ContinueTicketNum = 1;
		private const int EventContinueTicketNum = 1;

		/// <summary>
		/// Reads the inherited nullable field and treats null as 0; Before, After and Yen work the
		/// same way.
		/// </summary>
		private int ItemCount
		{
			get
			{
				return int01 ?? 0;
			}
			set
			{
				int01 = value;
			}
		}
		
		private int Before
		{
			get
			{
				return int02 ?? 0;
			}
			set
			{
				int02 = value;
			}
		}
		
		private int After
		{
			get
			{
				return int03 ?? 0;
			}
			set
			{
				int03 = value;
			}
		}
		
		private int Yen
		{
			get
			{
				return int04 ?? 0;
			}
			set
			{
				int04 = value;
			}
		}

		public BillingProductId BillingProductId {
			get {
				return billingProductId;
			}
			set {
				billingProductId = value;
			}
		}

		/// <summary>
		/// Cleared on the first LateUpdate even when save data is missing, so this method tries
		/// Initialize at most once and never retries.
		/// </summary>
		private bool lateUpdate = true;

		private void LateUpdate () {
			if (lateUpdate) {
				lateUpdate = false;
				if (SaveData.instance == null || SaveData.instance.data == null) return;
				Initialize(SaveData.instance.data.user_id);
			}
		}

		 public override void Success (JsonOperation jo) {
			// The purchase flag is set before any product-specific step, including for products
			// the switch does not list.
			SaveData.instance.data.isPurchase = 1;
			switch (BillingProductId) {
				case BillingProductId.diamond1:
				case BillingProductId.diamond2:
				case BillingProductId.diamond3:
				case BillingProductId.diamond4:
				case BillingProductId.diamond5:
				case BillingProductId.diamond6:
					BuySuccessDiamond(BillingProductId.ToString());
					break;
				case BillingProductId.lifepoint:
					BuySuccessLifePoint();
					break;
				case BillingProductId.stageunlock:
					BuySuccessStageUnlock();
					break;
				case BillingProductId.continueticket:
					BuySccessContinueTicket();
					break;
				case BillingProductId.eventcontinueticket:
					BuySccessEventContinueTicket();
					break;
				case BillingProductId.itempack:
					BuySuccessItemPack();
					break;
				case BillingProductId.cat22:
					BuySuccessCat(22);
					break;
			}
			GrowthPush.TrackEvent("Payment");
		}
		
		public override void Failure (JsonOperation jo){ 
		}
		
		public override void Finally (JsonOperation jo) {
		}
		
		public void OnClickExecuteOnCode() {
			OnClickExecute();
		}
		
		protected override void OnClickExecute() {
			switch (BillingProductId) {
				case BillingProductId.diamond1:
				case BillingProductId.diamond2:
				case BillingProductId.diamond3:
				case BillingProductId.diamond4:
				case BillingProductId.diamond5:
				case BillingProductId.diamond6:
					// Returning here skips base.OnClickExecute, so a diamond product id with no
					// shop entry never starts a purchase.
					if (!SetDataDiamond(BillingProductId.ToString())) return;
					break;
				case BillingProductId.lifepoint:
					SetDataLifePoint();
					break;
				case BillingProductId.stageunlock:
					SetDataStageUnlock();
					break;
				case BillingProductId.continueticket:
					SetDataContinueTicket();
					break;
				case BillingProductId.eventcontinueticket:
					SetDataEventContinueTicket();
					break;
				case BillingProductId.itempack:
					SetDataItemPack();
					break;
				case BillingProductId.cat22:
					SetDataCat(22);
					break;
			}
			base.OnClickExecute();
		}

		/// <summary>
		/// Looks the pack up by product id; for example, a pack of 100 with 50 diamonds saved gives
		/// Before 50 and After 150.
		/// </summary>
		private bool SetDataDiamond (string productId) {
			DiamondShop.DiamondInfo diamondInfo = DiamondShop.GetDiamondInfo(productId);
			if (diamondInfo == null) return false;
			ItemCount = diamondInfo.num;
			Before = SaveData.instance.data.diamondPoint; 
			After = SaveData.instance.data.diamondPoint + ItemCount;
			Yen = diamondInfo.valueJP;
			return true;
		}
		
		private void BuySuccessDiamond (string productId) {
			// Takes the amount from a fresh lookup instead of ItemCount, then persists the save
			// data.
			DiamondShop.DiamondInfo diamondInfo = DiamondShop.GetDiamondInfo(productId);
			if (diamondInfo == null) return;
			SaveData.instance.data.diamondPoint += diamondInfo.num;
			SaveData.instance.Save();
		}
		
		private void SetDataLifePoint () {
			ItemCount = 5;
			Before = SaveData.instance.data.chancePoint; 
			After = SaveData.instance.data.chancePoint + ItemCount;
			Yen = 99;
		}
		
		private void BuySuccessLifePoint () {
			SaveData.instance.data.chancePoint += 5;
			SaveData.instance.Save();
		}

		private void SetDataStageUnlock () {
			ItemCount = 15;
			// When the locked-stage value is 35, the step is 25 instead of 15; for example, 20
			// gives After 35, while 35 gives After 60.
			if (SaveData.instance.data.playLockStage == 35) {
				ItemCount = 25;
			}
			Before = SaveData.instance.data.playLockStage;
			After = SaveData.instance.data.playLockStage + ItemCount;
			Yen = 99;
		}

		private void BuySuccessStageUnlock () {
			// AddPlayLockStage decides the increment, so the values set in SetDataStageUnlock are
			// not used here.
			SaveData.instance.AddPlayLockStage(SaveData.PlayUnlockType.Ticket);
		}
		
		private void SetDataContinueTicket () {
			ItemCount = ContinueTicketNum;
			Yen = 99;
		}
		
		private void BuySccessContinueTicket () {
			SaveData.instance.Save();
		}
		
		private void SetDataEventContinueTicket () {
			ItemCount = EventContinueTicketNum;
			Yen = 99;
		}
		
		private void BuySccessEventContinueTicket () {
			SaveData.instance.Save();
		}
		
		private void SetDataItemPack () {
			ItemCount = DiamondShop.ItemPackNum;
			Yen = 99;
		}
		
		/// <summary>
		/// Clears the shop's item-pack flag and saves before reloading the currently loaded level
		/// through SceneManager2.
		/// </summary>
		private void BuySuccessItemPack () {
			int cat = DiamondShop.ItemPackNum;
			DiamondShop.ItemPackFlag = false;
			SaveData.instance.Save();
			SceneManager2.instance.Load(Application.loadedLevelName);
		}
		
		private void SetDataCat (int catNo) {
			// The cat number is also used as the item count, so cat 22 gives ItemCount 22.
			ItemCount = catNo;
			Yen = 99;
		}
		
		private void BuySuccessCat (int catNo) {
		}
	}
}
