/*
 * Opens a menu window under Main's UI root and keeps the last awoken instance in a static field.
 */
using UnityEngine;

public class BottomButtonController : MonoBehaviour {
	public static BottomButtonController instance;

	void Awake () {
		instance = this;
	}

	//GetItemWindow DictionaryWindow ComebackWindow SettingWindow
	public void OnClickBtn1(GlobalNameSpace.SelectedMenu menu){
		SoundEffect.Play("se_Button");
		// The prefab name is the enum value plus Window, so SelectedMenu.Setting loads
		// SettingWindow, placed at the centre of its parent.
		GameObject inst = UGUITools.LoadAndAddChild(Main.instance.uiroot, menu + "Window");
		inst.transform.localPosition = Vector3.zero;
	}
}
