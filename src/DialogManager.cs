/*
 * Opens modal dialogs through one shared instance that keeps the three button captions, which stay
 * null until SetLabel runs. Each call instantiates the Dialog prefab under Main's UI root and
 * hands it the message, captions, callback and whether the cancel button shows.
 */
using UnityEngine;

public class DialogManager {
	public static readonly DialogManager Instance = new DialogManager();
	string okLabel, cancelLabel, closeLabel;

	public void SetLabel(string ok, string cancel, string close){
		okLabel = ok;
		cancelLabel = cancel;
		closeLabel = close;
	}

	//OK/閉じる
	public void ShowSubmitDialog(string message, System.Action<bool> callback){
		Show(message, callback, false);
	}

	//OK/キャンセル/閉じる
	public void ShowSelectDialog(string message, System.Action<bool> callback){
		Show(message, callback, true);
	}

	/// <summary>
	/// select true shows the cancel button; the two public methods differ only in this flag.
	/// </summary>
	void Show(string message, System.Action<bool> callback, bool select){
		GameObject obj = UGUITools.LoadAndAddChild(Main.instance.uiroot, "Dialog");
		obj.transform.localPosition = Vector3.zero;
		obj.GetComponent<DialogWindow>().Setup(message, okLabel, cancelLabel, closeLabel, select, callback);
	}
}
