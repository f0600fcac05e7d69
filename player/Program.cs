// The start: does Unity's part for the game in src/ (scenes with their objects and fields, frames, touches,
// pause/resume/quit) and reads commands from stdin. No game logic here.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using NendUnityPlugin.AD;

public static class Player
{
	/// <summary>
	/// Creates a root or child object. SetParent with false keeps the new object's local position,
	/// rotation and scale. Each listed component is added in order.
	/// </summary>
	static GameObject Obj(string name, GameObject parent, params Type[] comps)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		foreach (Type t in comps) go.AddComponent(t);
		return go;
	}
	/// <summary>
	/// Deactivates and returns the object so it can sit inside an assignment. Inactive objects are
	/// skipped by GameObject.Find, so tap and click can't reach them, and by Show.
	/// </summary>
	static GameObject Off(GameObject go) { go.SetActive(false); return go; }
	static T C<T>(GameObject go) where T : Component { return go.GetComponent<T>(); }
	static Text Txt(string name, GameObject parent, string text)
	{
		Text t = C<Text>(Obj(name, parent, typeof(Text)));
		t.text = text;
		return t;
	}
	/// <summary>
	/// A root scene object that gets a SpriteRenderer and a BoxCollider2D before any extra
	/// components. The collider spans w by h around its position at (x, y, 0).
	/// </summary>
	static GameObject World(string name, float x, float y, float w, float h, params Type[] comps)
	{
		GameObject go = Obj(name, null, new[] { typeof(SpriteRenderer), typeof(BoxCollider2D) }.Concat(comps).ToArray());
		go.transform.position = new Vector3(x, y, 0f);
		C<BoxCollider2D>(go).size = new Vector2(w, h);
		return go;
	}
	/// <summary>
	/// The MainCamera tag is what lets Camera.main find this camera.
	/// </summary>
	static void Cam() { Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera"; }

	/// <summary>
	/// Builds the Init scene's objects and wires the references its components expect; the two
	/// character images start inactive.
	/// </summary>
	static void BuildInit()
	{
		Cam();
		GameObject splash = Obj("SplashCanvas", null);
		Obj("SplashBG", splash, typeof(Image));
		InitGame init = Obj("InitGame", null).AddComponent<InitGame>();
		init.splashImage = splash;
		init.chihiro = Off(Obj("chihiro", splash, typeof(Image)));
		init.akari = Off(Obj("akari", splash, typeof(Image)));
		Obj("ParseController", null, typeof(ParseController));
		GameObject ads = Obj("AdsController", null);
		AdsController ac = ads.AddComponent<AdsController>();
		ac.nendIcon1Obj = Obj("NendAdIcon1", ads, typeof(NendAdIcon));
		ac.nendIcon2Obj = Obj("NendAdIcon2", ads, typeof(NendAdIcon));
		ac.nendBannerObj = Obj("NendAdBanner", ads, typeof(NendAdBanner));
		ac.nendBigBannerObj = Obj("NendAdBigBanner", ads, typeof(NendAdBanner));
		ac.nendInterstitialObj = Obj("NendAdInterstitial", ads);
		Obj("PurchaseController", null, typeof(PurchaseController));
		SocialSend ss = Obj("SocialSend", null).AddComponent<SocialSend>();
		string share = "http://res.gamestudio.example/gkgirl/share/";
		ss.DefaultText = "Let's play!";
		// Each platform's share-text address is the shared base plus a per-platform file name. The
		// reget wait is given in seconds, 3600 here.
		ss.ServerText = new SocialSend.URLList { Android = share + "android.txt", Kindle = share + "kindle.txt", IOs = share + "ios.txt" };
		ss.WaitSecForServerReget = 3600f;
		Obj("LocalNotificationManager", null, typeof(LocalNotificationManager));
	}

	/// <summary>
	/// Builds the Main scene. It creates the player and friend as world objects with colliders, the
	/// UI canvas with level meter, stage title, item count and ad, debug and fade parts, and the
	/// scene's manager objects.
	/// </summary>
	static void BuildMain()
	{
		Cam();
		Main m = Obj("Main", null).AddComponent<Main>();
		m.BGImage = Obj("BG", null, typeof(SpriteRenderer));
		m.TopImage = Obj("Top", null, typeof(SpriteRenderer));
		// The player sits at the origin with a 1 by 1.4 collider; the friend is one unit higher
		// with the same size.
		m.mainPlayer = World("Player", 0f, 0f, 1f, 1.4f, typeof(PlayerAction));
		PlayerAction pa = C<PlayerAction>(m.mainPlayer);
		pa.serif = Obj("Serif", m.mainPlayer, typeof(SpriteRenderer));
		pa.serifText = Txt("SerifText", pa.serif, "");
		m.friend = World("Friend", 0f, 1f, 1f, 1.4f, typeof(FriendAction));
		GameObject ui = m.uiroot = Obj("Canvas", null);
		GameObject meter = Obj("LevelMeter", ui);
		m.currentExpObj = Txt("CurrentExp", meter, "0").gameObject;
		m.maxExpObj = Txt("MaxExp", meter, "0").gameObject;
		m.expMeterObj = Obj("ExpMeter", meter, typeof(Image));
		m.doubleInfoObj = Off(Obj("DoubleInfo", ui, typeof(Image)));
		m.StageTitle = Txt("StageTitle", ui, "");
		m.ItemNumText = Txt("ItemNum", Obj("ItemButton", ui, typeof(Image)), "0");
		Obj("BottomMenu", ui, typeof(BottomButtonController));
		InterAdsController ia = Obj("InterAdsController", ui).AddComponent<InterAdsController>();
		ia.InterAdsObj = Off(Obj("InterAdsButton1", ui, typeof(Image)));
		ia.InterAdsObj2 = Off(Obj("InterAdsButton2", ui, typeof(Image)));
		ia.rest_interval = 60;
		ia.disp_interval = 15;
		ZenrotroStartAd za = Obj("ZenrotroStartAd", ui).AddComponent<ZenrotroStartAd>();
		za.AdImage = C<Image>(Obj("AdImage", za.gameObject, typeof(Image)));
		za.AdBorder = Off(Obj("AdBorder", za.gameObject, typeof(Image)));
		DebugWindow dw = Obj("DebugWindow", ui).AddComponent<DebugWindow>();
		dw.menuObj = Off(Obj("DebugMenu", dw.gameObject));
		dw.StageLabel = Txt("StageLabel", dw.menuObj, "1");
		GameObject fade = m.frontFadeMain = Obj("FrontFade", ui, typeof(Image), typeof(FadeUIImage));
		// The fade image starts opaque black.
		C<Image>(fade).color = Color.black;
		Obj("AssetBundleController", null, typeof(AssetBundleController));
		Obj("BGMManager", null, typeof(AudioSource), typeof(BGMManager));
		Obj("TutorialController", null, typeof(TutorialController));
		Obj("Screenshot", null, typeof(Screenshot));
	}

	static void BuildTitle()
	{
		Cam();
		TitleController tc = Obj("TitleController", null).AddComponent<TitleController>();
		tc.TitleImage = C<Image>(Obj("TitleImage", Obj("Canvas", null), typeof(Image)));
	}

	/// <summary>
	/// Turns a command word into the parameter's type. Enums go by member name, so Setting gives
	/// SelectedMenu.Setting. Everything else goes through Convert.ChangeType with the invariant
	/// culture, so 1.5 is a float in any locale. Bad input throws FormatException or
	/// ArgumentException for Command to report.
	/// </summary>
	static object Arg(string s, Type t)
	{
		return t.IsEnum ? Enum.Parse(t, s) : Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Calls a method by name on an active object, the way a UI button would. Every component is
	/// searched, public and non-public instance methods alike, and the first callable match runs. A
	/// missing object or method is reported on stdout.
	/// </summary>
	static void Click(string name, string method, string arg)
	{
		GameObject go = GameObject.Find(name);
		if (go == null) { Console.WriteLine("! no active object " + name); return; }
		foreach (Component c in go.GetComponents<Component>())
		{
			foreach (MethodInfo mi in c.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
			{
				ParameterInfo[] ps = mi.GetParameters();
				// A match needs the name plus the right shape. With an argument, it needs at least
				// one parameter and only optional ones after the first; without an argument, only
				// optional parameters. So click BottomMenu OnClickBtn1 Dictionary fits
				// OnClickBtn1(SelectedMenu), while OnClickBtn1 with no argument is skipped.
				if (mi.Name != method || ps.Length < (arg == null ? 0 : 1) || ps.Skip(arg == null ? 0 : 1).Any(p => !p.IsOptional)) continue;
				// The first parameter gets the converted argument, and the rest take their
				// declared defaults.
				object[] args = ps.Select((p, i) => i == 0 && arg != null ? Arg(arg, p.ParameterType) : p.DefaultValue).ToArray();
				// An exception thrown inside the call is printed from its inner exception. Either
				// way Engine.Frame runs once and the search stops at this first match.
				try { mi.Invoke(c, args); }
				catch (TargetInvocationException e) { Console.WriteLine("! " + e.InnerException); }
				Engine.Frame();
				return;
			}
		}
		Console.WriteLine("! no " + method + " on " + name);
	}

	/// <summary>
	/// True when this object or any descendant, active or not, carries a Text, Image or
	/// SpriteRenderer. Roots without any are left out of the screen dump.
	/// </summary>
	static bool Visual(Transform t)
	{
		if (t.GetComponent<Text>() != null || t.GetComponent<Image>() != null || t.GetComponent<SpriteRenderer>() != null) return true;
		for (int i = 0; i < t.childCount; i++) if (Visual(t.GetChild(i))) return true;
		return false;
	}

	/// <summary>
	/// Prints one active object per line, indented two spaces per level, then its children. It
	/// stops at an inactive object, leaving out everything under it.
	/// </summary>
	static void Show(Transform t, int depth)
	{
		if (!t.gameObject.activeSelf) return;
		string line = new string(' ', depth * 2) + t.name;
		Text txt = t.GetComponent<Text>();
		// Text is quoted with newlines written as backslash-n, so each object stays on one line;
		// empty text adds nothing.
		if (txt != null && !string.IsNullOrEmpty(txt.text)) line += " \"" + txt.text.Replace("\n", "\\n") + "\"";
		Image img = t.GetComponent<Image>();
		SpriteRenderer sr = t.GetComponent<SpriteRenderer>();
		// An Image's sprite is shown in preference to a SpriteRenderer's; with no sprite there is
		// no bracket.
		Sprite sp = img != null ? img.sprite : sr != null ? sr.sprite : null;
		if (sp != null) line += " [" + sp.name + "]";
		// Only partial fills are printed, with two decimals: 0.25 prints as fill 0.25, and a full
		// 1 prints nothing.
		if (img != null && img.fillAmount < 1f) line += " fill " + img.fillAmount.ToString("0.00", CultureInfo.InvariantCulture);
		Console.WriteLine(line);
		for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), depth + 1);
	}

	/// <summary>
	/// Dumps the screen: a header with the loaded scene and the time to one decimal, then each
	/// active root that has something visual, then the GUI labels from Engine.
	/// </summary>
	static void ShowScreen()
	{
		Console.WriteLine("== screen (" + Application.loadedLevelName + ", t=" + Time.time.ToString("0.0", CultureInfo.InvariantCulture) + ")");
		foreach (GameObject go in Engine.Objects.ToList())
			if (go.transform.parent == null && go.activeSelf && Visual(go.transform)) Show(go.transform, 1);
		foreach (string l in Engine.GuiLabels) Console.WriteLine("  GUI: " + l);
	}

	/// <summary>
	/// Runs one split command. A missing word throws IndexOutOfRangeException and a bad number
	/// throws FormatException, both reported by Command. Only quit returns false.
	/// </summary>
	static bool Run(string[] a)
	{
		float F(int i) => float.Parse(a[i], CultureInfo.InvariantCulture);
		switch (a[0])
		{
			case "wait": Engine.Run(F(1)); break;
			case "tap":
				// Three or more words mean world coordinates, as in tap 1.5 -0.5. Two words mean
				// an active object's name, and its position is tapped.
				if (a.Length > 2) Engine.TapWorld(new Vector3(F(1), F(2), 0f));
				else
				{
					GameObject go = GameObject.Find(a[1]);
					if (go == null) { Console.WriteLine("! no active object " + a[1]); break; }
					Engine.TapWorld(go.transform.position);
				}
				Engine.Frame();
				break;
			// Words after the method are joined with single spaces into one argument, so an
			// argument may contain spaces, though a run of spaces becomes one.
			case "click": Click(a[1], a[2], a.Length > 3 ? string.Join(" ", a.Skip(3)) : null); break;
			case "pause": Engine.Pause(); break;
			case "resume": Engine.Resume(); break;
			case "screen": ShowScreen(); break;
			case "quit": return false;
			default: Console.WriteLine("! unknown command " + a[0]); break;
		}
		return true;
	}

	/// <summary>
	/// Gives each scene name the builder that creates its objects.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("Init", BuildInit);
		Engine.RegisterScene("Main", BuildMain);
		Engine.RegisterScene("Title", BuildTitle);
	}

	// One input line; false once the run should end (quit).
	public static bool Command(string line)
	{
		// Drops everything from the first # on, then splits on any whitespace with empty pieces
		// removed. A blank or comment-only line does nothing.
		string[] a = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return true;
		// Echoes the command in normalized form before its output.
		Console.WriteLine("> " + string.Join(" ", a));
		// Only format, index and argument errors are caught, so a bad command doesn't end the run;
		// other exceptions pass on.
		try { return Run(a); }
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
		{ Console.WriteLine("! bad command: " + e.Message); }
		return true;
	}

	/// <summary>
	/// Registers scenes and starts in Init. It then runs commands until the engine asks to quit,
	/// stdin ends or a quit command arrives, and finally quits the engine.
	/// </summary>
	public static void Main()
	{
		Register();
		Engine.LoadScene("Init");
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
			if (!Command(line)) break;
		Engine.Quit();
	}
}
