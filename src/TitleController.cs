/*
 * Shows the title image for the current stage, loaded from Resources as "IF_title" plus the stage
 * number, waits six seconds, resets scene and experience, then loads Story.
 */
using UnityEngine;
using System.Collections;

public class TitleController : MonoBehaviour {

	public UnityEngine.UI.Image TitleImage;
	// Use this for initialization
	void Start () {
		StartCoroutine(nextScene());
	}
	
	IEnumerator nextScene () {
		TitleImage.sprite = Resources.Load<Sprite>("IF_title"+UserData.instance.data.stage);	
		yield return new WaitForSeconds (6.0f);
		UserData.instance.data.scene = 1;
		UserData.instance.data.currentExp = 0;
		Application.LoadLevel("Story"); 
	}

	// Update is called once per frame
	void Update () {
	}
}
