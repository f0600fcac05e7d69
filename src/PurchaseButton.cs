/*
 * Plays a sound and calls the PurchaseController method named by method through SendMessage, so
 * the name must match a method on that object.
 */
using UnityEngine;

public class PurchaseButton : MonoBehaviour {
	//PurchaseControllerのメソッド名
	public string method;

	public void OnClick(){
		SoundEffect.Play("se_Button");
		PurchaseController.instance.SendMessage(method);
	}
}
