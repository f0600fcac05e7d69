/*
 * Shows an animated team title: Show picks a team sprite and name text from param1 and param2,
 * then starts Anim. Anim slides the team image and HeadImage sideways, waits, then raises the
 * whole title from the low start position that Start sets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GokonStartTitle : MonoBehaviour, StoryPopAddIn {
	public int type;
	public Image TeamTypeImage;
	public Text TeamName;
	public GameObject HeadImage;
	public string param1 { get; set; }
	public string param2 { get; set; }
	public string param3 { get; set; }
	void Start() {
		gameObject.transform.localPosition = new Vector3(0, -440, 0);
	}

	public void Show() {
		Debug.Log ("HeadLabel.Show()");

		// param1 "M" gives the man sprite and a name made of the stage's master-data name plus
		// param2; any other value shows param2 alone.
		if (param1 == "M") {
			int stageid = UserData.instance.data.stage;
			// The stage id from saved user data is used unless a GameObject named "Story" exists,
			// in which case that popup controller's stage wins.
			if (GameObject.Find ("Story") != null) {
				stageid = GameObject.Find ("Story").GetComponent<StoryPopupController> ().stage;
			}
			TeamTypeImage.sprite = Resources.Load<Sprite>("IF_team_man");
			TeamName.text = StageData.MasterByID (stageid).name + param2;
		}
		else {
			TeamTypeImage.sprite = Resources.Load<Sprite>("IF_team_lady");
			TeamName.text = param2;
		}
		StartCoroutine(Anim());
	}

	IEnumerator Anim() {
		iTween.MoveTo(TeamTypeImage.gameObject, iTween.Hash(
			"x", -273f,
			"time", 0.5f,
			"islocal", true,
			"easetype", iTween.EaseType.easeOutQuad
		));
		iTween.MoveTo(HeadImage, iTween.Hash(
			"x", 82f,
			"time", 0.5f,
			"islocal", true,
			"easetype", iTween.EaseType.easeOutQuad
		));

		// The 1.5 s wait spans the 0.5 s slides plus 1 s of holding before the title rises from y
		// -440 to y 0.
		yield return new WaitForSeconds(1.5f);

		iTween.MoveTo(gameObject, iTween.Hash(
			"y", 0,
			"time", 0.5f,
			"islocal", true,
			"easetype", iTween.EaseType.easeOutQuad
		));

		yield return new WaitForSeconds(0.5f);
		yield return null;
	}

	void Update () {
	}
}
