/*
 * Shows a fill-based progress bar. On the next button it plays a sound, hides the big banner ad
 * and reloads the Main scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class NextStageProcess : MonoBehaviour {
	public Image progressBar;
	public GameObject nextButton;

	public void SetProgress(float progress){
		progressBar.fillAmount = progress;
	}

	public void OnClickNext(){
		SoundEffect.Play("se_Button");
		AdsController.instance.bigBannerHide();
		Application.LoadLevel("Main");
	}
}
