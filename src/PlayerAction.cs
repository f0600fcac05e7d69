/*
 * Drives the player sprite. It covers poses chosen by index from sprites loaded for the stage's
 * character, a two-frame walk, facing by rotation, a speech bubble, and random strolls. Setup must
 * run first, since it fills mainSprite and sprites and only then lets Update count idle time. Once
 * updateRandomWalkTime has set a delay, Update starts a stroll after that much idle time. The
 * stroll tweens the object, and its completion handler stands the player and draws a new delay.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PlayerAction : MonoBehaviour {
	public SpriteRenderer mainSprite;
	public Sprite[] sprites;
	public GameObject serif;
	public Text serifText;
	//0:立ち 1:歩き 2:食事前 4:食事中
	private int actionId;
	/// <summary>
	/// Starts at 99999 seconds, so no stroll begins until updateRandomWalkTime sets a delay of 4 to
	/// 6 seconds.
	/// </summary>
	float randomWalkStartTime = 99999.0f;
	float randomWalkTime;
	bool randomWalking;
	bool setupFlg;

	public void Setup()
	{
		// The loaded set needs sprite indices 0 to 4: 0 stands, 1 and 2 are the walk frames, and 3
		// and 4 belong to BeforeEat and Eating.
		mainSprite = this.GetComponent<SpriteRenderer>();
		int charID = ChibiCharData.GetCharIDByStageAndTarget(UserData.instance.data.stage, 0);
		Debug.Log("PlayerCharId:" + charID);
		sprites = Resources.LoadAll<Sprite>("player_" + charID);
		HideSerif();
		this.Stand();
		setupFlg = true;
	}

	public void updateRandomWalkTime()
	{
		// Early in the tutorial this returns before setting a delay, so the previous delay stays;
		// the initial 99999 keeps the player still.
		if (UserData.instance.data.tutoProgress <= TutoData.TutoStage.WAIT_QUEST_TOUCH)
			return;
		//敵をタップした時に止められた散歩も数え直す
		randomWalking = false;
		randomWalkTime = 0.0f;
		randomWalkStartTime = Random.Range (4.0f,6.0f);
	}

	//Idle
	public void Stand(){
		mainSprite.sprite = sprites[0];
		actionId = 0;
	}

	//歩く
	public void Walk(){
		actionId = 1;
		// actionId 1 keeps the coroutine's loop running, and any pose method that changes it ends
		// the loop within half a second.
		StartCoroutine(WalkProc());
	}

	public void Left(){
		// Rotation 0 faces one way, and Right turns 180 degrees about Y, which mirrors the sprite.
		this.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f));
	}

	public void Right(){
		this.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 180.0f, 0.0f));
	}

	IEnumerator WalkProc()
	{
		while(actionId == 1){
			mainSprite.sprite = sprites[2];
			yield return new WaitForSeconds(0.25f);
			// Rechecked after the wait so that a pose set meanwhile isn't overwritten by a walk
			// frame.
			if(actionId == 1){
				mainSprite.sprite = sprites[1];
			}
			yield return new WaitForSeconds(0.25f);
		}
	}

	//食事前ポーズ
	public void BeforeEat(){
		actionId = 2;
		mainSprite.sprite = sprites[3];
	}

	//食事中
	public void Eating(){
		actionId = 4;
		mainSprite.sprite = sprites[4];
	}

	public void ShowSerif(string text){
		serifText.text = text;
		serif.SetActive(true);
	}

	public void HideSerif(){
		serif.SetActive(false);
	}

	void Update () {
		//隙を見て歩く。
		if(setupFlg && randomWalking == false){
			randomWalkTime += Time.deltaTime;
			if(randomWalkTime > randomWalkStartTime){
				randomWalking = true;
				StartCoroutine(RandomWalkProc());
			}
		}
	}

	//random walk proc
	IEnumerator RandomWalkProc(){
		//X軸範囲-2~2    Y軸範囲-1.65~1.65
		float targetX = this.transform.localPosition.x;
		float targetY = this.transform.localPosition.y;
		// Integer Random.Range excludes its maximum, so each axis changes with a one-in-two
		// chance. X jumps to the other side of 0: from x = 1.2 to somewhere in -2 to -0.5, facing
		// by Left, or from x ≤ 0 to 0.5 to 2, facing by Right.
		if(Random.Range(0,2) == 0){
			if(targetX > 0.0f){
				targetX = Random.Range(-2.0f,-0.5f);
				Left();
			}else{
				targetX = Random.Range(0.5f,2.0f);
				Right();
			}
		}
		if(Random.Range(0,2) == 0){
			// Y likewise moves across 0, into -1.65 to -0.5 or into 0.5 to 1.65. When neither axis
			// changes, the target is the current position.
			targetY = targetY > 0.0f ? Random.Range(-1.65f,-0.5f) : Random.Range(0.5f,1.65f);
		}
		Walk();
		// iTween moves at 0.7 units per second with ease-out and calls RandomWalkCompleteHandler
		// on this object by name when done. The coroutine only starts the tween and ends.
		iTween.MoveTo(this.gameObject, iTween.Hash("x",targetX,"y",targetY,"speed",0.7,"oncomplete","RandomWalkCompleteHandler", "easetype", iTween.EaseType.easeOutQuad));
		yield return null;
	}

	/// <summary>
	/// Clearing randomWalking here matters, because updateRandomWalkTime returns before doing so
	/// while tutorial progress is early.
	/// </summary>
	void RandomWalkCompleteHandler(){
		this.Stand();
		randomWalking = false;
		updateRandomWalkTime();
	}
}
