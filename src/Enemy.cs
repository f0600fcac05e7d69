/*
 * Runs one wandering character that the player taps twice. The first tap stops it, brings the
 * player beside it and plays the drink and reaction frames. The second tap knocks it off screen,
 * grants experience and destroys it. Setup picks a type and fills a five-frame sprite set that
 * every animation method indexes. Update waits out a random delay before each iTween walk, and
 * RandomWalkCompleteHandler schedules the next one. status only moves forward, 0 to 1 to 2, and
 * onClickProc branches on it.
 */
using UnityEngine;
using System.Collections;

public class Enemy : MonoBehaviour {

	/// <summary>
	/// 0 means untouched and wandering, 1 means tapped once, 2 means tapped twice; Update and
	/// onClickProc both branch on this value.
	/// </summary>
	public int status;

	public bool tapDisableFlg;

	/// <summary>
	/// Only counts down while status is 1 and is never reset, so after the first tap, further taps
	/// are refused for 1.5 seconds.
	/// </summary>
	public float tapDisableTime = 1.5f;
	/// <summary>
	/// Seconds that Update waits before starting a random walk, counted in randomWalkTime.
	/// </summary>
	public float randomWalkStartTime;

	float randomWalkTime;

	/// <summary>
	/// Stops Update from starting a second RandomWalkProc while one is running;
	/// RandomWalkCompleteHandler clears it.
	/// </summary>
	bool randomWalking;

	//敵タイプ。中ボスこと、B型以外には赤ドレスと、K型がいる。
	int enemyType;

	//操作キャラの行動。
	int actionId;

	/// <summary>
	/// Values above 0 make Yopparai and onClickProc read RareCharData for this id and count it in
	/// gotRareChar[aruaruId - 1].
	/// </summary>
	public int aruaruId;

	public SpriteRenderer mainSprite;

	/// <summary>
	/// Frames by index: 0 stand, 1 and 2 walk, 3 Drink, 4 Yopparai.
	/// </summary>
	public Sprite[] sprites;

	/// <summary>
	/// Copied from the renderer's sortingOrder every frame.
	/// </summary>
	public int sortOrder;

	// Use this for initialization
	void Awake () {
		// A huge start time means no random walk begins until updateRandomWalkTime sets a real
		// delay.
		randomWalkStartTime = 99999.0f;
	}
	
	// Use this for initialization
	void Start () {

	}

	//enemyAppear(初期化時）かplayerEat後に呼ばれるのだ。
	public void Setup(int et = 0,int paramAruaruId = 0){

		status = 0;

		// et 0 means random: a 1-in-20 chance of type 3, otherwise type 1 on stage 3, or 1 or 2
		// elsewhere, since the int Random.Range excludes its upper bound.
		if (et == 0) {

			//20に1回は赤ドレス
			if (Random.Range (0, 20) == 0) {
				enemyType = 3;
			} else {
				//チュートリアルの時はスケジュールかAかしか出さない。
				if (UserData.instance.data.stage == 3) {
					enemyType = 1;	
				} else {
					enemyType = Random.Range (1, 3);
				}

			}

		} else {
			enemyType = et;
		}

		Debug.Log ("enemyType:" + enemyType);
			
		// For example, type 2 starts as "mob_2".
		string spriteName = "mob_" + enemyType;

		if (enemyType == 3) {
			
			// rn is 0 to 99: 0-30 gives 1 (31%), 31-55 gives 2 (25%), 56-75 gives 3 (20%), 76-90
			// gives 4 (15%), 91-99 gives 5 (9%); every value is covered, so rare never stays 0.
			int rare = 0;

			if (paramAruaruId == 0) {
				//レア度の決定。レアに従ってキャラ決定。
				int rn = Random.Range (0, 100);
		
				if (rn >= 0 && rn <= 30) {
					rare = 1;
				}
				if (rn >= 31 && rn <= 55) {
					rare = 2;
				}
				if (rn >= 56 && rn <= 75) {
					rare = 3;
				}
				if (rn >= 76 && rn <= 90) {
					rare = 4;
				}
				if (rn >= 91 && rn < 100) {
					rare = 5;
				}
		
				Debug.Log ("rare:" + rare);
				RareCharData[] rareChars = RareCharData.GetByRare (rare);
				Debug.Log ("rareCharsLen:" + rareChars.Length);
				// Picks one entry of that tier at random; an empty tier would make this index
				// fail.
				this.aruaruId = rareChars [Random.Range (0, rareChars.Length)].id;

			} else {
				this.aruaruId = paramAruaruId;
			}


			Debug.Log ("aruaruId:" + aruaruId);

			//ここはマスターを使わずベタに。都合３人。
			if (UserData.instance.data.stage == 1) {

				// On stage 1 this overrides both the random pick and paramAruaruId.
				aruaruId = 1;

			}

		} else {
			// Target is enemyType + 1; for example, type 2 with charId 7 gives "mob_2_7".
			int charId = ChibiCharData.GetCharIDByStageAndTarget (UserData.instance.data.stage, enemyType + 1);
			spriteName += "_" + charId;
			Debug.Log ("spriteName1:" + spriteName);
		}

		//認知なければベースを利用
		if (enemyType == 3 && aruaruId > 0) {
			// For example, aruaruId 4 gives "mob_3_4".
			spriteName += "_" + aruaruId;
		}

		Debug.Log ("spriteName2:" + spriteName);

		mainSprite = GetComponent<SpriteRenderer> ();

		var spriteList = new System.Collections.Generic.List<Sprite> ();

		//３人以上はアセットバンドル。ベースは画像的にReosurcesで行ける。BよりCが高レアみたいな仕組みは今のところなし。
		if (aruaruId > 1) {

			for (int i = 0; i < 5; i++) {
				var aSprite = Main.instance.assetBundleChibiChar.LoadAsset<Sprite> (spriteName + "_" + i);
				spriteList.Add (aSprite);
			}

		} else if (enemyType == 1 && UserData.instance.data.stage == 3) {

			for (int i = 0; i < 5; i++) {
				var aSprite = Main.instance.assetBundleChibiChar.LoadAsset<Sprite> (spriteName + "_" + i);
				spriteList.Add (aSprite);
			}

		} else {
			
			for (int i = 0; i < 5; i++) {
				var r = Resources.Load<Sprite>(spriteName + "_" + i);
				spriteList.Add (r);
			}

		}

		sprites = spriteList.ToArray ();

		//とりあえず通常の画像セット
		mainSprite.sprite = sprites[0];

	}

	//Playerサイ道動時に呼ばれる
	public void updateRandomWalkTime(){
		// Restarts the count so the next walk begins 1 to 4 seconds from now.
		randomWalkTime = 0.0f;
		randomWalkStartTime = Random.Range (1.0f, 4.0f);
	}

	// Update is called once per frame
	void Update () {

		sortOrder = GetComponent<SpriteRenderer> ().sortingOrder;

		if (status == 0) {

			randomWalkTime += Time.deltaTime;

			if (randomWalkTime > randomWalkStartTime && randomWalking == false) {
				randomWalking = true;
				StartCoroutine (RandomWalkProc ());
			}
			
		}

		if (status == 1) {

			// Decreases across frames, so tapDisableFlg stays true until the total time spent in
			// status 1 passes tapDisableTime.
			tapDisableTime -= Time.deltaTime;

			if (tapDisableTime > 0) {
				tapDisableFlg = true;
			} else {
				tapDisableFlg = false;
			}

		}

	}

	public void Drink(){
		mainSprite.sprite = sprites[3];
		actionId = 0;
	}

	public void Stand(){
		mainSprite.sprite = sprites[0];
		actionId = 0;
	}

	public void Walk(){
		actionId = 1;
		StartCoroutine (WalkProc());
	}

	/// <summary>
	/// Alternates frames 1 and 2 about every quarter second for as long as actionId stays 1; Stand,
	/// Drink and Yopparai end it by setting actionId to 0.
	/// </summary>
	IEnumerator WalkProc(){


		while (actionId == 1) {
			mainSprite.sprite = sprites [1];
			yield return new WaitForSeconds (0.25f);
			yield return null;

			// Without this check, a Drink or Stand frame set during the wait would be overwritten
			// by a walk frame.
			if (actionId == 1) {
				mainSprite.sprite = sprites [2];
			}
			yield return new WaitForSeconds (0.25f);

		}

		yield return null;
	}

	public void Left(){
		transform.rotation = Quaternion.Euler(new Vector3(0,0,0));
	}

	public void Right(){
		// Mirrors the sprite by turning 180 degrees around Y.
		transform.rotation = Quaternion.Euler(new Vector3(0,180,0));
	}

	public void Yopparai(){
		mainSprite.sprite = sprites[4];

		if (aruaruId > 0) {
			// A positive turnFix forces these characters to face left.
			if (RareCharData.MasterByID(aruaruId).turnFix > 0) {
				Left();
			}
		}

		actionId = 0;
	}

	/// <summary>
	/// Each axis changes with a 50% chance: x jumps to the other side of centre (0.5 to 2.6 units
	/// out) and sets the facing, while y goes anywhere from -2.3 to 3.27. If neither changes,
	/// MoveTo still runs to the current spot, so the completion handler still reschedules.
	/// </summary>
	IEnumerator RandomWalkProc(){
		var currentX = transform.localPosition.x;
		var currentY = transform.localPosition.y;
		var moving = false;
		float targetX;
		float targetY;

		if (Random.Range (0, 2) == 0) {
			if (currentX > 0) {
				targetX = Random.Range (-2.6f, -0.5f);
				Left ();
			} else {
				targetX = Random.Range (0.5f, 2.6f);
				Right ();
			}
			moving = true;
		} else {
			targetX = currentX;
		} 

		if (Random.Range (0, 2) == 0) {
			targetY = Random.Range (-2.3f, 3.27f);
			moving = true;
		} else {
			targetY = currentY;
		}

		if (moving) {
			Walk ();
		}
			
		// iTween calls RandomWalkCompleteHandler by name on this object when the move ends.
		iTween.MoveTo (gameObject, iTween.Hash ("x", targetX, "y", targetY, "speed", 0.7, "oncomplete", "RandomWalkCompleteHandler", "easetype", iTween.EaseType.easeInOutSine));
		yield return null;
	}

	/// <summary>
	/// Refuses the tap during the lockout, while Main disables taps, while the player moves, before
	/// WAIT_QUEST_TOUCH unless this object is named "tutoenemy", or while any object tagged
	/// "window" exists.
	/// </summary>
	public void OnClick(){

		//ちょんまげキャラ対策
		if (tapDisableFlg) {
			Debug.Log ("enemy return A");
			return;
		}

		//あれ。Main側で、防御してるのに必要あるのか。
		if (Main.instance.TapEnableFlg == false) {
			Debug.Log ("enemy return B");
			return;
		}

		//じぶんがプレイヤーの移動中に選択された場合は何もしない。
		if (Main.instance.playerMoving == true) {
			Debug.Log ("enemy return C");
			return;
		}		

		if (UserData.instance.data.tutoProgress <= TutoData.TutoStage.WAIT_QUEST_TOUCH && gameObject.name != "tutoenemy") {
			Debug.Log ("enemy return D");
			return;
		}

		if (GameObject.FindGameObjectsWithTag ("window").Length > 0) {
			Debug.Log (GameObject.FindGameObjectsWithTag ("window").Length);
			Debug.Log ("enemy return E:" + GameObject.FindGameObjectsWithTag ("window").Length);
			return;
		}

		StartCoroutine (onClickProc());
	}

	IEnumerator onClickProc(){

		Main.instance.mainPlayer.GetComponent<PlayerAction> ().updateRandomWalkTime ();

		//ならび
		if (status == 0) {

			//敵の状態は捕食前に。まだ１つの行動にとどめる。
			status = 1;

			//選んだ敵の動きを止める
			iTween.Stop (this.gameObject);

			// Puts the player 0.9 units on the centre side: an enemy at x 1.5 puts the player at
			// 0.6, facing right, with the enemy facing left.
			float playerDest = 0;
			if (transform.position.x > 0) {
				playerDest = transform.position.x - 0.9f;
				Main.instance.mainPlayer.GetComponent<PlayerAction> ().Right();
				Left ();
			} else {
				playerDest = transform.position.x + 0.9f;
				Main.instance.mainPlayer.GetComponent<PlayerAction> ().Left();
				Right ();
			}
	
			//ほんとならここ必要ないけどね。
			Main.instance.mainPlayer.GetComponent<PlayerAction> ().Walk ();

			// The move lasts 0.1 s, matched by the wait that follows.
			iTween.MoveTo (Main.instance.mainPlayer, iTween.Hash ("x", playerDest, "y", transform.position.y, "time", 0.1, "easetype", iTween.EaseType.easeOutExpo));
			yield return new WaitForSeconds(0.1f);

			//オブジェクトロックをかける。
			Main.instance.lockObj = this.gameObject;

			Main.instance.mainPlayer.GetComponent<PlayerAction>().BeforeEat();

			AudioClip clip = Resources.Load("se_tap1_1",typeof(AudioClip)) as AudioClip;

			AudioSource.PlayClipAtPoint(clip, Camera.main.gameObject.transform.position);

			//始めからこちらの設定が必要。
			Drink();

			// Type 3 keeps the empty text, but the check below only shows speech for types 1 and
			// 2.
			string serif = string.Empty;

			if (enemyType == 1) {
				//Aマニュアル
				var serifs = new string[]{ TextData.MasterByID(2100).text, TextData.MasterByID(2101).text, TextData.MasterByID(2102).text, TextData.MasterByID(2103).text, TextData.MasterByID(2106).text };
				serif = serifs [Random.Range (0, 5)];
			} else if (enemyType == 2) {

				//マニュアル系。
				var serifs = new string[]{ TextData.MasterByID(2104).text, TextData.MasterByID(2105).text, TextData.MasterByID(2106).text };
				serif = serifs [Random.Range (0, 3)];

			}

			// One chance in three to show the line.
			if (Random.Range (0, 3) == 0 && (enemyType == 1 || enemyType == 2)) {
				Main.instance.mainPlayer.GetComponent<PlayerAction> ().ShowSerif (serif);
			} else {
				Main.instance.mainPlayer.GetComponent<PlayerAction> ().HideSerif ();
			}		

			yield return new WaitForSeconds(1.0f);

			Main.instance.mainPlayer.GetComponent<PlayerAction> ().Stand ();

			if(UserData.instance.data.tutoProgress == TutoData.TutoStage.WAIT_TOUCH_MOB){
				UserData.instance.data.tutoProgress = TutoData.TutoStage.FIRST_MOB_CRUSH;
			}

			Yopparai ();

			//安定と空間の珍客。
			if (aruaruId > 0) {
				Debug.Log ("aruaruid:" + aruaruId);
				// A count of 0 means this rare character has not been met before, so the AruAruWin
				// window opens; the count rises on every encounter.
				if (UserData.instance.data.gotRareChar [aruaruId - 1] == 0) {

					GameObject aruaruWin = UGUITools.LoadAndAddChild (Main.instance.uiroot, "AruAruWin");
					aruaruWin.GetComponent<AruAruWinController> ().Show (aruaruId);

				} 
				UserData.instance.data.gotRareChar [aruaruId - 1]++;
			}


		//攻撃
		} else if(status == 1){

			iTween.Stop (Main.instance.mainPlayer);
			// Also stops any later tap from reaching here; with status 2, neither branch runs
			// again.
			tapDisableFlg = true;

			//実際に食べる方
			if (UserData.instance.data.tutoProgress == TutoData.TutoStage.TUTO_LV_INIT) {
				UserData.instance.data.tutoProgress = TutoData.TutoStage.FIRST_MOB_CRUSH_END;
			}

			Debug.Log("PlayerMoving:" + Main.instance.playerMoving);
			// Other enemies' OnClick return early while this is true; it is cleared near the end
			// of this branch.
			Main.instance.playerMoving = true;

			status = 2;

			Debug.Log ("********* status 1 ********");

			float playerDest = 0;
			if (transform.position.x > 0) {
				playerDest = transform.position.x - 0.9f;
				Main.instance.mainPlayer.GetComponent<PlayerAction> ().Right ();
			} else {
				playerDest = transform.position.x + 0.9f;
				Main.instance.mainPlayer.GetComponent<PlayerAction> ().Left ();
			}

			Main.instance.mainPlayer.GetComponent<PlayerAction> ().Walk ();
			iTween.MoveTo (Main.instance.mainPlayer, iTween.Hash ("x", playerDest, "y", transform.position.y, "time", 0.3, "easetype", iTween.EaseType.easeOutExpo));

			//オブジェクトロックをかける。
			Main.instance.lockObj = this.gameObject;

			yield return new WaitForSeconds(0.3f);

			if (aruaruId > 0) {
				if (RareCharData.MasterByID(aruaruId).turnFix > 0) {
					Left();	
				}
			}

			float flyingPosX;

			// Flies off 10 units out on its own side.
			if (transform.position.x > 0) {
				flyingPosX = 10;
			} else {
				flyingPosX = -10;
			}

			float flyingPosY = transform.position.y + 0.2f;

			iTween.MoveTo (this.gameObject, iTween.Hash ("x", flyingPosX, "y", flyingPosY, "time", 0.7, "easetype", iTween.EaseType.easeInOutSine));


			//焼きスイカに備えて親アセットにいる方を使用する
			Main.instance.mainPlayer.GetComponent<PlayerAction> ().Eating();

			AudioClip clip = Resources.Load("se_tap2_1",typeof(AudioClip)) as AudioClip;

			AudioSource.PlayClipAtPoint(clip, Camera.main.gameObject.transform.position);

			Main.instance.mainPlayer.GetComponent<PlayerAction> ().HideSerif ();

			UserData.instance.data.currentExp ++;
			// Gives 2 experience when doubleExp is set or clearCount is above 0, otherwise 1.
			if(UserData.instance.data.doubleExp || UserData.instance.data.clearCount > 0){
				UserData.instance.data.currentExp ++;
			}

			Main.instance.UpdateExpArea();

			//ランダムで飛び
			yield return new WaitForSeconds(1.0f);

			// With clearCount above 0 but no doubleExp, both checks pass, so this ITEM_END is
			// replaced by END below.
			if(UserData.instance.data.stage == 1 && UserData.instance.data.currentExp == 6 && UserData.instance.data.doubleExp == false){
				//理科を２回タップするくだり
				UserData.instance.data.tutoProgress = TutoData.TutoStage.ITEM_END;
			}

			if(UserData.instance.data.doubleExp || UserData.instance.data.clearCount >  0){
				if(UserData.instance.data.stage == 1 && UserData.instance.data.currentExp == 6){
					UserData.instance.data.tutoProgress = TutoData.TutoStage.END;
				}
			}


			Main.instance.CheckExp();


			// Alpha 0 hides the sprite before the object is destroyed.
			GetComponent<SpriteRenderer>().color = new Color(1.0f,1.0f,1.0f,0.0f);
			yield return new WaitForSeconds(0.2f);

			//広告リターンカウント
			UserData.instance.data.movieRewardCount ++;
			Main.instance.mainPlayer.GetComponent<PlayerAction>().Stand();
			Main.instance.playerMoving = false;

			// Adds TickSec() plus 60 to enemyNextTime.
			UserData.instance.data.enemyNextTime.Add(TimeHelper.TickSec () + 60);

			Object.Destroy (this.gameObject);

		}

		yield return null;

	}

	//ランダムウォーク終了
	void RandomWalkCompleteHandler(){
		// Ends the walk frames, allows the next walk and draws a new 1 to 4 second delay.
		Stand ();
		randomWalking = false;
		updateRandomWalkTime ();
	}
}
