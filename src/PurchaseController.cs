/*
 * Wraps the Soomla store for in-app purchases. Start initializes the store and subscribes to its
 * events, the public purchase and restore methods start a request, and the event handlers apply
 * results to UserData and show dialogs. A static actionId keeps requests from overlapping: the
 * starters run only when it is 0 and set it to 2 for a purchase or 5 for a restore. The purchase,
 * restore-finished, cancel and error handlers set it back to 0. Localized prices reported by the
 * store are kept in public string fields.
 */
using UnityEngine;
using Soomla;
using Soomla.Store;
using System.Collections.Generic;

public class PurchaseController : MonoBehaviour {
	private UserData userData;
	/// <summary>
	/// Static, so it is shared by every instance; Start resets it to 0.
	/// </summary>
	private static int actionId= 0;	// 0 idle, 2 purchasing, 5 restoring

	/// <summary>
	/// Filled in OnMarketItemsRefreshFinished with the store's price-and-currency text for the
	/// matching product.
	/// </summary>
	public string DoubleExpPrice;
	public string MaxEnemy1Price;
	public string MaxEnemy2Price;
	public string MaxEnemy3Price;
	public string MaxEnemy4Price;

	/// <summary>
	/// Set in Awake; the object persists across scene loads, so other code can reach it here.
	/// </summary>
	public static PurchaseController instance = null;
	
	void Awake() {
		instance = this;
		DontDestroyOnLoad( this.gameObject );
	}

	void Start() {
		userData = UserData.instance;

		// ストア初期化
		SoomlaStore.Initialize( new ItemData());
		
		// イベント登録
		StoreEvents.OnSoomlaStoreInitialized += OnSoomlaStoreInitialized;
		StoreEvents.OnMarketPurchase += OnMarketPurchase;
		StoreEvents.OnMarketPurchaseStarted += OnMarketPuchaseStarted;
		StoreEvents.OnMarketPurchaseCancelled += OnMarketPurchaseCancelled;
		StoreEvents.OnMarketItemsRefreshFinished += OnMarketItemsRefreshFinished;
		StoreEvents.OnUnexpectedErrorInStore += OnUnexpectedErrorInStore;
		StoreEvents.OnRestoreTransactionsFinished += OnRestoreTransactionsFinished;

		// Cleared after subscribing so a new controller starts idle, even if the static value was
		// left at 2 or 5.
		actionId = 0;
	}

	public void OnMarketItemsRefreshFinished(List<MarketItem>marketItems){
		foreach(MarketItem item in marketItems){
			Debug.Log("Refreshed id:"+item.MarketCurrencyCode+" title :"+item.MarketTitle+" price:"+item.MarketPriceAndCurrency);
			// Products are matched by exact ID string; items with any other ID are ignored.
			if (item.ProductId=="zenrotro_gkgirl_double_exp"){
				DoubleExpPrice = item.MarketPriceAndCurrency;
			}else if(item.ProductId=="zenrotro_gkgirl_maxenemy1"){
				MaxEnemy1Price = item.MarketPriceAndCurrency;
			}else if(item.ProductId=="zenrotro_gkgirl_maxenemy2"){
				MaxEnemy2Price = item.MarketPriceAndCurrency;
			}else if(item.ProductId=="zenrotro_gkgirl_maxenemy3"){
				MaxEnemy3Price = item.MarketPriceAndCurrency;
			}else if(item.ProductId=="zenrotro_gkgirl_maxenemy4"){
				MaxEnemy4Price = item.MarketPriceAndCurrency;
			}else{}
		}
	}
	// Update is called once per frame
	void Update () {
	}
	public void purchaseDoubleExp(){
		Debug.Log ("Click purchaseDoubleExp");
		// While another purchase or a restore is running, the click is only logged.
		if (actionId==0){
			Debug.Log ("Run purchaseDoubleExp");
			StoreInventory.BuyItem ("zenrotro_gkgirl_double_exp");
			// Set after BuyItem returns; it stays 2 until the purchase, cancel or error callback
			// clears it.
			actionId=2;
		}
	}
	public void purchaseMaxenemy1(){
		Debug.Log ("Click purchaseMaxenemy1");
		if (actionId==0){
			Debug.Log ("Run purchaseMaxenemy1");
			StoreInventory.BuyItem ("zenrotro_gkgirl_maxenemy1");
			actionId=2;
		}
	}
	public void purchaseMaxenemy2(){
		Debug.Log ("Click purchaseMaxenemy2");
		if (actionId==0){
			Debug.Log ("Run purchaseMaxenemy2");
			StoreInventory.BuyItem ("zenrotro_gkgirl_maxenemy2");
			actionId=2;
		}
	}
	public void purchaseMaxenemy3(){
		Debug.Log ("Click purchaseMaxenemy3");
		if (actionId==0){
			Debug.Log ("Run purchaseMaxenemy3");
			StoreInventory.BuyItem ("zenrotro_gkgirl_maxenemy3");
			actionId=2;
		}
	}
	public void purchaseMaxenemy4(){
		Debug.Log ("Click purchaseMaxenemy4");
		if (actionId==0){
			Debug.Log ("Run purchaseMaxenemy4");
			StoreInventory.BuyItem ("zenrotro_gkgirl_maxenemy4");
			actionId=2;
		}
	}
	public void restoreItem(){
		Debug.Log ("Click Restore");
		if (actionId==0){
			Debug.Log ("Run purchaseMaxenemy4");
			SoomlaStore.RestoreTransactions();
			// 5 marks a restore the user started, which OnRestoreTransactionsFinished checks to
			// decide whether to show the completion dialog.
			actionId=5;
		}
	}

	public void OnSoomlaStoreInitialized() {
		// ストア初期化されていないと購入フローにいけません
		Debug.Log ("OnSoomlaStoreInitialized");
	}
	
	/// <summary>
	/// 決済正常終了後コールバック
	/// </summary>
	/// <param name="pvi">Purchasable virtual item.</param>
	/// <param name="purchaseToken">Purchase token.</param>
	/// <param name="payload">Payload.</param>
	public void OnMarketPurchase(PurchasableVirtualItem pvi, string purchaseToken , Dictionary<string,string> payload){
		Debug.Log ("******** OnMarketPurchase ********");
		Debug.Log ("******** pvi.ItemId **********"+pvi.ItemId);
		
		// Each product ID applies its own reward: double experience sets a flag, and the four
		// enemy packs add 4, 10, 30 or 80 to itemNum.
		if (pvi.ItemId=="zenrotro_gkgirl_double_exp"){
			userData.data.doubleExp=true;
		}
		if(pvi.ItemId=="zenrotro_gkgirl_maxenemy1"){
			userData.data.itemNum+=4;
		}
		if(pvi.ItemId=="zenrotro_gkgirl_maxenemy2"){
			userData.data.itemNum+=10;
		}
		if(pvi.ItemId=="zenrotro_gkgirl_maxenemy3"){
			userData.data.itemNum+=30;
		}
		if(pvi.ItemId=="zenrotro_gkgirl_maxenemy4"){
			userData.data.itemNum+=80;
		}

		// When tutoProgress is 0, the reward is applied to the in-memory data but not saved here.
		if (userData.data.tutoProgress!=0){
			UserData.Save ();
		}

		// ホーム画面のアイテム表示を更新
		Main.instance.UpdateExpArea ();
		// Cleared only after the home screen refresh, so a new purchase cannot start before then.
		actionId = 0;
	}

	/// <summary>
	/// 決済リストアコールバック
	/// </summary>
	/// <param name="success">If set to <c>true</c> success.</param>
	public void OnRestoreTransactionsFinished(bool success){
		Debug.Log ("RestoreFinish flg="+success);

		if (success) {

			Debug.Log ("******* OnRestore ********");
			Debug.Log ("Balance:" + ItemData.DOUBLE_EXP.GetBalance () );


			Debug.Log ("*********StoreInventory.IsVirtualGoodEquipped ******");

			// Only the double-experience flag is restored, and only when the store reports a
			// positive balance of that item.
			if (  ItemData.DOUBLE_EXP.GetBalance () > 0) {
				userData.data.doubleExp = true;
			}

			// This path saves only after the tutorial has reached END, unlike the purchase path,
			// which saves for any nonzero progress.
			if ( userData.data.tutoProgress == TutoData.TutoStage.END) {
				UserData.Save ();
			}

			// The dialog appears only for a restore started through restoreItem; a restore
			// reported while actionId is 0 or 2 updates data without a dialog.
			if (actionId == 5) {
				DialogManager.Instance.SetLabel ("Ok", "Cancel", "Close");
				DialogManager.Instance.ShowSubmitDialog("復元が完了しました。",delegate(bool result) {
					Debug.Log ("submited!");
				});					
			}
		}
		// Reset whether or not the restore succeeded.
		actionId = 0;
	}
	
	/// <summary>
	/// 決済開始
	/// </summary>
	/// <param name="pvi">Purchasable virtual item.</param>
	public void OnMarketPuchaseStarted(PurchasableVirtualItem pvi){
		// Leaves actionId unchanged, so the purchase stays marked as in progress.
		Debug.Log ("******** OnMarketPuchaseStarted ********");
		Debug.Log ("onRestoreTransactionsStarted pvi"+pvi.ToString());
		return;
	}
	
	// <summary>
	// 決済失敗時
	// 
	// </summary>
	// <param name="pvi">Purchasable virtual item.</param>
	public void OnMarketPurchaseCancelled(PurchasableVirtualItem pvi){
		// Frees the guard so the user can try again after a cancelled or failed purchase.
		actionId = 0;
		Debug.Log ("OnMarketPurchaseCancelled pvi"+pvi.ToString());
		DialogManager.Instance.SetLabel ("Ok", "Cancel", "Close");
		DialogManager.Instance.ShowSubmitDialog("購入に失敗しました。",delegate(bool result) {
			Debug.Log ("submited!");
		});
		Debug.Log ("購入に失敗しました。");

		actionId = 0;
	}
	
	/// <summary>
	/// 予期しないエラーの場合はここに飛んでくる
	/// </summary>
	/// <param name="err">Error.</param>
	public void OnUnexpectedErrorInStore(string err){
		// An unexpected store error also frees the guard, so the request can be retried.
		actionId = 0;
		Debug.Log ("OnUnexpectedErrorInStore:"+err);
		DialogManager.Instance.SetLabel ("Ok", "Cancel", "Close");
		DialogManager.Instance.ShowSubmitDialog("エラーが発生しました。",delegate(bool result) {
			Debug.Log ("submited!");
		});
	}
	
}
