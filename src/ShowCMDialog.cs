/*
 * Offers a video ad. Watch shows Tapjoy content when the ad controller's movieData id is 0, an
 * AdStir video with videoAdsComplete as its callback when it is 1, and nothing for other ids. It
 * closes the dialog in every case. Close also clears the friend's tapFlg.
 */
using UnityEngine;
using com.ad_stir.integration;

public class ShowCMDialog : MonoBehaviour {
	//CM視聴：Tapjoyは閉じた時、AdStirは再生し終わった時にvideoAdsComplete
	public void OnClickWatch(){
		SoundEffect.Play("se_Button");
		if(AdsController.instance.movieData.id == 0){
			TapjoyIntegration.showContent();
		}else if(AdsController.instance.movieData.id == 1){
			AdStirIntegration.instance.ShowVideo(AdsController.instance.videoAdsComplete);
		}
		Destroy(gameObject);
	}

	public void OnClickClose(){
		SoundEffect.Play("se_Cancel");
		Main.instance.friend.GetComponent<FriendAction>().tapFlg = false;
		Destroy(gameObject);
	}
}
