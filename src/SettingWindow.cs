/*
 * Fills the title and two labels with entries 4, 5 and 6 from TextData on Start; both buttons only
 * destroy the window.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingWindow : MonoBehaviour {
	public Text Label1, Label2, TitleLabel;

	void Start() {
		TitleLabel.text = TextData.MasterByID (4).text;
		Label1.text = TextData.MasterByID (5).text;
		Label2.text = TextData.MasterByID (6).text;
	}
	void Update() {
	}
	public void OnClickEnter() {
		Destroy(gameObject);
	}
	
	public void OnClickCancel() {
		Destroy(gameObject);
	}
}
