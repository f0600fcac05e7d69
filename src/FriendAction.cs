/*
 * Drives a small sprite character that stands, walks, eats, wanders to random spots and, under the
 * right game state, opens a video-reward dialog when tapped. Setup must run first: it loads the
 * sprite set and sets setupFlg, and only then does Update count time, start random walks and check
 * taps. updateRandomWalkTime arms the next wander 4 to 6 seconds ahead. RandomWalkProc picks a
 * target and tweens there with iTween, and its completion handler stands the character and re-arms
 * the timer. actionId holds the current pose: WalkProc loops while it is 1, and taps count only
 * while it is 0.
 */
using UnityEngine;
using System.Collections;

public class FriendAction : MonoBehaviour {
	public SpriteRenderer mainSprite;
	public Sprite[] sprites;
	/// <summary>
	/// Current pose: 0 standing, 1 walking, 2 before eating, 4 eating.
	/// </summary>
	private int actionId;

	/// <summary>
	/// Set by a successful tap; once true it blocks every later tap until something sets it back to
	/// false, which nothing in this class does.
	/// </summary>
	public bool tapFlg;
	float randomWalkStartTime;
	float randomWalkTime;
	bool randomWalking;
	bool setupFlg;

	// Use this for initialization
	void Start () {
		// A threshold this large keeps Update from starting a random walk until
		// updateRandomWalkTime lowers it to 4 to 6 seconds.
		randomWalkStartTime = 99999.0f;
	}

	public void Setup()
	{
		mainSprite = this.GetComponent<SpriteRenderer>();
		int charID = ChibiCharData.GetCharIDByStageAndTarget(UserData.instance.data.stage, 1);	
		Debug.Log("CharId:" + charID);
		// Sprite indices used below are 0 standing, 1 and 2 walk frames, 3 the reward pose and 4
		// eating, so the folder must hold at least five sprites.
		sprites = Resources.LoadAll<Sprite>("friend_" + charID);
		this.Stand();
		// Set last so that Update never indexes sprites before they are loaded.
		setupFlg = true;
	}

	public void updateRandomWalkTime()
	{
		// Until tutorial progress passes 40 the threshold is left unchanged, so no wander is
		// armed.
		if (UserData.instance.data.tutoProgress <= TutoData.TutoStage.WAIT_QUEST_TOUCH)
			return;
		randomWalkTime = 0.0f;
		randomWalkStartTime = Random.Range (4.0f,6.0f);
	}
	
	//Idle
	public void Stand(bool startFlg = false){
		// With movieRewardChar at 2 the idle pose faces left and uses sprite 3, unless startFlg
		// asks for the plain pose.
		if(UserData.instance.data.movieRewardChar == 2 && !startFlg){
			Left ();
			mainSprite.sprite = sprites[3];
		}else{
			mainSprite.sprite = sprites[0];
		}
		// Setting 0 ends a running WalkProc loop at its next check and lets taps through again.
		actionId = 0;
	}
	
	//歩く
	public void Walk(){
		actionId = 1;
		StartCoroutine(WalkProc());
	}

	public void Left(){
		this.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f));
	}

	/// <summary>
	/// A 180 degree turn about Y mirrors the sprite to face right, while Left's 0 degrees faces
	/// left.
	/// </summary>
	public void Right(){
		this.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 180.0f, 0.0f));
	}

	IEnumerator WalkProc()
	{	
		while(actionId == 1){
			mainSprite.sprite = sprites[2];
			yield return new WaitForSeconds(0.25f);
			yield return null;
			// Checked again after the wait, so a Stand or Eating call made meanwhile keeps its
			// sprite instead of being overwritten by a walk frame.
			if(actionId == 1){
				mainSprite.sprite = sprites[1];
			}
			yield return new WaitForSeconds(0.25f);
		}
		yield return null;
	}
	
	//食事前ポーズ
	public void BeforeEat(){
		actionId = 2;
		StartCoroutine(BeforeEatProc());
	}
	
	IEnumerator BeforeEatProc()
	{
		mainSprite.sprite = sprites[0];
		yield return null;
	}


	//食事中
	public void Eating(){
		actionId = 4;
		mainSprite.sprite = sprites[4];
	}
	
	// Update is called once per frame
	void Update () {
		//隙を見て歩く。
		if(setupFlg){
			randomWalkTime += Time.deltaTime;
			// randomWalking stays true until RandomWalkCompleteHandler runs, so only one wander is
			// active at a time.
			if(randomWalkTime > randomWalkStartTime && randomWalking == false){
				randomWalking = true;
				StartCoroutine(RandomWalkProc());
			}

			//マウスイベント
			if(Input.GetMouseButtonDown(0))
			{
				// The world point is cut to 2D and OverlapPoint returns one collider under it; the
				// tap counts only when that collider belongs to this object, which needs its own
				// Collider2D.
				Vector2 worldPoint;
				// カメラの情報とマウスの位置情報を渡して、
				worldPoint = Camera.main.ScreenToWorldPoint(   Input.mousePosition);
				// 「物体を画面上の位置に配置するレイを発射」します。
				var targetObject = Physics2D.OverlapPoint(worldPoint);
				
				//自分がターゲットの場合には何かの処理を行う。
				if((this.GetComponent<Collider2D>() != null ) && ( targetObject != null)){
					GameObject obj = targetObject.transform.gameObject;
					if(obj == this.gameObject){
						OnClick();
					}
				}
			}
		}
	}

	void OnClick()
	{
		// Taps are ignored unless tutorial progress is exactly 999, Main allows taps,
		// movieRewardChar is 2, no tap is pending, the pose is idle and no object tagged window
		// exists.
		if(UserData.instance.data.tutoProgress != TutoData.TutoStage.END)
			return;

		if(Main.instance.TapEnableFlg == false)
			return;

		if(UserData.instance.data.movieRewardChar != 2 || tapFlg == true)
			return;
		
		//通常以外のActionの場合にはクリック無効
		if(actionId != 0)
			return;
		
		//ウィンドウが出ている場合は処理しない。
		GameObject[] windowList = GameObject.FindGameObjectsWithTag("window");
		if(windowList.Length > 0)
			return;

		tapFlg = true;
		mainSprite.sprite = sprites[1];
		Debug.Log("FriendFriendFriendFriendFriend");
		//CM視聴
		GameObject obj = UGUITools.LoadAndAddChild(Main.instance.uiroot, "ShowCMDialog");
		// Places the dialog at the centre of the UI root.
		obj.transform.localPosition = Vector3.zero;
	}

	//random walk proc
	IEnumerator RandomWalkProc(){
		//X軸範囲-2~2    Y軸範囲-1.65~1.65
		
		float currentX = this.transform.localPosition.x;
		float currentY = this.transform.localPosition.y;
		bool moving = false;
		float targetX;
		// Random.Range(0,2) returns 0 or 1, so each axis moves with even odds, and the target lies
		// on the other side of zero; for example x = 1.2 gives a target between -2 and -0.5 and
		// faces left.
		if(Random.Range(0,2) == 0){
			if(currentX > 0.0f){
				targetX = Random.Range(-2.0f,-0.5f);
				Left();
			}else{
				targetX = Random.Range(0.5f,2.0f);
				Right();
			}
			moving = true;
		}else{
			targetX = currentX;
		}
		
		float targetY;
		if(Random.Range(0,2) == 0){
			if(currentY > 0.0f){
				targetY = Random.Range(-1.65f,-0.5f);
			}else{
				targetY = Random.Range(0.5f,1.65f);
			}
			moving = true;
		}else{
			targetY = currentY;
		}
		
		// If neither axis was chosen, the tween still runs to the same spot, so the completion
		// handler still re-arms the timer.
		if(moving){
			Walk();		
		}
		// Speed 0.7 makes the duration grow with distance, and iTween calls
		// RandomWalkCompleteHandler on this object when the move ends.
		iTween.MoveTo(this.gameObject, iTween.Hash("x",targetX,"y",targetY,"speed",0.7,"oncomplete","RandomWalkCompleteHandler", "easetype", iTween.EaseType.easeOutQuad));			
		
		yield return null;
	}
	
	void RandomWalkCompleteHandler(){
		this.Stand();
		randomWalking = false;
		updateRandomWalkTime();
	}
}
