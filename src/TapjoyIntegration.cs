/*
 * Shows Tapjoy ads through static state shared by every caller. Init attaches handlers to the SDK
 * events and sets user values. After the SDK connects, HandleOnConnectSuccess creates and requests
 * the APP_CLOSE placement. LoadContent creates and requests the launch placement, and its ready
 * event sets contentReady. showContent shows the launch content; the show event pauses bgmObject,
 * and the dismiss event resumes it and, once HandleOnVideoComplete has set videoCompleteFlg, calls
 * AdsController.videoAdsComplete. Quit shows the exit ad when it is ready and otherwise quits, and
 * dismissing that ad also quits. Init must run before any of these events arrive.
 */
using UnityEngine;
using TapjoyUnity;

/// <summary>
/// Tapjoyの広告を表示する。
/// </summary>
public class TapjoyIntegration
{
	/// <summary>
	/// Launch placement named "placement_android", created once by LoadContent and reused after
	/// that; showContent uses it without a null check, so LoadContent must run first.
	/// </summary>
	public static TJPlacement placementAppLaunch = null; 
	/// <summary>
	/// Exit placement named "APP_CLOSE", created on the first successful connect; Quit shows it
	/// when ready, and its dismissal ends the app.
	/// </summary>
	public static TJPlacement placementAppClose	= null;
	/// <summary>
	/// Its AudioSource is paused while ad content shows and resumed on dismissal; while it is null
	/// or destroyed, both steps are skipped.
	/// </summary>
	public static GameObject bgmObject = null;

	/// <summary>
	/// Set by HandleOnVideoComplete and consumed in HandleOnPlacementContentDismiss, which clears
	/// it before notifying AdsController, so one finished video leads to one call.
	/// </summary>
	public static bool videoCompleteFlg;
	/// <summary>
	/// Set to true, with loadError cleared, only when the launch placement reports ready content;
	/// readiness of the exit placement leaves both untouched.
	/// </summary>
	public static bool contentReady;
	public static bool loadError;

	/// <summary>
	///　初期化。TapJoyのイベントを登録する
	/// </summary>
	public static void Init()
	{
		// Handlers are added with +=, so calling Init twice attaches each one again and every
		// event then runs its handler twice.
		Tapjoy.OnConnectSuccess	+= HandleOnConnectSuccess;
		Tapjoy.OnConnectFailure	+= HandleOnConnectFailure;
		
		Tapjoy.OnVideoStart		+= HandleOnVideoStart;
		Tapjoy.OnVideoError		+= HandleOnVideoError;
		Tapjoy.OnVideoComplete	+= HandleOnVideoComplete;
		
		Tapjoy.OnViewWillOpen	+= HandleOnViewWillOpen;
		Tapjoy.OnViewWillClose	+= HandleOnViewWillClose;
		Tapjoy.OnViewDidOpen	+= HandleOnViewDidOpen;
		Tapjoy.OnViewDidClose	+= HandleOnViewDidClose;
		
		Tapjoy.OnGetCurrencyBalanceResponse	+= HandleOnGetCurrencyBalanceResponse;
		Tapjoy.OnSpendCurrencyResponse 		+= HandleOnSpendCurrencyResponse;
		Tapjoy.OnEarnedCurrency 			+= HandleOnEarnedCurrency;
		
		Tapjoy.OnOffersResponse				+= HandleOnOffersResponse;
		Tapjoy.OnOffersResponseFailure		+= HandleOnOffersResponseFailure;

		// These events are static, so one handler serves both placements and tells them apart by
		// comparing its argument with the stored fields.
		TJPlacement.OnRequestSuccess		+= HandleOnPlacementRequestSuccess;
		TJPlacement.OnRequestFailure		+= HandleOnPlacementRequestFailure;
		TJPlacement.OnContentReady			+= HandleOnPlacementContentReady;
		TJPlacement.OnContentShow			+= HandleOnPlacementContentShow;
		TJPlacement.OnContentDismiss		+= HandleOnPlacementContentDismiss;

		TJPlacement.OnPurchaseRequest		+= HandleOnPurchaseRequest;
		TJPlacement.OnRewardRequest			+= HandleOnRewardRequest;
        

        Tapjoy.SetAppDataVersion("99999999");
        Tapjoy.SetUserID(SystemInfo.deviceUniqueIdentifier.ToString());
        Tapjoy.SetUserLevel(1);
        Tapjoy.SetUserFriendCount(0);
		Tapjoy.SetUserCohortVariable(1, "User");
		

		// With the flag cleared at start, a dismissal before any completed video triggers no
		// reward call.
		videoCompleteFlg = false;
	}

	/// <summary>
	/// 終了処理。TapJoyのイベントを解除する
	/// </summary>
	public static void Destroy()
	{
		// Only the TJPlacement handlers are removed here; the handlers that Init attached to
		// Tapjoy events stay attached.
		TJPlacement.OnContentDismiss		-= HandleOnPlacementContentDismiss;
		TJPlacement.OnContentReady			-= HandleOnPlacementContentReady;
		TJPlacement.OnContentShow			-= HandleOnPlacementContentShow;
		TJPlacement.OnRequestFailure		-= HandleOnPlacementRequestFailure;
		TJPlacement.OnRequestSuccess		-= HandleOnPlacementRequestSuccess;
		
		TJPlacement.OnPurchaseRequest		-= HandleOnPurchaseRequest;
		TJPlacement.OnRewardRequest			-= HandleOnRewardRequest;

	}
	/// <summary>
	/// TJPlacementを作成する
	/// </summary>
	public static void LoadContent()
	{
		if(placementAppLaunch == null)
		{
			ShowMessage("************** Tapjoy CreatePlacement************");
			
			placementAppLaunch = TJPlacement.CreatePlacement("placement_android");
		}
		// Guards against CreatePlacement returning null; every call requests content again, even
		// when the placement already existed.
		if(placementAppLaunch != null)
		{
			ShowMessage("************** Tapjoy Request Content************");
			
			placementAppLaunch.RequestContent();
		}
	}
	/// <summary>
	/// コンテンツを表示する。
	/// </summary>
	public static void showContent()
	{
		// Shows nothing when content is not ready yet; throws NullReferenceException if
		// LoadContent has never created the placement.
		if(placementAppLaunch.IsContentReady()){
			InterstitialCompatibilityPlugin.InterstitialCompat();
			
			placementAppLaunch.ShowContent();
		}
	}
	
	
	
	/// <summary>
	/// With a ready exit ad, shows it and leaves quitting to HandleOnPlacementContentDismiss; with
	/// none, quits at once, except on iPhone, where the call does nothing.
	/// </summary>
	public static void Quit()
	{
		ShowMessage("placementAppClose == null ?"+(placementAppClose == null)+" isReady:"+(placementAppClose != null && placementAppClose.IsContentReady()) );
		
		if(placementAppClose != null && placementAppClose.IsContentReady())
		{
			placementAppClose.ShowContent();
		}
		else
		{
			if(Application.platform != RuntimePlatform.IPhonePlayer)
			{
				Debug.Log("************************** Tapjoy Application Quit");
				Destroy();
				Application.Quit();
			}
		}
	}

	/// <summary>
	/// Offersレスポンス失敗
	/// </summary>
	private static void HandleOnOffersResponseFailure(string error)
	{
		ShowMessage("HandleOnOffersResponseFailure:{0}", error);
	}

	private static void HandleOnOffersResponse()
	{
	}

	/// <summary>
	/// 通貨を取得したとき
	/// </summary>
	private static void HandleOnGetCurrencyBalanceResponse(string currencyName, int amount)
	{
		ShowMessage("HandleOnGetCurrencyBalanceResponse  Currency Balance: " + currencyName + " " + amount);
	}
	
	/// <summary>
	/// 通貨を消費したとき
	/// </summary>
	private static void HandleOnSpendCurrencyResponse(string currencyName, int amount)
	{
		ShowMessage("Spend LoveCrystal :" + amount);
	}
	
	/// <summary>
	/// 通貨を受け取ったとき
	/// </summary>
	private static void HandleOnEarnedCurrency(string currencyName, int amount)
	{
		ShowMessage("HandleOnEarnedCurrency Currency Balance: " + currencyName + " " + amount);

		ShowMessage("Earned: "+currencyName+" "+amount);

	}
	
	/// <summary>
	/// Windowを閉じたとき
	/// </summary>
	private static void HandleOnViewDidClose(int type)
	{
		ShowMessage("HandleOnViewDidClose: " + type);
	}
	
	/// <summary>
	/// Windowを閉じる前
	/// </summary>
	private static void HandleOnViewWillClose(int type)
	{
		ShowMessage("HandleOnViewWillClose: " + type);
	}
	
	/// <summary>
	/// Windowが開いたとき
	/// </summary>
	private static void HandleOnViewDidOpen(int type)
	{
		ShowMessage("HandleOnViewDidOpen: " + type);
	}
	
	/// <summary>
	/// Windowが開く前
	/// </summary>
	private static void HandleOnViewWillOpen(int type)
	{
		ShowMessage("HandleOnViewWillOpen: " + type);
	}
	
	/// <summary>
	/// ビデオを再生し終わったとき
	/// </summary>
	private static void HandleOnVideoComplete()
	{
		ShowMessage("***************HandleOnVideoComplete");
		// Only records completion; the reward call waits until the ad is dismissed, so the player
		// returns to the game first.
		videoCompleteFlg = true;
	}
	
	/// <summary>
	/// ビデオ再生エラー
	/// </summary>
	private static void HandleOnVideoError(string error)
	{
		ShowMessage("HandleOnVideoError");
		
	}
	
	/// <summary>
	/// ビデオ再生開始
	/// </summary>
	private static void HandleOnVideoStart()
	{
		ShowMessage("HandleOnVideoStart");
	}
	
	/// <summary>
	/// 接続成功
	/// </summary>
	private static void HandleOnConnectSuccess()
	{
		ShowMessage("TapjoyIntegration.HandleOnConnectSuccess");
		
		// Created and requested only on the first successful connect, so the exit ad can already
		// be loaded by the time Quit runs.
		if(placementAppClose == null)
		{
			placementAppClose = TJPlacement.CreatePlacement("APP_CLOSE");
			
			if(placementAppClose != null)
				placementAppClose.RequestContent();
		}
		
		Tapjoy.GetCurrencyBalance();
	}
	
	/// <summary>
	/// 接続失敗
	/// </summary>
	private static void HandleOnConnectFailure()
	{
		ShowMessage("HandleOnConnectFailure");
	}
	
	/// <summary>
	/// TJ placement request成功
	/// </summary>
	private static void HandleOnPlacementRequestSuccess(TJPlacement placement)
	{
		ShowMessage("HandleOnPlacementRequestSuccess({0}), isAvailable={1}, isReady={2}", 
		            placement.GetName(), placement.IsContentAvailable(), placement.IsContentReady());
	}
	
	/// <summary>
	/// リクエスト失敗
	/// </summary>
	private static void HandleOnPlacementRequestFailure(TJPlacement placement, string error)
	{
		ShowMessage("HandleOnPlacementRequestFailure({0}, {1})", placement.GetName(), error);
		if(placementAppLaunch == placement) loadError = true;
	}
	
	/// <summary>
	/// 動画の再生準備完了
	/// </summary>
	private static void HandleOnPlacementContentReady(TJPlacement placement)
	{
		ShowMessage("HandleOnPlacementContentReady({0})", placement.GetName());

		// Compares references, so only the launch placement changes contentReady; Quit checks the
		// exit placement's readiness directly.
		if(placementAppLaunch == placement)
		{
			ShowMessage("loadedLevelName == "+Application.loadedLevelName);
			
			loadError = false;

			contentReady = true;	
		}
	}
	
	/// <summary>
	/// 動画を再生するとき
	/// </summary>
	private static void HandleOnPlacementContentShow(TJPlacement placement)
	{
		ShowMessage("HandleOnPlacementContentShow({0})", placement.GetName());
		// Unity's bool conversion is false for a null or destroyed object; the object must carry
		// an AudioSource, or GetComponent returns null and the next access throws.
		if(bgmObject){
			if(bgmObject.GetComponent<AudioSource>().isPlaying){
				bgmObject.GetComponent<AudioSource>().Pause();
			}
		}
	}
	
	/// <summary>
	/// 動画再生完了したとき
	/// </summary>
	private static void HandleOnPlacementContentDismiss(TJPlacement placement)
	{
		ShowMessage("************ HandleOnPlacementContentDismiss({0})", placement.GetName());
		
		// Closing the exit ad ends the app, except on iPhone, where the app keeps running.
		if (placement == placementAppClose)
		{
			if(Application.platform != RuntimePlatform.IPhonePlayer)
			{
				Debug.Log("************************** Tapjoy Application Quit");
				Destroy();
				Application.Quit();
			}
		}
		else
		{
			Tapjoy.GetCurrencyBalance();
			if(bgmObject){
				if(bgmObject.GetComponent<AudioSource>().isPlaying == false){
					bgmObject.GetComponent<AudioSource>().Play ();
				}
			}

			// Besides bgmObject, the BGMManager instance's AudioSource is started again; clearing
			// the flag before videoAdsComplete keeps a later dismissal from repeating the call.
			if(videoCompleteFlg){
				BGMManager.instance.GetComponent<AudioSource>().Play();
				videoCompleteFlg = false;
				AdsController.instance.videoAdsComplete();
			}
		}
	}
	
	/// <summary>
	/// パーチェースリクエスト
	/// </summary>
	private static void HandleOnPurchaseRequest(TJPlacement placement, TJActionRequest actionRequest, string productId)
	{
		// No product is granted here; the request is only logged and marked completed.
		ShowMessage("OnPurchaseRequest {0} {1} {2}", placement.GetName(), actionRequest.requestID, productId);
		
		// Your app must call either TJActionRequest.completed() or TJActionRequest.didFail() when
		// you are done processing the purchase. This allows the Tapjoy SDK to finish processing this action.
		actionRequest.Completed();
	}
	
	/// <summary>
	/// リワードリクエスト成功
	/// </summary>
	private static void HandleOnRewardRequest(TJPlacement placement, TJActionRequest actionRequest, string itemId, int quantity)
	{
		ShowMessage("OnRewardRequest {0} {1} {2} {3}", placement.GetName(), actionRequest.requestID, itemId, quantity);
		
		// Your app must call either TJActionRequest.completed() or TJActionRequest.didFail() when
		// you are done processing the reward. This allows the Tapjoy SDK to finish processing this action.
		actionRequest.Completed();
	}
	
	/// <summary>
	/// ShowMessage
	/// </summary>
	public static void ShowMessage(string format, params object[] args)
	{
		// Text always passes through string.Format, even without args, so a literal brace inside
		// it raises FormatException.
		string s = string.Format(format, args);
		Debug.Log(s);
	}

	/// <summary>
	/// BGMのオブジェクトをセットする
	/// </summary>
	/// <param name="_bgmObject">BGMのオブジェクト</param>
	public static void SetBGMObject(GameObject _bgmObject){
		// Must be called before an ad shows for the music to pause and resume around it.
		bgmObject = _bgmObject;
	}
}
