/*
 * Defines the saved player state and the single holder that loads, saves and resets it.
 * UserSaveData is plain fields, written and read by MsgPackHelper under UserData.dat.
 * UserData.instance.data is the copy the game reads and changes, and ParseController may replace
 * it wholesale. Load falls back to fresh data when the file yields nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserSaveData {
	public int tutoProgress;
	public int clearCount;
	public int stage;
	public int scene;
	public int currentExp;
	public int itemNum;
	public int textManageProgress;
	public bool storyComplete;
	public bool doubleExp;
	public bool endSceneFlg;
	public bool appReview;
	public bool appReviewNeverShow;
	public bool appReviewCrystal;
	public long lastSuspendTime;
	public long lastEnemyAppearTime;
	public List<long> enemyNextTime;
	public List<int> inChar;
	public int[] stageComp;
	public int[] gotStoryChar;
	public int[] gotRareChar;
	public int movieRewardChar;
	public int movieRewardCount;
	public int nextMaxMovieRewardCount;
	public long movieRewardTime;
}

public class UserData {
	private const string FILE_NAME = "UserData.dat";

	public static UserData instance = new UserData();
	public UserSaveData data;

	public static void Load() {
		// as gives null when the loaded object isn't a UserSaveData, which also leads to fresh
		// data.
		UserSaveData saved = MsgPackHelper.Load(FILE_NAME, typeof(UserSaveData)) as UserSaveData;
		instance.data = saved != null ? saved : NewData();
	}

	public static void Save() {
		MsgPackHelper.Save(FILE_NAME, instance.data);
	}

	public static void ResetData() {
		instance.data = NewData();
	}

	private static UserSaveData NewData() {
		// NewData reads three master tables, so it loads any that are still null first.
		if (TextManageData.Masters == null) TextManageData.LoadMasters();
		if (StoryCharData.Masters == null) StoryCharData.LoadMasters();
		if (RareCharData.Masters == null) RareCharData.LoadMasters();
		UserSaveData fresh = new UserSaveData();
		fresh.stage = 1;
		fresh.scene = 1;
		// Starts at the first stage 1, scene 1 row of TextManageData; with no such row this throws
		// IndexOutOfRangeException.
		fresh.textManageProgress = TextManageData.GetByStageAndScene(1, 1)[0].id;
		fresh.enemyNextTime = new List<long>();
		fresh.inChar = new List<int>();
		fresh.stageComp = new int[13];
		// One slot per story and rare master row, so these arrays match the tables as loaded now.
		// stageComp gets 13 slots.
		fresh.gotStoryChar = new int[StoryCharData.Masters.Length];
		fresh.gotRareChar = new int[RareCharData.Masters.Length];
		return fresh;
	}
}
