/*
 * Holds one tutorial message window. OnClick advances tutoProgress from whichever of three waiting
 * stages is current, and TutorialController picks up the new stage on its next Update.
 */
using UnityEngine;

public class TutorialWindow : MonoBehaviour {

	public int startId = 0;
	public int endId = 0;
	public GameObject BG;
	public UnityEngine.UI.Text winText;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}


	public void SetText(string str){
		winText.text = str;
	}

	/// <summary>
	/// Onclicks this instance.
	/// </summary>
	public void OnClick(){

		// Restarts the random walk timers of the friend and of every object tagged "enemy", then
		// removes this window after 1.5 seconds.
		if(UserData.instance.data.tutoProgress == TutoData.TutoStage.WAIT_CRUSH_MOB){
			UserData.instance.data.tutoProgress = TutoData.TutoStage.WAIT_CRUSH_MOB_SUC;
			Main.instance.friend.GetComponent<FriendAction>().updateRandomWalkTime();
			GameObject[] e= GameObject.FindGameObjectsWithTag("enemy");
			foreach(GameObject mob in e){
				mob.GetComponent<Enemy>().updateRandomWalkTime();
			}
			Destroy(gameObject,1.5f);

		}

		// The new stages are never checked further down, so one click moves exactly one step.
		if(UserData.instance.data.tutoProgress == TutoData.TutoStage.WAIT_ITEM_TOUCH){
			UserData.instance.data.tutoProgress = TutoData.TutoStage.LV_MAX;

			
		}

		if(UserData.instance.data.tutoProgress == TutoData.TutoStage.WAIT_GACHA_TOUCH){
			UserData.instance.data.tutoProgress = TutoData.TutoStage.END_GACHA;
			
		}

	}
}
