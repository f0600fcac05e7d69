// Stands in for the Tapjoy ad SDK (namespace TapjoyUnity) and its InterstitialCompatibilityPlugin: connects by itself, placements load and show a video.
using System;
using System.Collections;
using UnityEngine;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		static Action connectSuccess;
		static bool connected;
		static PluginLater connecting;
		static string appDataVersion, userId, cohort;
		static int userLevel, friendCount;

		public static event Action OnConnectSuccess {
			add {
				connectSuccess += value;
				// Connecting here starts when the first handler is added and always succeeds one
				// frame later, and OnConnectFailure is never raised; the real SDK can fail to
				// connect.
				if (!connected && connecting == null)
					connecting = PluginLater.Next(() => {
						connected = true;
						Debug.Log("Tapjoy: connected as " + userId);
						if (connectSuccess != null) connectSuccess();
					});
			}
			remove { connectSuccess -= value; }
		}
		public static event Action OnConnectFailure;
		public static event Action OnVideoStart;
		public static event Action OnVideoComplete;
		public static event Action OnOffersResponse;
		public static event Action<string> OnVideoError;
		public static event Action<string> OnOffersResponseFailure;
		public static event Action<int> OnViewWillOpen;
		public static event Action<int> OnViewWillClose;
		public static event Action<int> OnViewDidOpen;
		public static event Action<int> OnViewDidClose;
		public static event Action<string, int> OnGetCurrencyBalanceResponse;
		public static event Action<string, int> OnSpendCurrencyResponse;
		public static event Action<string, int> OnEarnedCurrency;

		public static void SetAppDataVersion(string version) { appDataVersion = version; }
		public static void SetUserID(string id) { userId = id; }
		public static void SetUserLevel(int level) { userLevel = level; }
		public static void SetUserFriendCount(int count) { friendCount = count; }
		public static void SetUserCohortVariable(int index, string value) { cohort = index + ":" + value; }

		public static void GetCurrencyBalance()
		{
			// Always answers a balance of 0 for "currency" a frame later, where the SDK asks the
			// Tapjoy server.
			PluginLater.Next(() => { if (OnGetCurrencyBalanceResponse != null) OnGetCurrencyBalanceResponse("currency", 0); });
		}

		internal static void VideoStarted() { if (OnVideoStart != null) OnVideoStart(); }
		internal static void VideoCompleted() { if (OnVideoComplete != null) OnVideoComplete(); }
	}

	public class TJPlacement
	{
		string name;
		bool available, ready;

		public static event Action<TJPlacement> OnRequestSuccess;
		public static event Action<TJPlacement, string> OnRequestFailure;
		public static event Action<TJPlacement> OnContentReady;
		public static event Action<TJPlacement> OnContentShow;
		public static event Action<TJPlacement> OnContentDismiss;
		public static event Action<TJPlacement, TJActionRequest, string> OnPurchaseRequest;
		public static event Action<TJPlacement, TJActionRequest, string, int> OnRewardRequest;

		public static TJPlacement CreatePlacement(string name)
		{
			TJPlacement p = new TJPlacement();
			p.name = name;
			return p;
		}

		public string GetName() { return name; }
		public bool IsContentAvailable() { return available; }
		public bool IsContentReady() { return ready; }

		public void RequestContent()
		{
			PluginLater.Run(Request());
		}

		IEnumerator Request()
		{
			// Every request succeeds and has content ready two frames later, while the real SDK
			// can report a failure or no content.
			yield return null;
			available = true;
			if (OnRequestSuccess != null) OnRequestSuccess(this);
			yield return null;
			ready = true;
			if (OnContentReady != null) OnContentReady(this);
		}

		public void ShowContent()
		{
			if (!ready)
				return;
			available = ready = false;
			Engine.Print("Tapjoy: shows video of placement " + name);
			PluginLater.Run(Show());
		}

		IEnumerator Show()
		{
			yield return null;
			if (OnContentShow != null) OnContentShow(this);
			Tapjoy.VideoStarted();
			yield return null;
			Tapjoy.VideoCompleted();
			yield return null;
			if (OnContentDismiss != null) OnContentDismiss(this);
		}
	}

	public class TJActionRequest
	{
		public string requestID;

		public void Completed() { }
	}
}

public static class InterstitialCompatibilityPlugin
{
	public static void InterstitialCompat()
	{
		Debug.Log("InterstitialCompatibilityPlugin: interstitial compat mode on");
	}
}
