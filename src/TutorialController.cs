/*
 * Runs the first-play tutorial as a per-frame state machine over UserData.data.tutoProgress. Each
 * block handles one stage, shows text or pointer images, and moves to the next stage; waiting
 * stages are advanced elsewhere, for example by TutorialWindow.OnClick. The checks are plain ifs
 * in sequence, so a stage set by one block is handled by a later block in the same frame:
 * FIRST_MOB_CONTACT becomes WAIT_TOUCH_MOB, and its timer starts counting at once. tutoWinObj,
 * firstMobPos and pursuitTime carry state between stages. The tutorial ends by destroying its own
 * GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialController : MonoBehaviour {
	public static  TutorialController instance;
	UserData userData;

	GameObject tutoWinObj;

	Vector2 firstMobPos = Vector2.zero;
	float pursuitTime;
	void Awake(){
		// The latest Awake wins, so only one controller is expected per scene.
		instance = this;
	}

	void Start () {
		userData = UserData.instance;
	}

	/// <summary>
	/// When clearCount is above zero, every frame forces END, so a returning player skips the
	/// tutorial and the controller destroys itself on its first Update.
	/// </summary>
	void Update () {

		//2回目以降の起動の場合はチュートリアルを飛ばす
		if(userData.data.clearCount >0)
			UserData.instance.data.tutoProgress = TutoData.TutoStage.END;
		
		//以降はチュートリアル進行
		if(userData.data.tutoProgress == TutoData.TutoStage.END){
			Destroy(gameObject);
			// Destroy takes effect at the end of the frame, so the return keeps the stage blocks
			// from running in the meantime.
			return;
		}




		/* ------------------------------
		 * チュートリアル開始
		 * ------------------------------ */
		//魔物を発見
		if(userData.data.tutoProgress == TutoData.TutoStage.FIRST_MOB_CONTACT){
			//タッチ待ち
			userData.data.tutoProgress = TutoData.TutoStage.WAIT_TOUCH_MOB;

			//チュートリアルウインドウを表示させる
			tutoWinObj = UGUITools.LoadAndAddChild(Main.instance.uiroot , "TutoWindow");
			tutoWinObj.GetComponent<TutorialWindow>().SetText(TextData.MasterByID(2000).text);	//2000:テキストマスタに定義されたID
			tutoWinObj.transform.localPosition = new Vector3(0,355,0);

			//追いかけ逃げているアイコンを出す
			GameObject pursuitImage =  UGUITools.LoadAndAddChild(Main.instance.uiroot , "PursuitImage");
			
			// Needs an active object named "tutoenemy", or Find returns null and this line throws;
			// its world position is converted to screen and then to local UI coordinates.
			Vector2 pointA = Camera.main.WorldToScreenPoint(GameObject.Find("tutoenemy").transform.position);
				
			Vector2 pointPos = new Vector2(pointA.x,pointA.y);
			Vector2 localPos;
			// The null camera matches a Screen Space - Overlay canvas; localPos is relative to the
			// hint's parent rectangle.
			RectTransformUtility.ScreenPointToLocalPointInRectangle(pursuitImage.GetComponent<Image>().rectTransform.parent.GetComponent<RectTransform>(), pointPos, null, out localPos);
			firstMobPos = localPos;

			

			pursuitImage.transform.localRotation = Quaternion.Euler (new Vector3(0,0,-123));		
			// Places the hint 150 units left of the enemy, rotated -123 degrees about Z.
			pursuitImage.transform.localPosition = new Vector3(firstMobPos.x-150,firstMobPos.y);

			pursuitTime = 0;
		}

		//敵キャラ撃破待ち
		if(userData.data.tutoProgress == TutoData.TutoStage.WAIT_TOUCH_MOB){
			pursuitTime += Time.deltaTime;

			// After five seconds a second hint appears; resetting to -99999 means another 100004
			// seconds would have to pass to reach 5 again, so it is added once per stage.
			if(pursuitTime > 5.0f){
				pursuitTime = -99999;
				GameObject pursuitImage =  UGUITools.LoadAndAddChild(Main.instance.uiroot , "Pursuit2");
				pursuitImage.transform.localPosition = new Vector3(firstMobPos.x-180,firstMobPos.y+70);
			}

		}
		if(userData.data.tutoProgress == TutoData.TutoStage.FIRST_MOB_CRUSH){
			userData.data.tutoProgress = TutoData.TutoStage.TUTO_LV_INIT;
		}





		//戦士もたおす
		if(userData.data.tutoProgress == TutoData.TutoStage.FIRST_MOB_CRUSH_END){
			GameObjectHelper.DestroyByTag("finger");
			pursuitTime = 0;
			// Setting SOLDER_CONTACT lets its timer block run in this same frame.
			userData.data.tutoProgress = TutoData.TutoStage.SOLDER_CONTACT;

			GameObject pursuitImage =  UGUITools.LoadAndAddChild(Main.instance.uiroot , "PursuitImage");
			Vector2 pointA = Camera.main.WorldToScreenPoint(GameObject.Find("tutoenemy").transform.position);
				
			Vector2 pointPos = new Vector2(pointA.x,pointA.y);
			Vector2 localPos;
			RectTransformUtility.ScreenPointToLocalPointInRectangle(pursuitImage.GetComponent<Image>().rectTransform.parent.GetComponent<RectTransform>(), pointPos, null, out localPos);
			firstMobPos = localPos;

			

			pursuitImage.transform.localRotation = Quaternion.Euler (new Vector3(0,0,-123));		
			pursuitImage.transform.localPosition = new Vector3(firstMobPos.x-150,firstMobPos.y);


			// Reuses the window created at FIRST_MOB_CONTACT, so that window must still exist
			// here.
			tutoWinObj.GetComponent<TutorialWindow>().SetText(TextData.MasterByID(2010).text);	//2010:テキストマスタに定義されたID



		}

		if(userData.data.tutoProgress == TutoData.TutoStage.SOLDER_CONTACT){
			pursuitTime += Time.deltaTime;
			if(pursuitTime > 5.0f){
				pursuitTime = -99999;
				GameObject pursuitImage =  UGUITools.LoadAndAddChild(Main.instance.uiroot , "Pursuit2");
				pursuitImage.transform.localPosition = new Vector3(firstMobPos.x-180,firstMobPos.y+70);
			}
		}

		if(userData.data.tutoProgress == TutoData.TutoStage.SOLDER_CRUSH){
			userData.data.tutoProgress = TutoData.TutoStage.SOLDER_CRUSH_END;
			GameObjectHelper.DestroyByTag("finger");
		}

		if(userData.data.tutoProgress == TutoData.TutoStage.WAIT_QUEST_TOUCH){
			userData.data.tutoProgress = TutoData.TutoStage.WAIT_CRUSH_MOB;
			GameObjectHelper.DestroyByTag("finger");
			tutoWinObj.GetComponent<TutorialWindow>().SetText(TextData.MasterByID(2020).text);	//2020:テキストマスタに定義されたID

			// Saves the progress so that this stage persists.
			UserData.Save();
		}
		//チュートリアルアイテムにタッチした時の処理
		if(userData.data.tutoProgress == TutoData.TutoStage.ITEM_END){
			// The earlier window was destroyed by TutorialWindow.OnClick at WAIT_CRUSH_MOB, so a
			// new one is created here and tutoWinObj points to it from now on.
			userData.data.tutoProgress = TutoData.TutoStage.WAIT_ITEM_TOUCH;
			userData.data.itemNum = 1;
			UserData.Save();
			//チュートリアルウインドウを表示させる
			tutoWinObj = UGUITools.LoadAndAddChild(Main.instance.uiroot , "TutoWindow");
			tutoWinObj.name = "TutoWindow";
			tutoWinObj.GetComponent<TutorialWindow>().SetText(TextData.MasterByID(2030).text);	//2030:テキストマスタに定義されたID
			tutoWinObj.transform.localPosition = new Vector3(0,355,0);
		}




		// Reached when TutorialWindow.OnClick advances from WAIT_ITEM_TOUCH; the window background
		// is hidden, and a pointer is added under LevelMeter at a fixed local position.
		if(userData.data.tutoProgress == TutoData.TutoStage.LV_MAX){
			userData.data.tutoProgress = TutoData.TutoStage.WAIT_READ;
			Main.instance.UpdateExpArea();
			tutoWinObj.GetComponent<TutorialWindow>().SetText(TextData.MasterByID(2040).text);	//2040:テキストマスタに定義されたID
			tutoWinObj.GetComponent<TutorialWindow>().BG.SetActive(false);
			GameObject pursuitImage =  UGUITools.LoadAndAddChild(GameObject.Find("LevelMeter") , "PursuitImage");

			pursuitImage.transform.localPosition = new Vector3(91,-43.1f,0);
		}

		if(userData.data.tutoProgress == TutoData.TutoStage.OPEN_GACHA){
			userData.data.tutoProgress = TutoData.TutoStage.OPEN_GACHA_END;
			GameObjectHelper.DestroyByTag("finger");
			tutoWinObj.GetComponent<TutorialWindow>().SetText(TextData.MasterByID(2050).text);	//2050:テキストマスタに定義されたID
		}

		if(userData.data.tutoProgress == TutoData.TutoStage.CHAT_END){
			userData.data.tutoProgress = TutoData.TutoStage.WAIT_GACHA_TOUCH;
				
			tutoWinObj = UGUITools.LoadAndAddChild(Main.instance.uiroot , "TutoWindow");
				tutoWinObj.name = "TutoWindow";
				tutoWinObj.GetComponent<TutorialWindow>().SetText(TextData.MasterByID(2060).text);	//2060:テキストマスタに定義されたID
				tutoWinObj.transform.localPosition = new Vector3(0,355,0);
			}




		// Reached from WAIT_GACHA_TOUCH via OnClick; the window is removed after 1.5 seconds, the
		// controller is removed, and END is saved so the tutorial does not restart.
		if(userData.data.tutoProgress == TutoData.TutoStage.END_GACHA){
				userData.data.tutoProgress = TutoData.TutoStage.END;
				AdsController.instance.IconShow1();
				AdsController.instance.IconShow2();
				UnityEngine.Object.Destroy(tutoWinObj,1.5f);
				Destroy(gameObject);
				UserData.Save();
		}
	}//update
}
