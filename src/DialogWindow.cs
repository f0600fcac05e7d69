/*
 * Shows a message with OK, cancel and close captions and reports the choice to one callback: true
 * from OK, false from cancel or close. Setup must run before any button is clicked, since the
 * callback is set only there.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogWindow : MonoBehaviour {
	public Text message;
	public Text okLabel;
	public Text cancelLabel;
	public Text closeLabel;
	public GameObject cancelButton;
	System.Action<bool> callback;

	public void Setup(string msg, string ok, string cancel, string close, bool select, System.Action<bool> cb){
		message.text = msg;
		okLabel.text = ok;
		cancelLabel.text = cancel;
		closeLabel.text = close;
		cancelButton.SetActive(select);
		callback = cb;
	}

	public void OnClickOk(){
		SoundEffect.Play("se_Button");
		Close(true);
	}

	//キャンセルと閉じる
	public void OnClickCancel(){
		SoundEffect.Play("se_Cancel");
		Close(false);
	}

	/// <summary>
	/// Unity delays Destroy to the end of the frame, so the callback still runs while the window
	/// exists. The callback must not be null.
	/// </summary>
	void Close(bool result){
		Destroy(gameObject);
		callback(result);
	}
}
