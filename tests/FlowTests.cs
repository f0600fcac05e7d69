// Launch, stage start, story, tapping guys, the crowd and the tutorial, played as a player would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Parse;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Shared helpers for the flow tests: reading the live save, advancing frames, setting up a
/// returning player, and finding bubbles, guys and characters by the names their objects carry.
/// </summary>
public abstract class FlowBase : GameTest
{
	/// <summary>
	/// Reads through UserData.instance on every access, so after UserData.ResetData it gives
	/// whatever data is current rather than a captured object.
	/// </summary>
	protected static UserSaveData Data { get { return UserData.instance.data; } }

	// Runs frames until the condition holds (at most max seconds of frames).
	protected static bool Until(Func<bool> done, float max = 20f)
	{
		// done is checked before each frame and the loop stops as soon as it holds. With the
		// default 20 seconds and a step of 1/60 this is at most about 1200 frames. done is called
		// once more for the result, so a condition that turns true on the last frame still reports
		// true.
		for (float t = 0f; t < max && !done(); t += Engine.FrameStep) Engine.Frame();
		return done();
	}

	// A returning player at the given stage, scene and story; no guys unless inChar says so.
	protected static void At(int stage, int scene, int tm, bool storyDone, int exp = 0, Action<UserSaveData> more = null, float seconds = 4f)
	{
		// StartGame is handed a callback that fills in the save, plus a run time of seconds (4 by
		// default).
		StartGame(d =>
		{
			d.tutoProgress = 999; d.stage = stage; d.scene = scene; d.textManageProgress = tm;
			d.storyComplete = storyDone; d.currentExp = exp;
			// An empty inChar puts no guy on screen. The single enemyNextTime entry an hour ahead
			// is not yet due; the crowd test shows past-due entries turning into guys while a
			// future one stays.
			d.inChar = new List<int>(); d.enemyNextTime = new List<long> { TimeHelper.TickSec() + 3600 };
			// more runs last, so it can override any field set above.
			if (more != null) more(d);
		}, seconds);
	}

	protected static IEnumerable<GameObject> Live(string name)
	{
		// Matches active objects by exact name, so clones must be looked up with their "(Clone)"
		// suffix.
		return Engine.Objects.Where(g => g.activeInHierarchy && g.name == name);
	}

	protected static string[] Bubbles()
	{
		// Each speech bubble is an active popYuru clone whose SPMsgController text is the line
		// shown. LastBubble takes the final one in Engine.Objects order, or null when no bubble is
		// up.
		return Live("popYuru(Clone)").Select(g => g.GetComponent<SPMsgController>().msgTextObj.text).ToArray();
	}

	protected static string LastBubble() { return Bubbles().LastOrDefault(); }

	protected static void TalkThrough()
	{
		// Clicks through while a Story object exists, at most 20 clicks with 2 seconds after each.
		// A longer story is therefore left unfinished rather than looping forever.
		for (int i = 0; i < 20 && Find("Story") != null; i++) { Play("click Story onClick"); Engine.Run(2f); }
	}

	protected static void Next(int times = 1)
	{
		// Unlike TalkThrough, this clicks exactly times times, even after the story has closed.
		for (int i = 0; i < times; i++) { Play("click Story onClick"); Engine.Run(2f); }
	}

	protected static Enemy[] Guys()
	{
		// Objects that are not active in the hierarchy are left out.
		return Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Enemy>()).Where(e => e != null).ToArray();
	}

	/// <summary>
	/// Runs one frame after the tap so it is handled before the caller goes on.
	/// </summary>
	protected static void TapOn(Component c) { Engine.TapWorld(c.transform.position); Engine.Frame(); }

	// First tap makes a guy drink, the second (on whoever drinks) eats him.
	protected static void Eat(Enemy guy)
	{
		TapOn(guy);
		Engine.Run(2f);
		// The second tap goes to whichever active guy has status 1, which need not be the one
		// first tapped. If none has status 1, the second tap is skipped.
		Enemy drinking = Guys().FirstOrDefault(e => e.status == 1);
		if (drinking != null) { TapOn(drinking); Engine.Run(2f); }
	}

	protected static FullCharactor Char(int charId)
	{
		// First throws when no active character with that charId is shown, which fails the test.
		return Engine.Objects.Select(g => g.GetComponent<FullCharactor>()).First(f => f != null && f.gameObject.activeInHierarchy && f.charId == charId);
	}

	protected static string SpriteOf(string name)
	{
		GameObject g = Find(name);
		// Prefers a SpriteRenderer and otherwise expects an Image. An object with neither throws,
		// as does a name Find cannot resolve.
		Sprite s = g.GetComponent<SpriteRenderer>() != null ? g.GetComponent<SpriteRenderer>().sprite : g.GetComponent<Image>().sprite;
		return s == null ? null : s.name;
	}

	/// <summary>
	/// Any log line starting with "[Error]" counts, from the whole run so far.
	/// </summary>
	protected static bool NoErrors() { return !Engine.Logs.Any(l => l.StartsWith("[Error]")); }
}

public class FlowTests : FlowBase
{
	/// <summary>
	/// Packs a save at the given stage and item count from fresh data and stores it in ParseCloud
	/// under this device's id. It then resets again so the local save is fresh; the returned object
	/// holds the values that were packed.
	/// </summary>
	UserSaveData CloudCopy(int stage, int items)
	{
		UserData.ResetData();
		UserSaveData d = Data;
		d.tutoProgress = 999; d.stage = stage; d.itemNum = items;
		ParseCloud.Save(SystemInfo.deviceUniqueIdentifier, MsgPackHelper.Pack(d));
		UserData.ResetData();
		return d;
	}

	[Fact]
	public void Launch_NewPlayerGetsTheCloudCopy_SavedAndMainLoads()
	{
		CloudCopy(3, 7);
		Engine.LoadScene("Init");
		Engine.Run(4f);
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.Equal("Stage 3", TextOf("StageTitle"));
		Assert.Equal("7", TextOf("ItemNum"));
		// Reads UserData.dat back directly, so this checks what was written to disk and not only
		// the data in memory.
		Assert.Equal(3, ((UserSaveData)MsgPackHelper.Load("UserData.dat", typeof(UserSaveData))).stage);
	}

	[Fact]
	public void Launch_ReturningPlayerKeepsOwnSave_AfterTwoSeconds()
	{
		CloudCopy(5, 0);
		StartGame(d => { d.tutoProgress = 999; d.stage = 2; d.storyComplete = true; d.scene = 2; d.textManageProgress = 22; }, 1.5f);
		// After 1.5 seconds the game is still in Init. Two more seconds reach Main with the local
		// stage 2 kept over the cloud's stage 5.
		Assert.Equal("Init", Application.loadedLevelName);
		Engine.Run(2f);
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.Equal(2, Data.stage);
		Assert.Equal("Stage 2", TextOf("StageTitle"));
	}

	[Fact]
	public void StageStart_ShowsHudBackgroundAndPendingStory()
	{
		// Stage 2 with 2 exp shows a max of 4, so the meter is 2 / 4 = 0.5. textManageProgress 23
		// with the story not complete puts the pending talk up as the only bubble.
		At(2, 2, 23, false, 2, d => { d.itemNum = 3; });
		Assert.Equal("2", TextOf("CurrentExp"));
		Assert.Equal("4", TextOf("MaxExp"));
		Assert.Equal(0.5f, Get<Image>("ExpMeter").fillAmount);
		Assert.Equal("3", TextOf("ItemNum"));
		Assert.Equal("Stage 2", TextOf("StageTitle"));
		Assert.Equal("game_2", SpriteOf("BG"));
		Assert.Equal("top_2", SpriteOf("Top"));
		Assert.Equal(new[] { "Stage 2 talk at 2" }, Bubbles());
		Assert.True(NoErrors());
	}

	[Fact]
	public void StageStart_FirstPlayLoadsOnlyTheChibiBundle()
	{
		StartGame();
		// On first play only the chibi bundle is loaded, yet the background still shows game_1.
		Assert.NotNull(Main.instance.assetBundleChibiChar);
		Assert.Null(Main.instance.assetBundleBG);
		Assert.Null(Main.instance.assetBundleSound);
		Assert.Equal("game_1", SpriteOf("BG"));
	}

	[Fact]
	public void StageStart_MissingBundle_ConnectionDialog_OkReloadsMain()
	{
		// Points UNITY_SERVER_ROOT at an empty folder so the stage's downloads find nothing.
		// finally restores the old value even when an assert fails, so the reload below and later
		// tests see the real root.
		string root = Environment.GetEnvironmentVariable("UNITY_SERVER_ROOT");
		string empty = Path.Combine(SaveDir, "emptyserver");
		Directory.CreateDirectory(empty);
		try
		{
			Environment.SetEnvironmentVariable("UNITY_SERVER_ROOT", empty);
			At(2, 2, 22, true);
			Assert.Single(Live("Dialog(Clone)"));
			// Text id 2400 is the message the connection dialog must show.
			Assert.Equal(TextData.MasterByID(2400).text, Get<DialogWindow>("Dialog(Clone)").message.text);
		}
		finally { Environment.SetEnvironmentVariable("UNITY_SERVER_ROOT", root); }
		// The OK click comes after the root is restored, so the reload succeeds: a new Main
		// instance, the stage 2 background and bgm_2_2 playing.
		Main before = Main.instance;
		Play("click Dialog(Clone) OnClickOk");
		Engine.Run(1f);
		Assert.NotSame(before, Main.instance);
		Assert.Empty(Live("Dialog(Clone)"));
		Assert.Equal("game_2", SpriteOf("BG"));
		Assert.True(Printed("play bgm_2_2"));
	}

	[Fact]
	public void Story_Opening_BubblesTalkersFacesCommandsAndComplete()
	{
		// StartGame with no setup is a first play at stage 1, and 5 seconds lets the opening's
		// first line appear.
		StartGame(null, 5f);
		Assert.Equal(new[] { "Stage 1 opening, line 1" }, Bubbles());
		// The bubble's Image child holds the frame sprite expected for this line.
		Assert.Equal("IF_fukidashi_N", Live("popYuru(Clone)").Single().transform.Find("Image").GetComponent<Image>().sprite.name);
		Assert.Equal(Color.white, Char(1).GetComponent<Image>().color);
		Next();
		Assert.Equal("Stage 1 opening, line 2", LastBubble());
		Assert.Equal(Color.white, Char(1).GetComponent<Image>().color);
		Assert.Equal(new Color(0.6f, 0.6f, 0.6f, 1f), Char(2).GetComponent<Image>().color);
		Assert.Equal("full_char_1_1", Char(1).GetComponent<Image>().sprite.name);
		Next();
		Assert.Equal("full_char_2_1", Char(2).GetComponent<Image>().sprite.name);
		// The precision arguments are decimal places, allowing float rounding of the 1.2 scale and
		// the 180 degree turn around y.
		Assert.Equal(1.2f, Char(2).transform.localScale.x, 3);
		Assert.Equal(180f, Char(2).transform.eulerAngles.y, 1);
		Next();
		Assert.True(Printed("play snd_1"));
		Assert.Equal(200f, Char(3).transform.localPosition.x, 1);
		Play("click Story onClick");
		Engine.Run(1f);
		Assert.Equal("Stage 1 boys", Find("GokonStartTitle").GetComponent<GokonStartTitle>().TeamName.text);
		Engine.Run(3f);
		Assert.Equal("Girls", Find("GokonStartTitle").GetComponent<GokonStartTitle>().TeamName.text);
		Engine.Run(3f);
		Assert.Null(Find("GokonStartTitle"));
		Assert.Equal("Stage 1 opening, line 5", LastBubble());
		Next();
		Assert.Null(Find("Story"));
		// Finishing the opening leaves scene at 2 with storyComplete set.
		Assert.Equal(2, Data.scene);
		Assert.True(Data.storyComplete);
		Assert.True(NoErrors());
	}

	[Fact]
	public void Story_EndingInTwoScenes_BackgroundTextViewThenNextStage()
	{
		// clearCount 1 with scene 3 and progress 14 starts stage 1's ending, and 6 seconds lets
		// its first line show.
		At(1, 3, 14, false, 0, d => { d.clearCount = 1; }, 6f);
		Assert.Equal("Stage 1 ending, line 1", LastBubble());
		Next();
		Assert.Equal("bg_1_b", SpriteOf("Story/BG"));
		Next(2);
		// The extra 3 seconds allow the move to scene 4, where the ending's second part shows as
		// TextViewAddIn text.
		Engine.Run(3f);
		Assert.Equal(4, Data.scene);
		Assert.Equal("Stage 1 ending 2 text", Find("TextViewAddIn").GetComponentInChildren<Text>().text);
		Next();
		Assert.Null(Find("TextViewAddIn"));
		Next(2);
		// After the ending the stage moves to 2 and NextStageWin opens.
		Assert.Equal(2, Data.stage);
		Assert.NotNull(Find("NextStageWin(Clone)"));
	}

	[Fact]
	public void Story_TalkMutesAndPlaysMusic_HeadLabelComesAndGoes()
	{
		At(1, 2, 12, false, 0, d => { d.clearCount = 1; });
		// Engine.Output keeps every printed line. Three bgm_1_2 lines with a stop as the second
		// show the music halting for the talk and playing again.
		string[] bgm = Engine.Output.Where(l => l.Contains("bgm_1_2")).ToArray();
		Assert.Equal(3, bgm.Length);
		Assert.Contains("stop", bgm[1]);
		// Resets the engine between the two setups of this one test.
		Engine.Reset();
		At(1, 2, 13, false, 1, d => { d.clearCount = 1; });
		// At progress 13 the HeadLabel is up, and the next click removes it.
		Assert.NotNull(Find("HeadLabel"));
		Next();
		Assert.Null(Find("HeadLabel"));
	}

	[Theory]
	[InlineData("OnSkipButtonClick")]
	[InlineData("OnEndButtonClick")]
	public void Story_ShareThenCloseButton_CompletesTheStory(string button)
	{
		// Stage 2, scene 1, progress 21 with the story not done puts the Story screen up with its
		// share and close buttons.
		At(2, 1, 21, false);
		Play("click Story OnClickShareButton");
		Engine.Run(1f);
		Assert.True(Printed("Stage 2 share text"));
		// Either close button then removes Story and counts it complete.
		Play("click Story " + button);
		Engine.Run(1f);
		Assert.Null(Find("Story"));
		Assert.Equal(2, Data.scene);
		Assert.True(Data.storyComplete);
	}

	[Fact]
	public void Story_Stage10Select_PausesUntilAStageIsChosen()
	{
		At(10, 3, 104, false, 0, d => { d.endSceneFlg = true; }, 6f);
		Next(2);
		Assert.NotNull(Find("Stage10Select"));
		Engine.Run(5f);
		Assert.Equal("Stage 10 ending, line 2", LastBubble());
		// Jumping to 12 completes stage 10, stored at index 9 of stageComp and gotStoryChar, and
		// starts stage 12 at scene 1.
		Play("click Stage10Select JumpStage 12");
		Engine.Run(4f);
		Assert.Equal(12, Data.stage);
		Assert.Equal(1, Data.scene);
		Assert.Equal(1, Data.stageComp[9]);
		Assert.Equal(1, Data.gotStoryChar[9]);
		Assert.Equal("Stage 12", TextOf("StageTitle"));
		Assert.Equal("Stage 12 opening, line 1", LastBubble());
	}

	[Theory]
	[InlineData(9, 2, 92, "Stage9Host1", 1000)]
	[InlineData(9, 2, 93, "Stage9Host2", 1100)]
	[InlineData(9, 3, 94, "Stage9Host3", 1200)]
	[InlineData(13, 2, 132, "Stage13Host1", 2200)]
	[InlineData(13, 3, 134, "Stage13Host2", 2300)]
	public void Story_HostAddIns_ShowTheirTextsThenTheTalkGoesOn(int stage, int scene, int tm, string addIn, int textId)
	{
		// Only 2 seconds of setup here; Until waits for the add-in, and one more frame lets its
		// texts fill before they are read.
		At(stage, scene, tm, false, 0, d => { d.endSceneFlg = true; }, 2f);
		Assert.True(Until(() => Find(addIn) != null));
		Engine.Frame();
		// Passing true includes inactive children, so a text on a hidden child still counts.
		Assert.Contains(TextData.MasterByID(textId).text, Find(addIn).GetComponentsInChildren<Text>(true).Select(t => t.text));
		// The expected next bubble is the event text after the talk's start: tm's start id looks
		// up an EventTextData, and GetNext gives the following line.
		string next = EventTextData.MasterByID(TextManageData.MasterByID(tm).start).GetNext().eventText;
		Assert.True(Until(() => LastBubble() == next, 15f));
		Assert.True(NoErrors());
	}
}

public class PlayFlowTests : FlowBase
{
	// One guy on screen: a rare one with that id, else a random one (rare guys already met, so no window).
	static void OneGuy(UserSaveData d, int aruaruId = 0)
	{
		d.inChar = new List<int> { aruaruId };
		// With id 0 every rare guy is marked as met, so the random guy never opens AruAruWin. A
		// non-zero id puts that rare guy on screen and leaves gotRareChar as it is.
		if (aruaruId == 0) for (int i = 0; i < d.gotRareChar.Length; i++) d.gotRareChar[i] = 1;
	}

	[Fact]
	public void TapGuy_DrinksThenIsEaten_ExpAndHudGoUp()
	{
		At(2, 2, 22, true, 0, d => OneGuy(d));
		Enemy guy = Guys().Single();
		TapOn(guy);
		Engine.Run(0.5f);
		// Half a second after the first tap the player sprite is "3" and the guy's ends in _3; 1.5
		// seconds later it ends in _4.
		Assert.Equal("3", SpriteOf("Player"));
		Assert.EndsWith("_3", guy.mainSprite.sprite.name);
		Engine.Run(1.5f);
		Assert.EndsWith("_4", guy.mainSprite.sprite.name);
		TapOn(guy);
		Engine.Run(0.5f);
		Assert.Equal("4", SpriteOf("Player"));
		// The second tap adds 1 exp at once, before the guy is gone. With a max of 4 at stage 2
		// the meter reads 1 / 4 = 0.25.
		Assert.Equal("1", TextOf("CurrentExp"));
		Assert.Equal(0.25f, Get<Image>("ExpMeter").fillAmount);
		Engine.Run(1.5f);
		Assert.Empty(Guys());
		Assert.Equal(1, Data.currentExp);
		Assert.Single(Data.enemyNextTime);
		Assert.True(Printed("play se_tap1_1") && Printed("play se_tap2_1"));
	}

	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	public void TapGuy_RareGuyShowsAruAruWinOnlyAtFirstMeeting(int seen)
	{
		// Rare guy id 2 uses gotRareChar index 1. A count of 0 shows AruAruWin with that guy's
		// name, 1 does not, and either way the count rises by one.
		At(2, 2, 22, true, 0, d => { OneGuy(d, 2); d.gotRareChar[1] = seen; });
		TapOn(Guys().Single());
		Engine.Run(1.5f);
		Assert.Equal(seen == 0, Find("AruAruWin(Clone)") != null);
		if (seen == 0) Assert.Equal(RareCharData.MasterByID(2).name, Get<AruAruWinController>("AruAruWin(Clone)").nameText.text);
		Assert.Equal(seen + 1, Data.gotRareChar[1]);
	}

	[Fact]
	public void TapGuy_DoubledExpGivesTwo_AndOpensTheTalkPassedOver()
	{
		// With doubleExp the DoubleInfo is up and one eat adds 2. Exp 1 becomes 3, passing the
		// talk at 2, so that talk opens and progress moves from 22 to 23.
		At(2, 2, 22, true, 1, d => { OneGuy(d); d.doubleExp = true; });
		Assert.NotNull(Find("DoubleInfo"));
		Eat(Guys().Single());
		Assert.Equal("3", TextOf("CurrentExp"));
		Assert.Equal("Stage 2 talk at 2", LastBubble());
		Assert.Equal(23, Data.textManageProgress);
	}

	[Fact]
	public void TapGuy_ClearPoint_EndingThenNextStageWinToNextStage()
	{
		// Three exp plus this eat reaches 4, stage 2's max, which starts the ending at scene 3.
		At(2, 2, 22, true, 3, d => OneGuy(d));
		Eat(Guys().Single());
		Assert.True(Until(() => LastBubble() == "Stage 2 ending, line 1", 10f));
		Assert.Equal(3, Data.scene);
		TalkThrough();
		Assert.Equal(3, Data.stage);
		// Stage 2 is index 1 in stageComp and gotStoryChar.
		Assert.Equal(1, Data.stageComp[1]);
		Assert.Equal(1, Data.gotStoryChar[1]);
		Assert.True(Until(() => Find("NextStageWin(Clone)/NextButton") != null, 10f));
		Play("click NextStageWin(Clone) OnClickNext");
		Engine.Run(5f);
		Assert.Equal("Stage 3", TextOf("StageTitle"));
		Assert.Equal("Stage 3 opening, line 1", LastBubble());
	}

	[Fact]
	public void TapGuy_LastStageCleared_ClearBonusWinThenStageOneDoubled()
	{
		// Talking through stage 11's ending gives ClearBonusWin instead of NextStageWin. It counts
		// a clear, wraps to stage 1 and raises items from 1 to 3.
		At(11, 3, 114, false, 0, d => { d.endSceneFlg = true; d.doubleExp = true; d.itemNum = 1; }, 6f);
		TalkThrough();
		Assert.NotNull(Find("ClearBonusWin(Clone)"));
		Assert.Null(Find("NextStageWin(Clone)"));
		Assert.Equal(1, Data.clearCount);
		Assert.Equal(1, Data.stage);
		Assert.Equal(3, Data.itemNum);
		Play("click ClearBonusWin(Clone) OnClickButton");
		Engine.Run(5f);
		Assert.Equal("Stage 1", TextOf("StageTitle"));
		// Back at stage 1 the doubled exp is still shown.
		Assert.NotNull(Find("DoubleInfo"));
		Assert.Equal("Stage 1 opening, line 1", LastBubble());
	}

	[Theory]
	[InlineData(3, "ReviewDialog(Clone)")]
	[InlineData(2, "ShareDialog(Clone)")]
	public void TapGuy_OpeningTalkOfPlay_ThenReviewOrShareDialog(int stage, string dialog)
	{
		// Progress is stage * 10 + 2, e.g. 32 for stage 3. Stage 3 ends this talk on the review
		// dialog and stage 2 on the share dialog, and enemyNextTime grows from 1 to 7 entries.
		At(stage, 2, stage * 10 + 2, false);
		TalkThrough();
		Engine.Run(1f);
		Assert.NotNull(Find(dialog));
		Assert.Equal(7, Data.enemyNextTime.Count);
	}

	[Fact]
	public void Crowd_DueGuysAppearUpToTen_AndWander()
	{
		long now = TimeHelper.TickSec();
		// Twelve entries ten seconds past due plus one an hour ahead give only 10 guys. The due
		// entries are used up and the future one is left.
		At(2, 2, 22, true, 0, d => { d.enemyNextTime = Enumerable.Repeat(now - 10, 12).Append(now + 3600).ToList(); });
		Enemy[] guys = Guys();
		Assert.Equal(10, guys.Length);
		Assert.Single(Data.enemyNextTime);
		Vector3[] at = guys.Select(g => g.transform.position).ToArray();
		Engine.Run(6f);
		// At least one guy must have moved in 6 seconds, each compared by index with its own
		// start.
		Assert.Contains(guys, g => g.transform.position != at[Array.IndexOf(guys, g)]);
	}

	[Fact]
	public void Crowd_PauseSavesWhoIsThere_ResumeKeepsThem_RestartBringsThemBack()
	{
		At(2, 2, 22, true, 0, d => { d.inChar = new List<int> { 0, 2 }; });
		// Pausing writes the aruaru ids of the guys on screen, here 0 and 2, to UserData.dat.
		Engine.Pause();
		Assert.Equal(new[] { 0, 2 }, ((UserSaveData)MsgPackHelper.Load("UserData.dat", typeof(UserSaveData))).inChar);
		Engine.Resume();
		Engine.Frame();
		Assert.Equal(2, Guys().Length);
		// After a full engine reset the saved ids bring the same two guys back; sorting makes the
		// order irrelevant.
		Engine.Reset();
		StartGame();
		Assert.Equal(new[] { 0, 2 }, Guys().Select(g => g.aruaruId).OrderBy(i => i));
	}

	[Fact]
	public void Tutorial_FirstPlayWalksThroughEveryStageToEnd()
	{
		// On first play, the opening and then a second story are talked through before the
		// tutorial waits for a touch on a mob.
		StartGame();
		TalkThrough();
		Assert.True(Until(() => Find("Story") != null));
		TalkThrough();
		Assert.True(Until(() => Data.tutoProgress == TutoData.TutoStage.WAIT_TOUCH_MOB));
		Assert.Equal(TextData.MasterByID(2000).text, TextOf("TutoWindow(Clone)/Text"));
		Assert.NotNull(Find("PursuitImage(Clone)"));
		// The tutorial's own guy is named tutoenemy, and eating it moves to SOLDER_CONTACT.
		Eat(Find("tutoenemy").GetComponent<Enemy>());
		Assert.Equal(TutoData.TutoStage.SOLDER_CONTACT, Data.tutoProgress);
		Assert.Equal(TextData.MasterByID(2010).text, TextOf("TutoWindow(Clone)/Text"));
		TalkThrough();
		Assert.Equal(TextData.MasterByID(2020).text, TextOf("TutoWindow(Clone)/Text"));
		Play("click TutoWindow(Clone) OnClick");
		Engine.Run(2f);
		Assert.Null(Find("TutoWindow(Clone)"));
		// Each pass takes the first guy still at status 0, so one already tapped is not picked
		// again.
		for (int i = 0; i < 5; i++) Eat(Guys().First(e => e.status == 0));
		Engine.Frame();
		Assert.Equal(TutoData.TutoStage.WAIT_ITEM_TOUCH, Data.tutoProgress);
		// From here the window is the scene's TutoWindow, not a clone.
		Assert.Equal(TextData.MasterByID(2030).text, TextOf("TutoWindow/Text"));
		Play("click TutoWindow OnClick");
		// Clicking the window gives one item and moves to text 2040.
		Assert.Equal("1", TextOf("ItemNum"));
		Assert.Equal(TextData.MasterByID(2040).text, TextOf("TutoWindow/Text"));
		Assert.NotNull(Find("LevelMeter/PursuitImage(Clone)"));
		Play("click Main OnClickOpenItemWin");
		Engine.Frame();
		Assert.Equal(TextData.MasterByID(2050).text, TextOf("TutoWindow/Text"));
		Play("click ItemWindow(Clone) OnClickItemUse");
		// Eight seconds after using the item the screen holds 10 guys.
		Engine.Run(8f);
		Assert.Equal(10, Guys().Length);
		Assert.Equal(TextData.MasterByID(2060).text, TextOf("TutoWindow/Text"));
		Play("click TutoWindow OnClick");
		Engine.Run(2f);
		// Closing the last window ends the tutorial, removes its controller and shows both Nend
		// icons.
		Assert.Equal(TutoData.TutoStage.END, Data.tutoProgress);
		Assert.Null(Find("TutorialController"));
		Assert.True(Printed("Nend icon shown: NendAdIcon1") && Printed("Nend icon shown: NendAdIcon2"));
		Assert.Null(Find("TutoWindow"));
		Assert.True(NoErrors());
	}
}
