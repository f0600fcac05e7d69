// Items, shop, video reward, ads, dictionary, comeback, share, review, settings,
// debug, title and diary, PR banner, played as a player would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Parse;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Plays the game's menus end to end with player commands. Each test writes a save, starts from
/// Init and clicks UI methods by object and method name. It then checks the save data, the
/// on-screen text and the lines the engine prints for purchases, ads, shares and opened URLs. Home
/// builds the common start: a player at play mid-stage whose next guy is due in an hour, so no
/// arrivals get in the way. Some tests register their own bare scenes or switch the platform
/// variable for a single call.
/// </summary>
public class MenuTests : GameTest
{
	/// <summary>
	/// This is the save record the running game reads and writes, so assertions on it see the
	/// game's changes at once.
	/// </summary>
	static UserSaveData D { get { return UserData.instance.data; } }

	// A returning player at play on the stage (scene 2, story done), no guys on screen and none due.
	static void Home(int stage = 2, Action<UserSaveData> more = null, float seconds = 4f)
	{
		StartGame(d => {
			d.tutoProgress = 999; d.stage = stage; d.scene = 2; d.storyComplete = true;
			// The text progress follows the stage: stage 2 gives 22 and stage 3 gives 32.
			d.textManageProgress = stage * 10 + 2;
			// A single arrival due an hour ahead keeps new guys off screen for the whole test.
			d.enemyNextTime = new List<long> { TimeHelper.TickSec() + 3600 };
			if (more != null) more(d);
		}, seconds);
	}

	/// <summary>
	/// Only active objects count, so hidden templates are not taken for shown buttons.
	/// </summary>
	static GameObject[] Live(string name) { return Engine.Objects.Where(g => g.activeInHierarchy && g.name == name).ToArray(); }

	/// <summary>
	/// Collects the component from every active object in Engine.Objects order, and the tests index
	/// rows by that order.
	/// </summary>
	static T[] All<T>() where T : Component { return Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).Where(c => c != null).ToArray(); }

	static string SpriteName(Image i) { return i.sprite == null ? null : i.sprite.name; }

	static string DialogText() { return Find("Dialog(Clone)").GetComponent<DialogWindow>().message.text; }

	[Fact]
	public void Items_UseFadesThenTenNewGuysArrive()
	{
		Home(2, d => d.itemNum = 2);
		Play("click Main OnClickOpenItemWin");
		Assert.Equal("2", TextOf("ItemWindow(Clone)/Num"));
		// Using an item closes the window, lowers the count at once and starts the front fade.
		// After the fade, ten guys are on screen and the fade object is gone.
		Play("click ItemWindow(Clone) OnClickItemUse");
		Assert.Null(Find("ItemWindow(Clone)"));
		Assert.Equal("1", TextOf("ItemNum"));
		Assert.True(Find("FrontFade").activeSelf);
		Engine.Run(8f);
		Assert.Equal(10, All<Enemy>().Length);
		Assert.Null(Find("FrontFade"));
		Assert.Equal(1, D.itemNum);
	}

	[Fact]
	public void Items_NoneLeft_SelectDialog_CancelStays_YesOpensTheShop()
	{
		Home();
		Play("click Main OnClickOpenItemWin", "click ItemWindow(Clone) OnClickItemUse");
		Assert.Equal("No items left. Go to the shop?", DialogText());
		Assert.True(Find("Dialog(Clone)/CancelButton").activeSelf);
		// Cancel only closes the dialog, and the item window stays open for the second try below.
		Play("click Dialog(Clone) OnClickCancel");
		Assert.Null(Find("GetItemWindow(Clone)"));
		Play("click ItemWindow(Clone) OnClickItemUse", "click Dialog(Clone) OnClickOk");
		Assert.NotNull(Find("GetItemWindow(Clone)"));
		Assert.Equal(0, D.itemNum);
	}

	[Fact]
	public void Shop_Unpaid_FailureDialogAndNothingGranted_ThenPaidGoesThrough()
	{
		Home(2, d => d.itemNum = 1);
		// TestPaid is false from GameTest's set-up, so the store reports this purchase as
		// cancelled and grants nothing.
		Play("click BottomMenu OnClickBtn1 GetItem", "click BuyItem10 OnClick");
		Engine.Run(0.5f);
		Assert.True(Printed("purchase of zenrotro_gkgirl_maxenemy2 cancelled"));
		Assert.Equal("購入に失敗しました。", DialogText());
		Assert.Equal(1, D.itemNum);
		Play("click Dialog(Clone) OnClickOk");
		Soomla.Store.SoomlaStore.TestPaid = true;
		Play("click BuyItem10 OnClick");
		Engine.Run(0.5f);
		Assert.Equal(11, D.itemNum);
		Assert.Equal("11", TextOf("ItemNum"));
	}

	[Fact]
	public void Shop_Paid_EachButtonGrantsItsGood_OneAtATime_RestoreGivesDoubleExpBack()
	{
		Home();
		Soomla.Store.SoomlaStore.TestPaid = true;
		// BuyItem30 is clicked while BuyItem4 is still pending, and only the 4 items arrive,
		// because one purchase is handled at a time.
		Play("click BottomMenu OnClickBtn1 GetItem", "click BuyItem4 OnClick", "click BuyItem30 OnClick");
		Engine.Run(0.5f);
		Assert.Equal(4, D.itemNum);
		foreach (string b in new[] { "BuyItem10", "BuyItem30", "BuyItem80", "BuyDoubleExp" }) { Play("click " + b + " OnClick"); Engine.Run(0.5f); }
		// The count is 4 + 10 + 30 + 80 = 124; double exp adds no items.
		Assert.Equal(124, D.itemNum);
		Assert.True(D.doubleExp);
		Assert.True(Find("DoubleInfo").activeSelf);
		// The flag is cleared by hand so that Restore has something to bring back.
		D.doubleExp = false;
		Play("click Restore OnClick");
		Engine.Run(0.5f);
		Assert.True(D.doubleExp);
		Assert.Equal("復元が完了しました。", DialogText());
	}

	[Theory]
	[InlineData(0, "Tapjoy: shows video")]
	[InlineData(1, "AdStir: shows video")]
	public void VideoReward_FriendPoses_TapOpensOffer_WatchingGivesAnItemAndADialog(int network, string shown)
	{
		Home(2, d => d.itemNum = 3, 3f);
		// The ad settings name one network, so the check that comes 3 s into Main picks it.
		AdsSettingData.Masters = new[] { new AdsSettingData { id = network, weight = 1 } };
		FriendAction f = Get<FriendAction>("Friend");
		// Frames are stepped until the friend shows sprite 3, with a cap of 900 frames so a
		// missing pose fails instead of hanging.
		for (int i = 0; i < 900 && f.mainSprite.sprite.name != "3"; i++) Engine.Frame();
		Assert.Equal(2, D.movieRewardChar);
		Assert.Equal("3", f.mainSprite.sprite.name);
		// The friend tap is ignored while the settings window is open; the offer dialog only
		// appears after the window closes.
		Play("click BottomMenu OnClickBtn1 Setting", "tap Friend");
		Assert.Null(Find("ShowCMDialog(Clone)"));
		Play("click SettingWindow(Clone) OnClickEnter", "tap Friend");
		Assert.NotNull(Find("ShowCMDialog(Clone)"));
		Play("click ShowCMDialog(Clone) OnClickWatch");
		Engine.Run(0.5f);
		Assert.Null(Find("ShowCMDialog(Clone)"));
		Assert.True(Printed(shown));
		Assert.Equal(4, D.itemNum);
		Assert.Equal("You got one item", DialogText());
		// Watching the video resets movieRewardChar to 0.
		Assert.Equal(0, D.movieRewardChar);
	}

	[Theory]
	[InlineData(999, 1)]
	[InlineData(42, 0)]
	public void Ads_BannerAtStart_IconsAndInterstitialButtonsOnlyAfterTutorial(int tuto, int shown)
	{
		// The tutorial is done in the first case but not in the second, and only the first gets
		// icons and interstitial buttons.
		Home(1, d => d.tutoProgress = tuto);
		Assert.True(Printed("Nend banner shown: NendAdBanner"));
		Assert.Equal(new[] { shown == 1, shown == 1 }, new[] { Printed("Nend icon shown: NendAdIcon1"), Printed("Nend icon shown: NendAdIcon2") });
		Func<int> buttons = () => Live("InterAdsButton1").Length + Live("InterAdsButton2").Length;
		// At 58.5 s the buttons are shown. After 15 more seconds they are gone, and another 60 s
		// brings one back.
		Engine.Run(58.5f);
		Assert.Equal(shown, buttons());
		if (shown == 0) return;
		Engine.Run(15f);
		Assert.Equal(0, buttons());
		Engine.Run(60f);
		Assert.Equal(1, buttons());
		// Clicking shows the interstitial and hides the button.
		Play("click InterAdsController OnClickButton");
		Assert.True(Printed("Nend interstitial shown"));
		Assert.Equal(0, buttons());
	}

	[Fact]
	public void Ads_StartHouseAdShowsAnImageFromTheServerListAndOpensItsLink()
	{
		Home();
		Assert.NotNull(Find("ZenrotroStartAd/AdBorder"));
		Assert.NotNull(Get<Image>("AdImage").sprite);
		Play("click ZenrotroStartAd OnClickImage");
		// The image comes from a list of two entries, so either link is accepted.
		Assert.Contains(Engine.Output, l => l == "OpenURL https://play.store.example/apps/partygame1" || l == "OpenURL https://play.store.example/apps/partygame2");
	}

	[Fact]
	public void Ads_BigBannerShownWhileTheNextStageLoads_HiddenByNext()
	{
		Home(2, d => d.currentExp = 3);
		// One exp point is added to the 3 already saved, which leads into the story that the loop
		// below clicks through.
		Play("click DebugWindow upbuttonOnClick");
		// Clicks at least twice and then until the story is gone, capped at eight rounds of 2 s.
		for (int i = 0; i < 8 && (i < 2 || Find("Story") != null); i++) { Engine.Run(2f); Play("click Story onClick"); }
		Assert.NotNull(Find("NextStageWin(Clone)"));
		Assert.True(Printed("Nend banner shown: NendAdBigBanner"));
		// The big banner must stay up until Next is pressed.
		Assert.False(Printed("Nend banner hidden"));
		Engine.Run(6f);
		Play("click NextStageWin(Clone) OnClickNext");
		Assert.True(Printed("Nend banner hidden: NendAdBigBanner"));
		Assert.Equal(3, D.stage);
	}

	// Story girls 2, 5 and 13 met (3 of 13), rare guys 1 (once) and 5 (three times) met (2 of 5).
	static void DictionarySave(UserSaveData d) { d.gotStoryChar[1] = d.gotStoryChar[4] = d.gotStoryChar[12] = 1; d.gotRareChar[0] = 1; d.gotRareChar[4] = 3; }

	[Fact]
	public void Dictionary_TwoTabsWithCompletion_UnknownEntriesDarkWithQuestionMarks()
	{
		Home(2, DictionarySave);
		Play("click BottomMenu OnClickBtn1 Dictionary");
		Assert.Equal("Story", TextOf("DictionaryWindow(Clone)/Tab0"));
		Assert.Equal("Rare", TextOf("DictionaryWindow(Clone)/Tab1"));
		// 3 of 13 girls shows as 23%, and 2 of 5 rare guys as 40%.
		Assert.Equal("23%", TextOf("DictionaryWindow(Clone)/StoryComp"));
		Assert.Equal("40%", TextOf("DictionaryWindow(Clone)/AruaruComp"));
		DictItemStory[] girls = All<DictItemStory>();
		Assert.Equal(13, girls.Length);
		Assert.Equal(new[] { "???", "Stage 2 girl", "???", "???", "Stage 5 girl" }, girls.Take(5).Select(g => g.description.text));
		// Unknown entries are tinted black, while known ones keep their own colour and sprite.
		Assert.Equal(Color.black, girls[0].ImageObj.GetComponent<Image>().color);
		Assert.NotEqual(Color.black, girls[1].ImageObj.GetComponent<Image>().color);
		Assert.Equal("full_char_42_0", SpriteName(girls[1].ImageObj.GetComponent<Image>()));
		Play("click DictionaryWindow(Clone) ChangeTab 1");
		DictItemAruAru[] guys = All<DictItemAruAru>();
		Assert.Empty(All<DictItemStory>());
		// Meeting counts do not change the list: rare guy 5, met three times, is listed just like
		// rare guy 1.
		Assert.Equal(new[] { "Rare 1", "???", "???", "???", "Rare 5" }, guys.Select(g => g.dictDescription.text));
		Assert.Equal("mob_3_5_0", SpriteName(guys[4].ImageObj.GetComponent<Image>()));
		Assert.Equal("IF_dictionary_tab1_back", SpriteName(Get<Image>("DictionaryWindow(Clone)/BG")));
	}

	[Fact]
	public void Dictionary_DetailsStepToTheNextKnownEntryBothWaysAndWrap_RareDetailOpensAruAruWin()
	{
		Home(2, DictionarySave);
		Play("click BottomMenu OnClickBtn1 Dictionary");
		// An unknown entry opens no detail window.
		All<DictItemStory>()[0].OnClick();
		Assert.Null(Find("DictStoryCharWin(Clone)"));
		All<DictItemStory>()[1].OnClick();
		Func<string> title = () => TextOf("DictStoryCharWin(Clone)/Title");
		Assert.Equal("Girl 2", title());
		Engine.Run(0.2f);
		Assert.Equal("full_char_42_0", SpriteName(Get<Image>("DictStoryCharWin(Clone)/Char")));
		// Right from girl 2 skips the unknown girls to reach 5 and then 13, and wraps back to 2.
		// Left from 2 wraps to 13 and then goes to 5.
		foreach (string step in new[] { "R5", "R13", "R2", "L13", "L5" })
		{
			Play("click DictStoryCharWin(Clone) OnClick" + (step[0] == 'R' ? "RButton" : "LButton"));
			Assert.Equal("Girl " + step.Substring(1), title());
		}
		Play("click DictStoryCharWin(Clone) OnClickClose", "click DictionaryWindow(Clone) ChangeTab 1");
		All<DictItemAruAru>()[0].OnClick();
		Assert.Equal("1", TextOf("DictRareCharWin(Clone)/MeetCount"));
		// Left from the first rare guy wraps round to the last known one, 5.
		Play("click DictRareCharWin(Clone) OnClickLButton");
		Assert.Equal("Rare guy 5", TextOf("DictRareCharWin(Clone)/Title"));
		Assert.Equal("3", TextOf("DictRareCharWin(Clone)/MeetCount"));
		Play("click DictRareCharWin(Clone) OnClickRButton");
		Assert.Equal("Rare guy 1", TextOf("DictRareCharWin(Clone)/Title"));
		Play("click DictRareCharWin(Clone) OnClickDetail");
		Assert.Equal("Rare guy 1", TextOf("AruAruWin(Clone)/Name"));
		Assert.Equal("mob_3_1_0", SpriteName(Get<Image>("AruAruWin(Clone)/Char")));
	}

	[Fact]
	public void Comeback_ThirteenRows_ClearedStageReplaysItsStoriesInOrder_ThenTheStagesCharactersReturn()
	{
		// Stages 1 and 2 are marked cleared; stage 3, the current stage, is not.
		Home(3, d => d.stageComp[0] = d.stageComp[1] = 1);
		Play("click BottomMenu OnClickBtn1 Comeback");
		ComebackStoryItem[] rows = All<ComebackStoryItem>();
		Assert.Equal(13, rows.Length);
		// 2 of 13 stages cleared shows as 15%.
		Assert.Equal("15%", TextOf("ComebackWindow(Clone)/CompNum"));
		Assert.Equal(new[] { "Stage 1", "Stage 2", "????" }, rows.Take(3).Select(r => r.stageNoLabel.text));
		Assert.Equal("Stage 2: short story", rows[1].descriptionLabel.text);
		// The row of a stage that is not cleared starts no story.
		rows[2].OnClick();
		Engine.Run(1f);
		Assert.Null(Find("Story"));
		rows[1].OnClick();
		List<int> played = new List<int>();
		// Each story is skipped while the test waits for the next one. The loop stops when none
		// appears, capped at eight.
		for (int i = 0; i < 8; i++)
		{
			Engine.Run(1.5f);
			if (Find("Story") == null) break;
			played.Add(Get<StoryPopupController>("Story").textManageData.id);
			Assert.True(Find("Story/EndButton").activeSelf);
			Play("click Story OnSkipButtonClick");
		}
		// Stage 2's stories play in order, ids 21 to 24, and after them the comeback window has
		// closed.
		Assert.Equal(new[] { 21, 22, 23, 24 }, played);
		Assert.Null(Find("ComebackWindow(Clone)/CBWinBG"));
		// After the replay, the loaded full-character assets are keys 1 and 43, and the same set
		// is checked after stage 1's replay.
		Assert.Equal(new[] { 1, 43 }, Main.instance.fullcharAssetList.Keys.OrderBy(k => k));
		rows[0].OnClick();
		Engine.Run(1.5f);
		Assert.Equal(11, Get<StoryPopupController>("Story").textManageData.id);
		// Ending the story, rather than skipping it, closes both the story and the comeback
		// window.
		Play("click Story OnEndButtonClick");
		Engine.Run(1.5f);
		Assert.Null(Find("Story"));
		Assert.Null(Find("ComebackWindow(Clone)/CBWinBG"));
		Assert.Equal(new[] { 1, 43 }, Main.instance.fullcharAssetList.Keys.OrderBy(k => k));
	}

	/// <summary>
	/// Takes the latest share line so that each assertion sees the share just made.
	/// </summary>
	static string Shared() { return Engine.Output.Last(l => l.StartsWith("SocialConnector.Share")); }

	const string ServerShareText = "Playing Party Game! https://play.store.example/apps/gkgirl";

	[Fact]
	public void Share_CaptureIsWrittenAndSharedWithTheServersText()
	{
		Home();
		Screenshot.instance.scrMode = 1;
		UGUITools.LoadAndAddChild(Main.instance.uiroot, "ShareDialog");
		Play("click ShareButton OnClick", "click Screenshot SSStart");
		Engine.Run(1.5f);
		string shot = Path.Combine(SaveDir, "screenshot.png");
		// Assert.Single checks that the capture ran exactly once and wrote to the save folder.
		Assert.Single(Engine.Output, "CaptureScreenshot " + shot);
		Assert.True(File.Exists(shot));
		Assert.StartsWith("SocialConnector.Share text=\"" + ServerShareText + "\"", Shared());
		Assert.EndsWith("screenshot.png\"", Shared());
		// The server text is kept in PlayerPrefs as Base64.
		Assert.Equal(ServerShareText, StringHelper.FromBase64(PlayerPrefs.GetString("SocialSend.Text")));
	}

	[Fact]
	public void Share_CachedTextUntilTheRegetTime_ThenRefetched()
	{
		Home();
		PlayerPrefs.SetString("SocialSend.Text", StringHelper.ToBase64("Cached text"));
		// The refetch time lies between these two ages. At 59 minutes the cached text is used; at
		// 61 minutes below it is fetched again.
		PlayerPrefs.SetString("SocialSend.LastDate", DateTime.Now.AddMinutes(-59).ToString());
		Play("click Screenshot SSStart");
		Engine.Run(1.5f);
		Assert.Contains("text=\"Cached text\"", Shared());
		PlayerPrefs.SetString("SocialSend.LastDate", DateTime.Now.AddMinutes(-61).ToString());
		// A ScreenshotView appearing shares again, this time with the freshly fetched text.
		GameObject view = new GameObject("ScreenshotView");
		view.AddComponent<ScreenshotView>().ssImage = view.AddComponent<Image>();
		Engine.Run(0.2f);
		Assert.Contains("text=\"" + ServerShareText + "\"", Shared());
		Assert.Equal(ServerShareText, StringHelper.FromBase64(PlayerPrefs.GetString("SocialSend.Text")));
	}

	[Fact]
	public void Review_AcceptOpensTheUrl_DeclineIsRememberedAndNoDialogShowsAgain()
	{
		Home();
		ReviewRequestHelper.ReviewRequest();
		Assert.Equal("Please rate this app", DialogText());
		// The first request dialog offers no cancel button.
		Assert.False(Get<DialogWindow>("Dialog(Clone)").cancelButton.activeSelf);
		Play("click Dialog(Clone) OnClickOk");
		Assert.True(Printed("OpenURL http"));
		Assert.True(D.appReview && !D.appReviewNeverShow);
		ReviewRequestHelper.ReviewRequest();
		// Declining a second request sets appReviewNeverShow and opens no URL, so the single
		// OpenURL line is the one from accepting.
		Play("click Dialog(Clone) OnClickCancel");
		Assert.True(D.appReviewNeverShow);
		Assert.Single(Engine.Output, l => l.StartsWith("OpenURL"));
		// Once the player has declined, no further dialog is created.
		ReviewRequestHelper.ReviewRequest();
		Assert.Null(Find("Dialog(Clone)"));
	}

	/// <summary>
	/// Restores the previous platform even if the action throws, so a failed assertion cannot leave
	/// the rest of the test on the wrong platform.
	/// </summary>
	static void OnPlatform(string platform, Action run)
	{
		string was = Environment.GetEnvironmentVariable("UNITY_PLATFORM");
		Environment.SetEnvironmentVariable("UNITY_PLATFORM", platform);
		try { run(); } finally { Environment.SetEnvironmentVariable("UNITY_PLATFORM", was); }
	}

	[Theory]
	[InlineData("IPhonePlayer", "https://apps.store.example/app/gkgirl")]
	[InlineData("WindowsPlayer", "https://www.gamestudio.example/gkgirl/")]
	public void Review_ReviewButtonOpensThePlatformsLinkAndSavesTheReview(string platform, string url)
	{
		Home(3);
		UGUITools.LoadAndAddChild(Main.instance.uiroot, "ReviewDialog");
		OnPlatform(platform, () => Play("click ReviewButton OnClick"));
		Assert.True(Printed("OpenURL " + url));
		// Reloading from disk shows that appReview was saved, not only set in memory.
		UserData.Load();
		Assert.True(D.appReview);
	}

	[Fact]
	public void Settings_LabelsFromTextData_BothButtonsClose()
	{
		Home();
		// Both buttons are tried in turn, and the window is reopened before each one.
		foreach (string button in new[] { "OnClickEnter", "OnClickCancel" })
		{
			Play("click BottomMenu OnClickBtn1 Setting");
			Assert.Equal(new[] { "Settings", "Sound", "Notifications" }, new[] { "Title", "Label1", "Label2" }.Select(n => TextOf("SettingWindow(Clone)/" + n)));
			Play("click SettingWindow(Clone) " + button);
			Assert.Null(Find("SettingWindow(Clone)"));
		}
	}

	[Fact]
	public void Debug_ResetClearsSaveBundlesAndTheCloudCopy()
	{
		Home(3, d => d.itemNum = 5);
		// A cloud copy keyed by the device id is saved so that the reset can be seen removing it.
		ParseCloud.Save(SystemInfo.deviceUniqueIdentifier, new byte[] { 1 });
		Play("click DebugWindow ResetButtonOnClick");
		Assert.True(D.stage == 1 && D.itemNum == 0 && D.tutoProgress == 0);
		Assert.True(Main.instance.assetBundleBG == null && Main.instance.assetBundleChibiChar == null && Main.instance.assetBundleSound == null);
		Assert.Empty(Main.instance.fullcharAssetList);
		Assert.Null(ParseCloud.Load(SystemInfo.deviceUniqueIdentifier));
	}

	[Fact]
	public void Debug_PlusItemPlusExpFpsLabel_StageJumpReloadsMainAtThatStage()
	{
		Home(2);
		Play("click DebugWindow ItemButtonOnClick", "click DebugWindow upbuttonOnClick");
		Assert.Equal("1", TextOf("ItemNum"));
		Assert.Equal("1", TextOf("CurrentExp"));
		Engine.Run(1.2f);
		Assert.StartsWith("FPS: 30, Avg: ", Assert.Single(Engine.GuiLabels));
		// Starting from stage 2, these steps leave the label at 3; JumpStage then reloads Main at
		// that stage.
		Play("click DebugWindow MenuOnClick", "click DebugWindow StageChange 0", "click DebugWindow StageChange 0", "click DebugWindow StageChange 0", "click DebugWindow StageChange 1");
		Assert.Equal("3", TextOf("StageLabel"));
		Play("click DebugWindow JumpStage");
		Engine.Run(1f);
		// The jump starts stage 3 at scene 1 with no exp, so its first story, id 31, shows.
		Assert.True(D.stage == 3 && D.scene == 1 && D.currentExp == 0);
		Assert.Equal(31, Get<StoryPopupController>("Story").textManageData.id);
		Assert.Equal("Stage 3", TextOf("StageTitle"));
	}

	[Fact]
	public void Title_ShowsTheStagesTitle_ThenResetsSceneAndExpAndAsksForTheStoryScene()
	{
		// Title is loaded directly over a freshly loaded save, without the Init start.
		UserData.Load();
		D.stage = 3; D.scene = 2; D.currentExp = 2;
		Engine.LoadScene("Title");
		Engine.Frame();
		Assert.Equal("IF_title3", SpriteName(Get<Image>("TitleImage")));
		// At 5.8 s the save is unchanged. By 6.2 s the scene is reset to 1 and exp to 0, and the
		// request for the Story scene shows up as a logged error.
		Engine.Run(5.8f);
		Assert.Equal(2, D.scene);
		Engine.Run(0.4f);
		Assert.True(D.scene == 1 && D.currentExp == 0);
		Assert.Contains(Engine.Logs, l => l.StartsWith("[Error]") && l.Contains("'Story'"));
	}

	[Theory]
	[InlineData(1, 2)]
	[InlineData(2, 1)]
	public void Diary_ShowsTheStagesTextAndImage_CloseMovesTheStageOnToItsTitle(int stage, int next)
	{
		// Registers a bare Diary scene holding just the controller and its text and image targets.
		Engine.RegisterScene("Diary", () => {
			DiaryTextController dc = new GameObject("Diary").AddComponent<DiaryTextController>();
			dc.diaryText = new GameObject("DiaryText").AddComponent<Text>();
			dc.diaryImage = new GameObject("DiaryImage").AddComponent<Image>();
		});
		UserData.Load();
		D.stage = stage;
		Engine.LoadScene("Diary");
		Engine.Frame();
		Assert.Equal("Stage " + stage + " diary", TextOf("DiaryText"));
		Assert.Equal("Menhera_IF_Event_0" + stage, SpriteName(Get<Image>("DiaryImage")));
		Get<DiaryTextController>("Diary").onClickClose();
		Engine.Run(0.1f);
		// With this data, closing moves stage 1 on to 2 and stage 2 back to 1.
		Assert.Equal(next, D.stage);
		Assert.Equal("IF_title" + next, SpriteName(Get<Image>("TitleImage")));
	}

	[Theory]
	[InlineData("IPhonePlayer", "https://apps.store.example/app/partygame3")]
	[InlineData("WindowsPlayer", null)]
	public void PRBanner_DataAndImageFromTheServer_ShownAndTapOpensThePlatformsLink(string platform, string url)
	{
		// Both textures start disabled, so enabling them shows that LoadPR's data and image
		// arrived.
		Engine.RegisterScene("PR", () => {
			GUITexture back = new GameObject("PRBack").AddComponent<GUITexture>();
			GameObject banner = new GameObject("PRBanner");
			banner.AddComponent<PRTexture>();
			GUITexture tex = banner.AddComponent<GUITexture>();
			back.enabled = tex.enabled = false;
			banner.transform.position = new Vector3(0.5f, 0.5f, 0f);
			LoadPR pr = new GameObject("LoadPR").AddComponent<LoadPR>();
			pr.target = tex; pr.blackback = back;
			pr.DataURL = "http://res.gamestudio.example/gkgirl/pr/PRData.txt";
			pr.ImageURL = "http://res.gamestudio.example/gkgirl/pr/PRImage.png";
		});
		OnPlatform(platform, () => {
			Engine.LoadScene("PR");
			Engine.Run(0.2f);
			// The tap lands at the centre of a 640x1136 screen, where the banner sits at 0.5, 0.5.
			Engine.Tap(new Vector2(320f, 568f));
			Engine.Frame();
		});
		GUITexture shown = Get<GUITexture>("PRBanner");
		// On the Windows player no banner is shown and the tap opens nothing.
		Assert.Equal(url != null, shown.enabled && Get<GUITexture>("PRBack").enabled && shown.texture != null);
		Assert.Equal(url, Engine.Output.Where(l => l.StartsWith("OpenURL ")).Select(l => l.Substring(8)).SingleOrDefault());
	}
}
