/*
 * Singleton that persists across scenes, drives nend banners, icons and an interstitial, and picks
 * a rewarded-video provider. CheckVideoAds decides whether a video offer is due. TapjoyLoad or
 * AdStirLoad then polls its provider once per second, falls back to the other provider when its
 * own load fails, and stops when both have failed. A successful load sets movieRewardChar to 2 and
 * saves; videoAdsComplete later grants the reward and resets it to 0. setup must run before the
 * icon methods, since it fills nendIcon1 and nendIcon2.
 */
using UnityEngine;
using System.Collections;

using com.ad_stir.integration;
using NendUnityPlugin.AD;


public class AdsController : MonoBehaviour {

	public static AdsController instance;
	GameObject ZucksBannerObj;

	public GameObject nendIcon1Obj;
	public GameObject nendIcon2Obj;
	public GameObject nendBannerObj;
	public GameObject nendBigBannerObj;
	public GameObject nendInterstitialObj;

	public bool videoLoadError;
	public AdsSettingData movieData;

	NendAdIcon nendIcon1;
	NendAdIcon nendIcon2;

	/// <summary>
	/// Seconds added to the current tick time to form movieRewardTime after a completed video.
	/// </summary>
	public int videoAdsDuration = 30;
	// Use this for initialization
	void Awake () {
		instance = this;
		DontDestroyOnLoad(gameObject);
	}
	void Start () {
		setup();
	}

	public  void setup(){
		StartCoroutine(AdsSettingData.loadFromWWW());
		nendIcon1 = nendIcon1Obj.GetComponent<NendAdIcon>();
		nendIcon2 = nendIcon2Obj.GetComponent<NendAdIcon>();

		NendAdInterstitial.Instance.Load("YOUR_NEND_API_KEY", "YOUR_NEND_SPOT_ID");
	}

	public void showInterstitial(){
		NendAdInterstitial.Instance.Show();
	}

	public void bannerShow()
	{
		nendBannerObj.GetComponent<NendAdBanner>().Show();
	}

	public void bannerHide()
	{
		nendBannerObj.GetComponent<NendAdBanner>().Hide();
	}

	public void videoAdsComplete(){
		// Example: with the default 30 and TickSec() at 1000, the reward lasts until tick 1030;
		// setting movieRewardChar back to 0 lets CheckVideoAds offer another video.
		UserData.instance.data.movieRewardTime = TimeHelper.TickSec() + videoAdsDuration;
		UserData.instance.data.movieRewardChar = 0;
		UserData.instance.data.movieRewardChar = 0;
		UserData.instance.data.itemNum ++;
		DialogManager.Instance.SetLabel("Ok","Cancel","Close");
		DialogManager.Instance.ShowSubmitDialog(TextData.MasterByID(38).text,(result)=>{
			Debug.Log("submited!");
		});
		Main.instance.UpdateExpArea();
	}

	public void bigBannerShow()
	{
		nendBigBannerObj.GetComponent<NendAdBanner>().Show();
	}
	public void bigBannerHide()
	{
		nendBigBannerObj.GetComponent<NendAdBanner>().Hide();
	}

	public void IconShow1(){
		// Icons stay hidden until the tutorial has reached its END stage.
		if(UserData.instance.data.tutoProgress == TutoData.TutoStage.END)
			nendIcon1.Show();
	}
	public void IconHide1(){
		nendIcon1.Hide();
	}
	public void IconShow2(){
		if(UserData.instance.data.tutoProgress == TutoData.TutoStage.END)
			nendIcon2.Show();
	}
	public void IconHide2(){
		nendIcon2.Hide();
	}

	/// <summary>
	/// Waits 3 seconds, then proceeds only when no objects tagged enemy remain; stage 1 with under
	/// 7 experience is skipped.
	/// </summary>
	public IEnumerator CheckVideoAds(){
		Debug.Log("******************** movieRewardCount:" + UserData.instance.data.movieRewardCount);
		yield return new WaitForSeconds(3f);
		Debug.Log("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa");
		if(GameObject.FindGameObjectsWithTag("enemy").Length == 0){
			if(UserData.instance.data.stage == 1 && UserData.instance.data.currentExp < 7){
				yield break;
			}
			// An offer starts only once the watched count reaches nextMaxMovieRewardCount and no
			// reward character is pending (0). Provider id 0 is Tapjoy and 1 is AdStir; any other
			// id starts nothing.
			if(UserData.instance.data.movieRewardCount >= UserData.instance.data.nextMaxMovieRewardCount
				&& UserData.instance.data.movieRewardChar == 0 ){
				Debug.Log("bbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbb");
				instance.movieData = AdsSettingData.MasterByID(AdsSettingData.RefreshMovieKind());
				Debug.Log("#################AdsController.instance.movieData.id:" + instance.movieData.id);
				if(instance.movieData.id == 0)
					StartCoroutine(TapjoyLoad());
				else if(instance.movieData.id == 1)
					StartCoroutine(AdStirLoad());
			}
		}
		yield return null;
	}
	/// <summary>
	/// Polls each second; the success branch wins when contentReady is set without loadError.
	/// </summary>
	IEnumerator TapjoyLoad(){
		TapjoyIntegration.LoadContent();
		while(true){
			if(!TapjoyIntegration.loadError && TapjoyIntegration.contentReady){
				Main.instance.friend.GetComponent<FriendAction>().tapFlg = false;
				UserData.instance.data.movieRewardChar = 2;
				UserData.Save();
				break;
			}
			else if(TapjoyIntegration.loadError){
				//ロードエラーの場合
				if(AdStirIntegration.instance.loadError){
					//両方エラーの場合
					yield break;
				}
				else{
					//タップジョイエラーの時
					instance.movieData = AdsSettingData.MasterByID(1);
					// movieData is switched to provider 1 first, so later code sees the fallback
					// provider.
					StartCoroutine(AdStirLoad());
					break;
				}
			}
			else{
				//ロード中
				yield return new WaitForSeconds(1f);
			}
		}
	}
	IEnumerator AdStirLoad(){
		Debug.Log("########### AdStir Load");
		while(true){
			Debug.Log("########### AdStir Loading");
			if(!AdStirIntegration.instance.loadError && AdStirIntegration.instance.loaded){
				Debug.Log("########### AdStir Load Success");
				//アドスターロード成功時の処理
				Main.instance.friend.GetComponent<FriendAction>().tapFlg = false;
				UserData.instance.data.movieRewardChar = 2;
				UserData.Save();
				break;
			}
			else if(AdStirIntegration.instance.loadError){
				Debug.Log("########### AdStir Load Error");
				//アドスターロードエラーの場合
				if(TapjoyIntegration.loadError){
					//両方エラーの場合
					yield break;
				}
				else{
					//アドスターエラーの時
					instance.movieData = AdsSettingData.MasterByID(0);
					StartCoroutine(TapjoyLoad());
					break;
				}
			}
			else{
				//ロード中
				yield return new WaitForSeconds(1f);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
