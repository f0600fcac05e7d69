// Notifications, store example, scroll lists, display and timed/click/fade components.
using System;
using System.Linq;
using System.Reflection;
using Soomla.Store;
using Soomla.Store.Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Builds single components or small object trees by hand, without a scene, and checks what each
/// does over a few frames or seconds. It covers notifications on pause and quit, the store
/// example's event handlers, three scroll-list controllers, screen and GUI sizing, sorting, timers,
/// tap and sound handling, fades and a few animated pieces. Obj and Add create objects with
/// components, and Engine.SetMember fills settings that have no public field before the first frame
/// runs. Logged checks log messages, while Count and Printed check printed engine output.
/// </summary>
public class PartsTests : GameTest
{
	static GameObject Obj(string name, params Type[] comps)
	{
		GameObject go = new GameObject(name);
		foreach (Type t in comps) go.AddComponent(t);
		return go;
	}

	static T Add<T>(string name, params Type[] more) where T : Component
	{
		return Obj(name, more).AddComponent<T>();
	}

	static bool Logged(string part) { return Engine.Logs.Any(l => l.Contains(part)); }

	static int Count(string part) { return Engine.Output.Count(l => l.Contains(part)); }

	static void Near(double expected, double actual) { Assert.Equal(expected, actual, 3); }

	/// <summary>
	/// Compares a rect's x, y, width and height with the expected values, each within 0.001.
	/// </summary>
	static void Near(Rect r, params float[] xywh) { Assert.Equal(xywh, new[] { r.x, r.y, r.width, r.height }, (e, a) => Math.Abs(e - a) < 1e-3); }

	[Fact]
	public void NotificationsAreResetOnResumeAndSentOnPauseAndQuit()
	{
		Engine.LoadScene("Init");
		Engine.Frame();
		// Start-up logs are cleared so that only the resume and pause messages are checked.
		Engine.Logs.Clear();
		Engine.Resume();
		Assert.True(Logged("Reset Notification"));
		Assert.False(Logged("SendNotice"));
		Engine.Pause();
		Assert.True(Logged("SendNotice Test Message, 5, facilitylove"));
		Engine.Logs.Clear();
		// Quitting both resets the notification and sends the notice.
		Engine.Quit();
		Assert.True(Logged("Reset Notification") && Logged("SendNotice Test Message, 5, facilitylove"));
	}

	[Fact]
	public void StoreExampleOpensItsWindowAndHandlesEveryStoreEvent()
	{
		Add<Example>("Store");
		Engine.Frame();
		Assert.True(Printed("Store example window opened"));
		int handled = 0;
		foreach (EventInfo ev in typeof(StoreEvents).GetEvents()) {
			// The lookup ignores case, so a handler method named after the event matches; events
			// without a handler are skipped.
			if (typeof(ExampleEventHandler).GetMethod("o" + ev.Name.Substring(1), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase) == null) continue;
			// Reads the event's backing field, whose invocation list must include the example
			// handler.
			Delegate d = (Delegate)typeof(StoreEvents).GetField(ev.Name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			Assert.True(d != null && d.GetInvocationList().Any(h => h.Target is ExampleEventHandler), ev.Name);
			handled++;
		}
		// Fixing the count means a handler that stops being attached makes the test fail.
		Assert.Equal(19, handled);
	}

	// A list as a scene holds it: ScrollRect view, content with InfiniteScroll and the controller, inactive row template.
	static InfiniteScroll List<T>(int rows) where T : Component
	{
		// The row template is inactive, so only its clones appear as rows.
		GameObject view = Obj("View", typeof(ScrollRect)), row = Obj("Row", typeof(Item)), content = new GameObject("Content");
		view.GetComponent<ScrollRect>().movementType = ScrollRect.MovementType.Clamped;
		row.SetActive(false);
		content.transform.SetParent(view.transform, false);
		InfiniteScroll inf = content.AddComponent<InfiniteScroll>();
		inf.itemBase = row;
		inf.instantiateItemCount = rows;
		content.AddComponent<T>();
		return inf;
	}

	static Item Row(InfiniteScroll inf, int i) { return inf.transform.GetChild(i).GetComponent<Item>(); }

	static int[] Indexes(InfiniteScroll inf) { return Enumerable.Range(0, inf.transform.childCount).Select(i => Row(inf, i).index).ToArray(); }

	/// <summary>
	/// Moves the content by whole rows using ItemScale, then runs a frame so the list can recycle
	/// its rows.
	/// </summary>
	static void Scroll(InfiniteScroll inf, float rows) { inf.transform.localPosition = new Vector3(0f, rows * inf.ItemScale, 0f); Engine.Frame(); }

	[Fact]
	public void InfiniteListNumbersItsRowsAndRenumbersRecycledOnes()
	{
		InfiniteScroll inf = List<ItemControllerInfinite>(4);
		Engine.Frame();
		Assert.Equal(new[] { 0, 1, 2, 3 }, Indexes(inf));
		// The infinite controller replaces the Clamped setting with Unrestricted.
		Assert.Equal(ScrollRect.MovementType.Unrestricted, inf.GetComponentInParent<ScrollRect>().movementType);
		Scroll(inf, 2);
		// After two rows scroll off, rows 0 and 1 are reused as 4 and 5, while the other two keep
		// 2 and 3.
		Assert.Equal(new[] { 4, 5, 2, 3 }, Indexes(inf));
	}

	[Fact]
	public void LimitedListSizesContentAndHidesRowsOutOfRange()
	{
		InfiniteScroll inf = List<ItemControllerLimited>(4);
		// With max 3 and four rows, the fourth row is hidden and the content is sized to three
		// rows, 300 units, so each row is 100 high.
		Engine.SetMember(inf.GetComponent<ItemControllerLimited>(), "max", 3);
		Engine.Frame();
		Assert.Equal(new[] { true, true, true, false }, Enumerable.Range(0, 4).Select(i => Row(inf, i).gameObject.activeSelf));
		Assert.Equal(new[] { 0, 1, 2 }, Indexes(inf).Take(3));
		Assert.Equal(300f, inf.GetComponent<RectTransform>().sizeDelta.y);
		Assert.Equal(ScrollRect.MovementType.Elastic, inf.GetComponentInParent<ScrollRect>().movementType);
		// Scrolling two rows the other way hides row 2 and keeps row 1 shown.
		Scroll(inf, -2);
		Assert.False(Row(inf, 2).gameObject.activeSelf);
		Assert.True(Row(inf, 1).gameObject.activeSelf);
	}

	[Fact]
	public void LoopListFillsItsRowsOnlyOnce()
	{
		InfiniteScroll inf = List<ItemControllerLoop>(3);
		// The loop controller's update handler is attached by hand.
		inf.onUpdateItem.AddListener(inf.GetComponent<ItemControllerLoop>().OnUpdateItem);
		Engine.Frame();
		Assert.Equal(new[] { 0, 1, 2 }, Indexes(inf));
		Assert.Equal(ScrollRect.MovementType.Unrestricted, inf.GetComponentInParent<ScrollRect>().movementType);
		Scroll(inf, 1);
		// Scrolling does not renumber this list: the indexes stay 0 to 2.
		Assert.Equal(new[] { 0, 1, 2 }, Indexes(inf));
	}

	[Fact]
	public void LetterboxFitsTheAspectWithBarsAboveOrBeside()
	{
		CameraLetterbox wide = Add<CameraLetterbox>("Wide", typeof(Camera));
		wide.aspect = new Vector2(2f, 3f);
		wide.offset = new Rect(0.1f, 0.05f, 0.2f, 0.1f);
		wide.RunAtOnce = true;
		CameraLetterbox tall = Add<CameraLetterbox>("Tall", typeof(Camera));
		tall.aspect = new Vector2(1f, 2f);
		Engine.Frame();
		// The screen is 640x1136. For 2:3 the width fills and the height share is sh =
		// (640/1136)/(2/3) ≈ 0.845, with bars above and below. For 1:2 the height fills and the
		// width share is sw = 0.5/(640/1136) ≈ 0.888, with bars beside.
		float sh = 640f / 1136f / (2f / 3f), sw = 0.5f / (640f / 1136f);
		Rect a = wide.GetComponent<Camera>().rect, b = tall.GetComponent<Camera>().rect;
		// The offset trims the wide rect: x moves in by 0.1, the width loses 0.2, y rises by 0.05
		// and the height loses 0.1.
		Near(a, 0.1f, (1f - sh) / 2f + 0.05f, 0.8f, sh - 0.1f);
		Near(b, (1f - sw) / 2f, 0f, sw, 1f);
		// With RunAtOnce the component is gone after setting the rect, while the other one stays.
		Assert.True(wide == null);
		Assert.True(tall != null);
	}

	[Fact]
	public void ScreenIsScaledAndGuiTextSizeFollowsIt()
	{
		// scale 568 sets the screen height to 568, and the width becomes 320 at the 640x1136
		// aspect.
		Add<ApplicationInitiater>("Init").scale = 568;
		guiTextSizeFixer byWidth = Add<guiTextSizeFixer>("W", typeof(GUIText)), byHeight = Add<guiTextSizeFixer>("H", typeof(GUIText));
		byWidth.fixTo = guiTextSizeFixer.SIZEFIX.WIDTH;
		byWidth.size = 0.1f;
		byHeight.size = 0.07f;
		Engine.Frame();
		Assert.Equal(new[] { 320, 568 }, new[] { Screen.width, Screen.height });
		// Width-fixed size 0.1 of 320 gives 32; the default height-fixed size 0.07 of 568 gives
		// 39.76, stored as 39.
		Assert.Equal(32, byWidth.GetComponent<GUIText>().fontSize);
		Assert.Equal(39, byHeight.GetComponent<GUIText>().fontSize);
	}

	[Fact]
	public void GuiTextureIsSizedAndAnchored()
	{
		guiTextureSizeFixer h = Add<guiTextureSizeFixer>("H", typeof(GUITexture)), w = Add<guiTextureSizeFixer>("W", typeof(GUITexture));
		h.GetComponent<GUITexture>().texture = w.GetComponent<GUITexture>().texture = new Texture2D(50, 100);
		h.size = w.size = 0.25f;
		h.anchorX = guiTextureSizeFixer.ANCHOR_X.RIGHT;
		h.anchorY = guiTextureSizeFixer.ANCHOR_Y.CENTER;
		w.fixTo = guiTextureSizeFixer.SIZEFIX.WIDTH;
		w.anchorX = guiTextureSizeFixer.ANCHOR_X.CENTER;
		Engine.Frame();
		// On the 640x1136 screen, 0.25 of the height is 284 tall, and the 1:2 texture makes it 142
		// wide. It sits left of the right anchor and centred vertically. The width-fixed one is
		// 0.25 of 640, 160 wide and 320 tall, centred horizontally and below the anchor point.
		Near(h.GetComponent<GUITexture>().pixelInset, -142f, -142f, 142f, 284f);
		Near(w.GetComponent<GUITexture>().pixelInset, -80f, -320f, 160f, 320f);
	}

	[Fact]
	public void SortingComponentsSetLayerAndOrderFromTheirInputs()
	{
		GameObject a = new GameObject("A");
		a.SetActive(false);
		SpriteRenderer ra = a.AddComponent<SpriteRenderer>();
		SortingLayer sl = a.AddComponent<SortingLayer>();
		Engine.SetMember(sl, "layerName", "UI");
		Engine.SetMember(sl, "orderInLayer", 7);
		a.SetActive(true);
		// The fields are set while the object is inactive, and the renderer has them as soon as
		// the object is activated.
		Assert.Equal(("UI", 7), (ra.sortingLayerName, ra.sortingOrder));
		GameObject b = Obj("B", typeof(SpriteRenderer), typeof(SortingLayerSetter), typeof(ZOrder2D));
		Engine.SetMember(b.GetComponent<SortingLayerSetter>(), "_sortingLayerName", "Front");
		b.GetComponent<ZOrder2D>().offset = 0.5f;
		b.transform.position = new Vector3(0f, 2f, 0f);
		Engine.Frame();
		Assert.Equal(("Front", 750), (b.GetComponent<SpriteRenderer>().sortingLayerName, b.GetComponent<SpriteRenderer>().sortingOrder));
		// RaycastInvalid reports the point as not valid for raycasts.
		Assert.False(Add<RaycastInvalid>("Mask").IsRaycastLocationValid(Vector2.zero, null));
	}

	[Fact]
	public void TimersShowHideAndDestroyOnTime()
	{
		GameObject shown = Obj("Shown"), spanned = Obj("Spanned");
		ActiveByTimer timer = Add<ActiveByTimer>("Timer");
		timer.target = shown;
		timer.StartAt = 0.5f;
		timer.EndAt = 1f;
		ActiveBySpan span = Add<ActiveBySpan>("Span");
		span.target = spanned;
		// The span list holds start-end pairs, and only the 0.3 to 0.5 s pair falls within this
		// run.
		span.list = new[] { new Vector2(5f, 6f), new Vector2(0.3f, 0.5f) };
		DestroyByTime doomed = Add<DestroyByTime>("Doomed");
		doomed.time = 0.8f;
		Engine.Frame();
		Assert.False(spanned.activeSelf);
		Engine.Run(0.4f);
		// At 0.4 s the timer target is still off, since it starts at 0.5 s, and the span target is
		// on.
		Assert.Equal((false, true), (shown.activeSelf, spanned.activeSelf));
		Engine.Run(0.3f);
		// At 0.7 s the timer target is on, the span target is off again after 0.5 s, and doomed is
		// still alive before 0.8 s.
		Assert.Equal((true, false, true), (shown.activeSelf, spanned.activeSelf, doomed != null));
		Engine.Run(0.4f);
		// At 1.1 s, past EndAt 1, the timer component has destroyed itself while its target stays
		// shown, and doomed is gone.
		Assert.Equal((true, true, true), (shown.activeSelf, timer == null, doomed == null));
	}

	[Fact]
	public void PursuitFingerBlinksHalfASecondOnAndOff()
	{
		GameObject p = (GameObject)UnityEngine.Object.Instantiate(Resources.Load<GameObject>("PursuitImage"));
		GameObject finger = p.transform.Find("Finger").gameObject;
		finger.SetActive(false);
		Engine.Frame();
		// The finger is turned on at the first frame, off by 0.6 s and on again by 1.1 s.
		Assert.True(finger.activeSelf);
		Engine.Run(0.6f);
		Assert.False(finger.activeSelf);
		Engine.Run(0.5f);
		Assert.True(finger.activeSelf);
	}

	[Fact]
	public void LoadSceneLoadsOnTimerOrOnATapOnceAllowed()
	{
		LoadScene tap = Add<LoadScene>("TapLoad");
		tap.Target = "Title";
		tap.OnScreenClickLoad = true;
		tap.AllowTime = 1f;
		LoadScene timed = Add<LoadScene>("TimeLoad");
		timed.Target = "Later";
		timed.OnTimeLoad = true;
		timed.LoadTime = 0.5f;
		Engine.Frame();
		Engine.Tap(Vector2.zero);
		// The first tap comes before AllowTime and is ignored. The timed load fires at 0.5 s,
		// shows up only in the log and leaves the loaded level name empty.
		Engine.Run(0.6f);
		Assert.Equal("", Application.loadedLevelName);
		Assert.True(Logged("Level 'Later'"));
		Engine.Run(0.5f);
		// By 1.1 s tapping is allowed, and the tap loads Title.
		Engine.Tap(Vector2.zero);
		Engine.Frame();
		Assert.Equal("Title", Application.loadedLevelName);
	}

	[Fact]
	public void ClickDestroysTargetAndPlaysASoundAtMostEveryTwoSeconds()
	{
		Obj("Main Camera", typeof(Camera));
		GameObject target = Obj("Target"), button = Obj("Button", typeof(BoxCollider2D), typeof(ClickToDestroy), typeof(OnClickSound));
		button.GetComponent<ClickToDestroy>().target = target;
		button.GetComponent<OnClickSound>().clip = Resources.Load<AudioClip>("se_Button");
		Engine.TapWorld(Vector3.zero);
		Engine.Frame();
		Assert.True(target == null);
		Assert.Equal(1, Count("[sound] play se_Button"));
		// A click at 1.5 s is within two seconds of the first and plays no sound; one at 2.1 s
		// plays.
		Engine.Run(1.5f);
		button.SendMessage("OnClick");
		Assert.Equal(1, Count("[sound] play se_Button"));
		Engine.Run(0.6f);
		button.SendMessage("OnClick");
		Assert.Equal(2, Count("[sound] play se_Button"));
	}

	[Fact]
	public void RandomLoopReplaysAfterAWaitWithinItsSpan()
	{
		SoundRandomLoop loop = Add<SoundRandomLoop>("Loop", typeof(AudioSource));
		loop.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("snd_1");
		loop.Span = new Vector2(1f, 1.2f);
		// The first play waits for a time drawn from Span, between 1 and 1.2 s. By 2.55 s the clip
		// has played twice and stopped once.
		Engine.Run(0.95f);
		Assert.Equal(0, Count("[sound] play snd_1"));
		Engine.Run(0.3f);
		Assert.Equal(1, Count("[sound] play snd_1"));
		Engine.Run(1.3f);
		Assert.Equal((2, 1), (Count("[sound] play snd_1"), Count("[sound] stop snd_1")));
	}

	[Fact]
	public void FadesTweenTheAlphaOfImageSpriteAndCanvasGroup()
	{
		FadeUIImage img = Add<FadeUIImage>("Img", typeof(Image)), idle = Add<FadeUIImage>("Idle", typeof(Image));
		img.GetComponent<Image>().color = new Color(1f, 0f, 0f, 1f);
		img.from = 1f;
		img.to = 0.2f;
		img.autoStart = true;
		FadeCanvasGroup grp = Add<FadeCanvasGroup>("Group", typeof(CanvasGroup));
		grp.to = 0.8f;
		grp.autoStart = true;
		FadeSpriteRenderer spr = Add<FadeSpriteRenderer>("Sprite", typeof(SpriteRenderer));
		Engine.Run(1.1f);
		Color c = img.GetComponent<Image>().color;
		// After 1.1 s the image has faded from 1 to 0.2 and kept its colour, and the group has
		// reached 0.8. The idle image and the sprite, which have no autoStart, stay opaque.
		Assert.Equal(new[] { 1f, 0f, 0f, 0.2f, 0.8f, 1f, 1f }, new[] { c.r, c.g, c.b, c.a, grp.GetComponent<CanvasGroup>().alpha, idle.GetComponent<Image>().color.a, spr.GetComponent<SpriteRenderer>().color.a }, (e, a) => Math.Abs(e - a) < 1e-3);
		spr.from = 1f;
		spr.Fade();
		// Fade(1, 0.4, 0.5) takes the idle image to 0.4, and the sprite's Fade goes from 1 down to
		// 0.
		idle.Fade(1f, 0.4f, 0.5f);
		Engine.Run(1.1f);
		Near(0f, spr.GetComponent<SpriteRenderer>().color.a);
		Near(0.4f, idle.GetComponent<Image>().color.a);
	}

	[Fact]
	public void EatBubbleShowsItsImageAndMovesToTheTargetInItsParent()
	{
		GameObject parent = Obj("Canvas");
		parent.transform.position = new Vector3(100f, 0f, 0f);
		EatFukidashi eat = Add<EatFukidashi>("Eat", typeof(Image));
		eat.transform.SetParent(parent.transform, false);
		// Action shows the given sprite and moves the bubble to 120, -40 in local space, so the
		// parent's offset of 100 does not change the end point.
		eat.Action(120f, -40f, "IF_fukidashi_L");
		Assert.Equal("IF_fukidashi_L", eat.GetComponent<Image>().sprite.name);
		Engine.Run(3.1f);
		Assert.Equal(new Vector3(120f, -40f, 0f), eat.transform.localPosition);
	}

	[Fact]
	public void BroadcasterAnimatesSwapsTalkersAndChangesAnimation()
	{
		Broadcaster b = Add<Broadcaster>("Broadcaster");
		b.yuruImg = Add<Image>("Yuru");
		b.kareImg = Add<Image>("Kare");
		b.changeTime = 2f;
		Engine.Frame();
		b.Init();
		b.YuruAnim();
		Engine.Run(0.6f);
		Assert.Equal("sumaho1_1", b.yuruImg.sprite.name);
		b.ChangeTalker(1);
		Engine.Run(0.6f);
		Assert.Equal((-333f, 172f), (b.yuruImg.transform.localPosition.x, b.kareImg.transform.localPosition.x));
		Engine.Run(1.4f);
		// changeTime, 2 s after the talker change, switches the animation from the sumaho1 frames
		// to sumaho2.
		Assert.Equal("sumaho2_1", b.yuruImg.sprite.name);
	}

	[Fact]
	public void EndingDebugAppliesItsSpeedToTimeAndMusic()
	{
		EndingDebug debug = Add<EndingDebug>("EndingDebug", typeof(AudioSource));
		Engine.SetMember(debug, "timescale", 4f);
		Engine.Frame();
		// The speed of 4 becomes both the time scale and the music pitch.
		Assert.Equal((4f, 4f), (Time.timeScale, debug.GetComponent<AudioSource>().pitch));
	}
}
