/*
 * Add-in whose Show hides the current controller's frontFade overlay and shows param1 in MainText,
 * so param1 must be set before Show is called.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TextViewAddIn : MonoBehaviour, StoryPopAddIn {
	public Text MainText;
	
	public string param1 { get; set; }
	public string param2 { get; set; }
	public string param3 { get; set; }


	// Use this for initialization
	void Start () {
	
	}
	
	public void Show(){
		StoryPopupController.instance.frontFade.SetActive(false);
		MainText.text = param1;
	}

	IEnumerator wait(){
		yield return new WaitForSeconds(1.8f);
	
	}

	
	// Update is called once per frame
	void Update () {
	
	}
}
