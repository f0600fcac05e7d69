// Stands in for the nend ad plug-in (namespace NendUnityPlugin.AD): icons, banners and the interstitial print what they show.
using UnityEngine;

namespace NendUnityPlugin.AD
{
	public class NendAdIcon : MonoBehaviour
	{
		bool shown;

		/// <summary>
		/// Show and Hide only print a line with the object's name; the real plug-in displays ad
		/// icons.
		/// </summary>
		public void Show() { if (!shown) Engine.Print("Nend icon shown: " + name); shown = true; }
		public void Hide() { if (shown) Engine.Print("Nend icon hidden: " + name); shown = false; }
	}

	public class NendAdBanner : MonoBehaviour
	{
		bool shown;

		public void Show() { if (!shown) Engine.Print("Nend banner shown: " + name); shown = true; }
		public void Hide() { if (shown) Engine.Print("Nend banner hidden: " + name); shown = false; }
	}

	public class NendAdInterstitial
	{
		static NendAdInterstitial instance;
		string spotId;

		public static NendAdInterstitial Instance {
			get { if (instance == null) instance = new NendAdInterstitial(); return instance; }
		}

		public void Load(string apiKey, string spotId)
		{
			this.spotId = spotId;
			Debug.Log("Nend interstitial loaded: spot " + spotId);
		}

		public void Show()
		{
			if (spotId == null)
				Debug.Log("Nend interstitial not loaded");
			else
				Engine.Print("Nend interstitial shown: spot " + spotId);
		}
	}
}
