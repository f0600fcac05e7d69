/*
 * Runs the main game scene through a static instance. Awake loads saved user data and every master
 * table. The Init coroutine then downloads asset bundles, sets up the player, friend and UI,
 * restores enemies and reopens an unfinished story. A stage moves through numbered scenes: scene 1
 * is story followed by an intro walk, and scene 2 is play, where talk entries open at exp
 * thresholds and reaching the stage clearpoint leads into later scenes. Story-completion callbacks
 * advance scene, stage and clear count. Update spawns enemies from the saved enemyNextTime queue,
 * and OnApplicationPause saves the enemies on screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Main : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake. Other classes reach this scene through it; for example, ItemWinController
    /// calls Main.instance.ItemUse.
    /// </summary>
    public static Main instance;

    public GameObject uiroot;

    public GameObject mainPlayer;
    public GameObject friend;

    public bool playerMoving;

    public GameObject lockObj;

    public float secTime;

    public GameObject currentExpObj;
    public GameObject maxExpObj;
    public GameObject expMeterObj;
    public GameObject frontFadeMain;
    public GameObject doubleInfoObj;
    public GameObject BGImage;
    public GameObject TopImage;

    public UnityEngine.UI.Text StageTitle;
    public UnityEngine.UI.Text ItemNumText;


    public AssetBundle assetBundleBG;
    public AssetBundle assetBundleChibiChar;
    public AssetBundle assetBundleSound;

    /// <summary>
    /// Recreated empty at the start of every Init.
    /// </summary>
    public Dictionary<int, AssetBundle> fullcharAssetList;

    /// <summary>
    /// Makes ResumeProcess restore enemies only once per start or resume. OnApplicationPause clears
    /// it.
    /// </summary>
    bool resumeFlg = false;

    public GameObject UIBG;

    /// <summary>
    /// False during fades, loading and scene changes, and true while play may continue. It is
    /// written only through SetTapEnabelFlg.
    /// </summary>
    public bool TapEnableFlg=false;
    public int nextAddTime = 20;

    UserData userData;

    void Awake()
    {
        // Assigned first so the rest of Awake and other scripts can reach this object.
        instance = this;

        userData = UserData.instance;

        UserData.Load();
        
        // A player who has not passed the WAIT_QUEST_TOUCH tutorial stage and has never cleared
        // the game starts from reset data on every launch.
        if( userData.data.tutoProgress <= TutoData.TutoStage.WAIT_QUEST_TOUCH && userData.data.clearCount == 0){
            UserData.ResetData();
        }
        
        TapjoyIntegration.Init();
        
        
        
        // Taps stay disabled until Init finishes setting up the scene.
        instance.SetTapEnabelFlg(false);

        // Master tables load in Awake so they are ready before Start runs Init, which reads
        // StageData, TextManageData and others.
        StageData.LoadMasters();
        EventTextData.LoadMasters();
        StoryScriptData.LoadMasters();
        TextManageData.LoadMasters();
        StoryCharData.LoadMasters();
        RareCharData.LoadMasters();
        StageCharData.LoadMasters();
        InitPositionData.LoadMasters();
        TextData.LoadMasters();
        ChibiCharData.LoadMasters();

    }

    void Start()
    {
        StageStart();
    }

    private void StageStart()
    {
        StartCoroutine(Init());

    }

    /// <summary>
    /// Waits on each bundle download in turn before touching the scene, so every setup step below
    /// runs after loading ends, even when loading reported an error.
    /// </summary>
    IEnumerator Init()
    {
		AdsController.instance.bannerShow();
        
        // Restarting at any of these item-tutorial stages, including the raw value 72, moves the
        // tutorial on to ITEM_END.
        if (userData.data.tutoProgress == TutoData.TutoStage.WAIT_ITEM_TOUCH || userData.data.tutoProgress == TutoData.TutoStage.WAIT_READ || userData.data.tutoProgress == TutoData.TutoStage.OPEN_GACHA_END || userData.data.tutoProgress == 72)
        {
            userData.data.tutoProgress = TutoData.TutoStage.ITEM_END;
        }
        UserData.instance.data.movieRewardChar = 0;

        Debug.Log("aaaa Stage:" + userData.data.stage);

        Debug.Log("***********************Master Data Loaded");

        instance.fullcharAssetList = new Dictionary<int, AssetBundle>();

        AssetBundleController.instance.isError = false;

        // A first-time player on stage 1 loads only the chibi bundle. Every other player has the
        // tutorial marked END and also loads the main bundles plus each stage character's
        // full-image bundle, one after another.
        if (userData.data.stage == 1 && userData.data.clearCount == 0)
        {
            Debug.Log("ChibiChar Download Start:" + TimeHelper.TickSec());

            yield return StartCoroutine(AssetBundleController.instance.ChibiCharLoad());

            Debug.Log("ChibiChar Download End:" + TimeHelper.TickSec());
        }
        else {
            userData.data.tutoProgress = TutoData.TutoStage.END;

            Debug.Log("********** Start Asset Bundle Load ************");
            yield return StartCoroutine(AssetBundleController.instance.ChibiCharLoad());
            yield return StartCoroutine(AssetBundleController.instance.Load());

            StageCharData[] stageCharArray = StageCharData.GetByStage(userData.data.stage);

            foreach (StageCharData stageChar in stageCharArray)
            {
                Debug.Log("aaaaaaaaa Loading Stage Char charId=" + stageChar.charId);

                yield return StartCoroutine(AssetBundleController.instance.LoadFullcharAssetBundle(stageChar.charId));

                Debug.Log("cccccccccc Loaded charId=" + stageChar.charId);


            }

            Debug.Log("****** Complete FullChar Image Load");
        }

        // A download error is only logged, and setup continues with whatever loaded.
        if (AssetBundleController.instance.isError)
        {
            Debug.Log("############# ASSET BUNDLE DOWNLOAD ERROR ###########");
        }


        Debug.Log("mainPlayer Friend Setup!");
        mainPlayer.GetComponent<PlayerAction>().Setup();
        friend.GetComponent<FriendAction>().Setup();

        maxExpObj.GetComponent<UnityEngine.UI.Text>().text = StageData.MasterByID(userData.data.stage).clearpoint.ToString();

        StageTitle.text = StageData.MasterByID(userData.data.stage).name;

        Debug.Log("exp:" + userData.data.currentExp);

        // Type 0 keeps the saved inChar list, so the enemies on screen at the last pause come
        // back.
        ResumeProcess(0);

        UpdateExpArea();

        Debug.Log("progress:" + userData.data.textManageProgress + "storyCompleteFlg:" + userData.data.storyComplete);

        secTime = 0;

        instance.SetTapEnabelFlg(true);

        mainPlayer.transform.position = new Vector3(0f, 0f, 0f);
        friend.transform.position = new Vector3(0f, 1f, 0f);

        // Scene 2 is the play phase: the characters start wandering, the current talk entry's BGM
        // plays and the ad icons show.
        if (userData.data.scene == 2)
        {

            mainPlayer.GetComponent<PlayerAction>().updateRandomWalkTime();
            friend.GetComponent<FriendAction>().updateRandomWalkTime();

            BGMManager.instance.playBGM(TextManageData.MasterByID(userData.data.textManageProgress).bgm);
			
			// Adsアイコンを表示
			AdsController.instance.IconShow1();
			AdsController.instance.IconShow2();
        }

        SetBGImage();

        GameObject splashImage = GameObject.Find("SplashCanvas");

        if (splashImage != null)
        {
            Destroy(splashImage);
        }

        frontFadeMain.SetActive(false);

        // An unfinished story resumes at the saved textManageProgress entry.
        if (userData.data.storyComplete == false)
        {
            TextManageData manage = TextManageData.MasterByID(userData.data.textManageProgress);
            showTalkWindow(manage);
        }
    }

    /// <summary>
    /// Rebuilds enemy state. With no saved queue and no saved inChar, it schedules 7 spawn times 10
    /// seconds apart, starting 60 seconds from now (now+60, now+70 … now+120), along with three
    /// default enemies. It then creates one enemy for each inChar entry.
    /// </summary>
    private void ResumeProcess(int type)
    {
        Debug.Log("resumeFlg:" + resumeFlg);

        if (resumeFlg)
        {
            return;
        }

        // Players still in the early tutorial get no enemies. resumeFlg stays false here, so a
        // later call can still run.
        if (userData.data.tutoProgress <= TutoData.TutoStage.WAIT_QUEST_TOUCH && userData.data.clearCount == 0)
        {
            return;
        }

        resumeFlg = true;

        if (userData.data.enemyNextTime == null || userData.data.enemyNextTime.Count == 0)
        {
            if (userData.data.inChar == null || userData.data.inChar.Count == 0)
            {
                userData.data.enemyNextTime = new List<long>();
                // The three zeros produce three enemies of random type 0 or 1 in the loop below.
                userData.data.inChar = new List<int>() { 0, 0, 0 };

                long rt = TimeHelper.TickSec() + 60;

                for (var i = 0; i < 7; i++)
                {
                    userData.data.enemyNextTime.Add(rt);
                    rt += 10;
                }
            }
        }

        // Type 1 comes from OnApplicationPause on resume. Clearing inChar means no enemies are
        // recreated, because the enemies from before the pause still exist in the running scene.
        if (type == 1)
        {
            userData.data.inChar = new List<int>();
        }

        foreach (int i in userData.data.inChar)
        {
            // An id of zero gives an ordinary enemy of random type 0 or 1. Any other id recreates
            // a type-3 enemy carrying that id. Each CreateEnemy call also drops the head of
            // enemyNextTime, so restoring three enemies uses up three queued spawn times.
            if (i == 0)
            {
                CreateEnemy(Random.Range(0, 2));
            }
            else
            {
                CreateEnemy(3, i);
            }
        }

        StartCoroutine(AdsController.instance.CheckVideoAds());
    }

    void OnApplicationPause(bool pause)
    {
        Debug.Log("*******OnApplicationPause");
        // Records each live enemy's aruaruId and the suspend time, then clears resumeFlg so the
        // next resume runs ResumeProcess again.
        if (pause)
        {
            userData.data.inChar = new List<int>();

            foreach (GameObject enemyObj in GameObject.FindGameObjectsWithTag("enemy"))
            {
                int aruaruId = enemyObj.GetComponent<Enemy>().aruaruId;

                userData.data.inChar.Add(aruaruId);
            }

            Debug.Log("inCharCount:" + userData.data.inChar.Count);
            
            userData.data.lastSuspendTime = TimeHelper.TickSec();

            resumeFlg = false;

            UserData.Save();
        }
        else
        {
            ResumeProcess(1);
        }
    }

    /// <summary>
    /// Sprites come from Resources on stage 1 and from assetBundleBG on other stages. An empty
    /// gameBg keeps the current background, while an empty topImage clears the top sprite.
    /// </summary>
    private void SetBGImage()
    {

        string afterBg = TextManageData.MasterByID(userData.data.textManageProgress).gameBg;

        Debug.Log("afterBg:" + afterBg);

        if (afterBg != string.Empty)
        {
            if (userData.data.stage == 1)
            {
                BGImage.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(afterBg);
            }
            else
            {
                Debug.Log("assetbundle:" + afterBg);
                BGImage.GetComponent<SpriteRenderer>().sprite = Main.instance.assetBundleBG.LoadAsset<Sprite>(afterBg);
            }
        }

        string topImage = TextManageData.MasterByID(userData.data.textManageProgress).topImage;

        if(topImage != string.Empty){
            if (userData.data.stage == 1)
            {
                TopImage.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(topImage);
            }
            else
            {
                TopImage.GetComponent<SpriteRenderer>().sprite = assetBundleBG.LoadAsset<Sprite>(topImage);
            }
        }else {
            TopImage.GetComponent<SpriteRenderer>().sprite = null;
        }
    }

    private void GameStart()
    {
        StartCoroutine(StageStartCo());
    }

    /// <summary>
    /// Intro walk after the scene-1 story. Enemies reset to their stage positions, the screen fades
    /// in from opaque over 3 seconds, and player and friend move to their targets over 3 seconds.
    /// The 3.1-second wait lets that tween finish before they stand. Taps return one second later,
    /// and CheckExp may then open a talk entry for the current exp.
    /// </summary>
    private IEnumerator StageStartCo()
    {
        instance.SetTapEnabelFlg(false);
        FadeUIImage fade = frontFadeMain.GetComponent<FadeUIImage>();

        InitPos();

        // Plays the BGM of the first scene-2 talk entry, since that phase begins after this walk.
        BGMManager.instance.playBGM(TextManageData.GetByStageAndScene(userData.data.stage, 2)[0].bgm);

        fade.from = 1f;
        fade.to = 0f;
        fade.tweenDuration = 3f;
        frontFadeMain.SetActive(true);
        fade.Fade();

        yield return new WaitForSeconds(3f);

        InitPositionData playerPos = InitPositionData.GetPlayerPosition(userData.data.stage);
        InitPositionData friendPos = InitPositionData.GetFriendPosition(userData.data.stage);


        mainPlayer.GetComponent<PlayerAction>().Walk();
        iTween.MoveTo(mainPlayer, iTween.Hash("x", (float)playerPos.toX, "y", (float)playerPos.toY, "time", 3f, "easetype", iTween.EaseType.easeOutQuad));

        friend.GetComponent<FriendAction>().Walk();
        iTween.MoveTo(friend, iTween.Hash("x", (float)friendPos.toX, "y", (float)friendPos.toY, "time", 3f, "easetype", iTween.EaseType.easeOutQuad));

        yield return  new WaitForSeconds(3.1f);

        mainPlayer.GetComponent<PlayerAction>().Stand();

        friend.GetComponent<FriendAction>().Stand(true);

        yield return new WaitForSeconds(1f);

        instance.SetTapEnabelFlg(true);

        frontFadeMain.SetActive(false);

        UpdateExpArea();
        CheckExp();
        yield return null;
    }

    /// <summary>
    /// Clears all enemies and places player and friend at their stage start positions. Each faces
    /// left when turn is 0 and right otherwise. It then spawns one Enemy prefab for each mob
    /// position of the stage.
    /// </summary>
    private void InitPos()
    {

        GameObjectHelper.DestroyByTag("enemy");

        InitPositionData playerPos = InitPositionData.GetPlayerPosition(userData.data.stage);
        InitPositionData friendPos = InitPositionData.GetFriendPosition(userData.data.stage);


        mainPlayer.transform.position = new Vector3((float)playerPos.fromX, (float)playerPos.fromY, 0f);
        friend.transform.position = new Vector3((float)friendPos.fromX, (float)friendPos.fromY, 0f);

        if (playerPos.turn == 0)
        {
            mainPlayer.GetComponent<PlayerAction>().Left();
        }
        else
        {
            mainPlayer.GetComponent<PlayerAction>().Right();
        }

        if (friendPos.turn == 0)
        {
            friend.GetComponent<FriendAction>().Left();
        }
        else
        {
            friend.GetComponent<FriendAction>().Right();
        }

        GameObject enemyObj = (GameObject)Resources.Load("Enemy");

        InitPositionData[] enemysPos = InitPositionData.GetMobPosition(userData.data.stage);

        foreach (InitPositionData enemyPos in enemysPos)
        {
            // Inside this loop the local variable hides the static instance field.
            GameObject instance = Instantiate(enemyObj);
            instance.transform.position = new Vector3((float)enemyPos.fromX, (float)enemyPos.fromY, 0f);

            Enemy enemyAction = instance.GetComponent<Enemy>();

            if (enemyPos.turn == 0)
            {
                enemyAction.Left();
            }
            else
            {
                enemyAction.Right();
            }

            enemyAction.Setup(enemyPos.enemyType);
            if (enemyPos.id == 8)
            {
                instance.name = "tutoenemy";
            }

        }
    }

    public void updateNextEnemyTime()
    {

    }

    private void Update()
    {
        // A click collects every 2D collider under the pointer. Among those that have an Enemy,
        // only the one with the highest sortOrder gets OnClick, so overlapping enemies respond to
        // one tap.
        if (Input.GetMouseButtonDown(0))
        {
            Vector2 mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Collider2D[] collider2Ds = Physics2D.OverlapPointAll(mouse);

            List<Enemy> enemys = new List<Enemy>();


            foreach (Collider2D hit in collider2Ds)
            {
                if (hit.transform.gameObject.GetComponent<Enemy>() != null)
                {
                    enemys.Add(hit.transform.gameObject.GetComponent<Enemy>());
                }
            }

            if (enemys.Count > 0)
            {

                Enemy enemy = enemys.OrderByDescending(m => m.sortOrder).FirstOrDefault();

                enemy.OnClick();
            }


        }

        // Once the head spawn time has passed, one enemy is created and CreateEnemy removes that
        // time, so the queue drains at most one entry per frame.
        if (userData.data.enemyNextTime != null && userData.data.enemyNextTime.Count > 0)
        {
            if (userData.data.enemyNextTime[0] < TimeHelper.TickSec())
            {

                // A first-time player on stage 1 with exp of 6 or less gets no spawns. The head
                // time stays in the queue, so spawning starts once exp passes 6.
                if (userData.data.stage == 1 && userData.data.currentExp <= 6 && userData.data.clearCount == 0)
                {
                }
                else
                {

                    CreateEnemy(0);
                }
            }
        }
    }

    /// <summary>
    /// Consumes the head spawn time even when the cap blocks the spawn: with 10 or more tagged
    /// enemies, no new one is made. A new enemy appears at a random point with x from -2.5 to 2.5
    /// and y from -2.5 to 3.5.
    /// </summary>
    private void CreateEnemy(int et = 0, int aruaruId = 0)
    {
        if (userData.data.enemyNextTime != null && userData.data.enemyNextTime.Count > 0)
        {
            Debug.Log("Now:" + TimeHelper.TickSec() + "    EnemyTime:" + userData.data.enemyNextTime[0]);

            userData.data.enemyNextTime.RemoveAt(0);
        }

        if (GameObject.FindGameObjectsWithTag("enemy").Length >= 10)
        {
            return;
        }

        GameObject enemyObj = (GameObject)Resources.Load("Enemy");

        GameObject instance = Instantiate(enemyObj);

        instance.GetComponent<Enemy>().updateRandomWalkTime();
        instance.transform.position = new Vector3(Random.Range(-2.5f, 2.5f), Random.Range(-2.5f, 3.5f), 0f);
        instance.GetComponent<Enemy>().Setup(et, aruaruId);

        UserData.instance.data.lastEnemyAppearTime = TimeHelper.TickSec();

        // Saving after each spawn keeps the shortened queue on disk.
        UserData.Save();

    }

    /// <summary>
    /// Optionally fades to black over 3 seconds, then advances the scene and opens the new scene's
    /// first talk entry. endSceneFlg is true when scene+1 has no entries, and OnCompleteCo reads it
    /// to finish the stage.
    /// </summary>
    private IEnumerator NextScene(bool fadeout)
    {
        if (fadeout)
        {
            Debug.Log("*************** FadeOut");
            frontFadeMain.GetComponent<UnityEngine.UI.Image>().color = new Color(0f, 0f, 0f, 0f);
            frontFadeMain.SetActive(true);

            FadeUIImage fade = frontFadeMain.GetComponent<FadeUIImage>();
            fade.from = 0;
            fade.to = 1;
            fade.tweenDuration = 3f;
            fade.Fade();

            yield return new WaitForSeconds(3f);

            frontFadeMain.SetActive(false);
        }

        userData.data.scene++;

        Debug.Log("scene:" + userData.data.scene);

        Debug.Log("len:" + TextManageData.GetByStageAndScene(UserData.instance.data.stage, userData.data.scene).Length);

        TextManageData manage = TextManageData.GetByStageAndScene(UserData.instance.data.stage, userData.data.scene)[0];

        if (TextManageData.GetByStageAndScene(UserData.instance.data.stage, userData.data.scene + 1).Length == 0)
        {
            userData.data.endSceneFlg = true;
        }
        else
        {
            userData.data.endSceneFlg = false;
        }

        UserData.Save();

        showTalkWindow(manage);

    }

    public void startEnemyMove()
    {

    }

    //現在のステージのキャラを図鑑に登録
    public void SetGotStoryChar()
    {
        // cnt is the position in StoryCharData.Masters, so gotStoryChar is indexed in master
        // order. Positions past the array length are skipped.
        int cnt = 0;
        foreach (StoryCharData data in StoryCharData.Masters)
        {
            if (data.stage == userData.data.stage && userData.data.gotStoryChar.Length > cnt)
            {
                userData.data.gotStoryChar[cnt] = 1;
            }
            cnt++;
        }
    }

    public void UpdateExpArea()
    {
        currentExpObj.GetComponent<UnityEngine.UI.Text>().text = userData.data.currentExp.ToString();
        maxExpObj.GetComponent<UnityEngine.UI.Text>().text = StageData.MasterByID(userData.data.stage).clearpoint.ToString();

        // Fill is exp divided by clearpoint; for example, 3 of 12 gives 0.25. The float casts
        // avoid integer division.
        expMeterObj.GetComponent<UnityEngine.UI.Image>().fillAmount = (float)userData.data.currentExp / (float)StageData.MasterByID(userData.data.stage).clearpoint;

        ItemNumText.text = userData.data.itemNum.ToString();

        // Shown when doubleExp is set or the game has been cleared at least once.
        doubleInfoObj.SetActive(userData.data.doubleExp || userData.data.clearCount > 0);



        StartCoroutine(AdsController.instance.CheckVideoAds());
        UserData.Save();
    }

    public void CheckExp()
    {
        Debug.Log("*******CheckExp:stage" + userData.data.stage + "  scene:" + userData.data.scene + "  id:" + userData.data.textManageProgress);

        TextManageData[] manages = TextManageData.GetByStageAndScene(userData.data.stage, userData.data.scene);


        foreach (TextManageData manage in manages)
        {
            // Under doubleExp, an entry at point p also fires at exp p+1; for example, exp 5
            // matches entries at points 5 and 4.
            if (userData.data.currentExp == manage.point || (userData.data.doubleExp && (userData.data.currentExp - 1) == manage.point))
            {
                this.showTalkWindow(manage);
            }
        }

        // Reaching clearpoint disables taps and fades into the next scene.
        if (userData.data.currentExp >= StageData.MasterByID(userData.data.stage).clearpoint)
        {
            instance.SetTapEnabelFlg(false);
            StartCoroutine(NextScene(true));
        }
    }

    /// <summary>
    /// Marks the entry as current and unfinished, saves, refreshes the backgrounds for that entry
    /// and starts the story popup. Subscribing OnComplete lets the end of the popup drive
    /// OnCompleteCo.
    /// </summary>
    private void showTalkWindow(TextManageData manage)
    {
        GameObject inst;

        // Adsアイコンを消す
		AdsController.instance.IconHide1();
		AdsController.instance.IconHide2();
		
        userData.data.textManageProgress = manage.id;
        userData.data.storyComplete = false;

        inst = UGUITools.LoadAndAddChild(uiroot, "StoryPrefab");
        inst.transform.localPosition = Vector3.zero;

        StoryPopupController storyCon = inst.GetComponent<StoryPopupController>();

        storyCon.onComplete += OnComplete;

        frontFadeMain.SetActive(false);

        storyCon.textManageData = manage;

        UserData.Save();

        SetBGImage();

        storyCon.StartTalk(0, userData.data.stage);
    }

    void OnComplete(bool stageLastFlg)
    {
        StartCoroutine(OnCompleteCo());
    }

    /// <summary>
    /// Chooses what follows a finished story according to scene. Scene 1 advances to 2 and runs the
    /// intro walk. Scene 2 handles the start of play or early exp steps. Later scenes either open
    /// the next scene without a fade or, at the stage's last scene, complete the stage.
    /// </summary>
    IEnumerator OnCompleteCo()
    {
        userData.data.storyComplete = true;

        if (userData.data.scene == 1)
        {
            userData.data.scene++;

            GameStart();
        }
        else
        {
            if (userData.data.scene == 2)
            {

                // Exp 0 in scene 2 is the start of play. Returning players (stage above 1 or any
                // clear) get wandering characters, a fresh spawn queue and a review or share
                // dialog. A first-time stage-1 player moves to the FIRST_MOB_CONTACT tutorial
                // stage instead.
                if (userData.data.currentExp == 0)
                {
                    if (userData.data.stage > 1 || userData.data.clearCount > 0)
                    {
                        mainPlayer.GetComponent<PlayerAction>().updateRandomWalkTime();
                        friend.GetComponent<FriendAction>().updateRandomWalkTime();

                        foreach (GameObject enemyObj in GameObject.FindGameObjectsWithTag("enemy"))
                        {
                            enemyObj.GetComponent<Enemy>().updateRandomWalkTime();
                        }

                        secTime = 0;

                        if (userData.data.stage > 1 || userData.data.clearCount > 0)
                        {

                            InitPositionData[] mobsPos = InitPositionData.GetMobPosition(userData.data.stage);

                            // The queue fills the gap up to 10 enemies. For example, 4 mob
                            // positions give 6 spawn times at now+20, +40 … +120.
                            int ghostEnemyCount = 10 - mobsPos.Length;

                            userData.data.enemyNextTime = new List<long>();

                            for (var i = 0; i < ghostEnemyCount; i++)
                            {
                                userData.data.enemyNextTime.Add(TimeHelper.TickSec() + (i + 1) * 20);
                            }

                        }

                        yield return new WaitForSeconds(1f);

                        // The review dialog appears on stages 3, 6 and 9 unless any of the three
                        // review flags is set. Otherwise the share dialog opens.
                        if (UserData.instance.data.stage % 3 == 0 && UserData.instance.data.stage <= 9 && 
                            !UserData.instance.data.appReviewNeverShow && !UserData.instance.data.appReview && !UserData.instance.data.appReviewCrystal)
                        {

                            GameObject dialog = UGUITools.LoadAndAddChild(instance.uiroot, "ReviewDialog");
                            dialog.transform.localPosition = Vector3.zero;

                            
                        }
                        else
                        {
                            GameObject shareWinObj = UGUITools.LoadAndAddChild(uiroot, "ShareDialog");
                            shareWinObj.transform.localPosition = Vector3.zero;

                        }
						
						// Adsアイコンを表示
						AdsController.instance.IconShow1();
						AdsController.instance.IconShow2();

                    }
                    else
                    {

                        Debug.Log("###############################################");

                        yield return new WaitForSeconds(1f);

                        if (userData.data.clearCount == 0)
                        {
                            userData.data.tutoProgress = TutoData.TutoStage.FIRST_MOB_CONTACT;
                        }
                    }
                }
                else
                {
                    // Exp 1, or 2 under doubleExp, is the first point. During the tutorial it
                    // moves the stage to WAIT_QUEST_TOUCH instead of showing the ad icons.
                    if (userData.data.currentExp == 1 || (userData.data.doubleExp && userData.data.currentExp == 2))
                    {

                        if (userData.data.tutoProgress != TutoData.TutoStage.END)
                        {
                            userData.data.tutoProgress = TutoData.TutoStage.WAIT_QUEST_TOUCH;
                        }
                        else
                        {
							// Adsアイコンを表示
							AdsController.instance.IconShow1();
							AdsController.instance.IconShow2();
						}
                    }
                    else {
						// Adsアイコンを表示
						AdsController.instance.IconShow1();
						AdsController.instance.IconShow2();
					}
                }

                if (userData.data.currentExp >= StageData.MasterByID(userData.data.stage).clearpoint)
                {
                    instance.SetTapEnabelFlg(false);
                    StartCoroutine(NextScene(true));
                }

            }
            else if (userData.data.scene > 2)
            {
                Debug.Log("EndSceneFlg" + userData.data.endSceneFlg);
                if (userData.data.endSceneFlg)
                {
                    // stageComp is indexed from 0, so stage n sets element n-1.
                    userData.data.stageComp[userData.data.stage - 1] = 1;
                    SetGotStoryChar();

                    userData.data.endSceneFlg = false;
                    userData.data.scene = 1;
                    userData.data.currentExp = 0;


                    // Stages run from 1 to 11. After stage 11, clearCount rises and play restarts
                    // at stage 1 with doubleExp on.
                    if (userData.data.stage < 11)
                    {
                        userData.data.stage++;

                        userData.data.tutoProgress = TutoData.TutoStage.END;

                        UserData.Save();
                    }
                    else
                    {
                        userData.data.clearCount++;
                        userData.data.stage = 1;

                        // The first full clear adds 2 items if doubleExp was already on, saves,
                        // opens the clear bonus window and returns. This skips NextStageProcess
                        // and the final save.
                        if (userData.data.clearCount == 1)
                        {
                            if (userData.data.doubleExp)
                            {
                                userData.data.itemNum += 2;
                            }
                            userData.data.doubleExp = true;
                            userData.data.storyComplete = false;
                            userData.data.textManageProgress = TextManageData.GetByStageAndScene(userData.data.stage, 1)[0].id;
                            UserData.Save();

                            GameObject bonusWin = UGUITools.LoadAndAddChild(uiroot, "ClearBonusWin");
                            bonusWin.transform.localPosition = Vector3.zero;
                            yield break;
                        }
                        userData.data.doubleExp = true;
                    }

                    // Progress points at the first scene-1 talk entry of the new stage.
                    userData.data.textManageProgress = TextManageData.GetByStageAndScene(userData.data.stage, 1)[0].id;

                    UserData.Save();

                    StartCoroutine(NextStageProcess());
                }
                else
                {
                    instance.SetTapEnabelFlg(false);

                    StartCoroutine(NextScene(false));
                }

            }
        }

        UserData.Save();

        yield return null;
    }


    /// <summary>
    /// Shows the next-stage window and fills its bar. Character bundles fill the first half in
    /// equal steps (for example, 4 characters add 0.125 each), the main bundles then set 0.7, and
    /// the window stays up for at least 5 seconds before reaching 1 and showing the next button.
    /// Bundles are unloaded both before and after loading.
    /// </summary>
    public IEnumerator NextStageProcess()
    {

        userData.data.storyComplete = false;
        UserData.Save();
        AssetBundleController.instance.UnloadAll();
        AdsController.instance.bigBannerShow();


        GameObject nextObj = UGUITools.LoadAndAddChild(uiroot, "NextStageWin");
        nextObj.transform.localPosition = Vector3.zero;

        NextStageProcess next = nextObj.GetComponent<NextStageProcess>();

        float progress = 0;

        long progressTime = TimeHelper.TickSec();

        next.SetProgress(0);

        StageCharData[] stageCharArray = StageCharData.GetByStage(userData.data.stage);

        float progressUnit = 1f / (float)stageCharArray.Length / 2f;

        foreach (StageCharData stageChar in stageCharArray)
        {

            Debug.Log("****** Loading Stage Char charId=" + stageChar.id);

            yield return StartCoroutine(AssetBundleController.instance.LoadFullcharAssetBundle(stageChar.charId));

            Debug.Log("****** Loaded charId=" + stageChar.id);

            progress += progressUnit;
            next.SetProgress(progress);
        }


        yield return StartCoroutine(AssetBundleController.instance.Load());

        next.SetProgress(0.7f);

        // Whole seconds left of a 5-second minimum. If loading took 2 seconds, it waits 3 more; at
        // 5 or more it waits none.
        long subTime = 5 - (TimeHelper.TickSec() - progressTime);
        
        if (subTime > 0)
        {
            yield return new WaitForSeconds(subTime);
        }

        AssetBundleController.instance.UnloadAll();

        next.SetProgress(1f);
        next.nextButton.SetActive(true);

    }

    public void OnClickOpenItemWin()
    {
        SoundEffect.Play("se_Button");
        GameObject inst = UGUITools.LoadAndAddChild(uiroot, "ItemWindow");
        inst.transform.localPosition = Vector3.zero;
        inst.GetComponent<ItemWinController>().Setup();
    }

    /// <summary>
    /// The fade image is set to white before the coroutine, so the item effect fades through white
    /// instead of black.
    /// </summary>
    public void ItemUse()
    {
        frontFadeMain.GetComponent<UnityEngine.UI.Image>().color = Color.white;

        StartCoroutine(ItemUseCo());
    }

    /// <summary>
    /// Fades to white over 3 seconds, replaces every enemy with nine ordinary enemies and one
    /// type-3 enemy, fades back and restores the black fade color. The spawn queue is then emptied
    /// so no timed spawns follow. The raw stage value 72 moves on to CHAT_END.
    /// </summary>
    IEnumerator ItemUseCo()
    {
        if (GameObject.Find("TutoWindow") != null)
        {
            Destroy(GameObject.Find("TutoWindow"));
        }
        instance.SetTapEnabelFlg(false);

        UpdateExpArea();
        SoundEffect.Play("se_Item");
        FadeUIImage fade = frontFadeMain.GetComponent<FadeUIImage>();

        fade.GetComponent<UnityEngine.UI.Image>().color = new Color(1f, 1f, 1f, 0f);
        frontFadeMain.SetActive(true);
        fade.Fade(0, 1f, 3f);
        yield return new WaitForSeconds(3.3f);

        GameObjectHelper.DestroyByTag("enemy");

        yield return new WaitForSeconds(0.5f);

        // Ten spawns in all, which matches the cap of 10 in CreateEnemy. Each call also removes a
        // queued time before the queue is cleared below.
        int enemyCount = 9;

        for (var i = 0; i < enemyCount; i++)
        {
            CreateEnemy(0);
        }
        CreateEnemy(3, 0);

        fade.Fade(1f, 0, 3f);
        yield return new WaitForSeconds(3.3f);

        frontFadeMain.SetActive(false);
        frontFadeMain.GetComponent<UnityEngine.UI.Image>().color = Color.black;

        instance.SetTapEnabelFlg(true);

        userData.data.enemyNextTime = new List<long>();

        if (userData.data.tutoProgress == 72)
        {
            userData.data.tutoProgress = TutoData.TutoStage.CHAT_END;
            UserData.Save();
        }

    }

    public void SetTapEnabelFlg(bool v)
    {
        TapEnableFlg = v;
    }
}
