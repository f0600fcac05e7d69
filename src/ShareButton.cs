/*
 * Starts a screenshot with scrMode 0 through the shared Screenshot instance.
 */
using UnityEngine;

public class ShareButton : MonoBehaviour {
	//SocialSendのテキストで共有
	public void OnClick(){
		Screenshot.instance.scrMode = 0;
		Screenshot.instance.SSStart();
	}
}
