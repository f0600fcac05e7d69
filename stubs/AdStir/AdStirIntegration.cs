// Stands in for the AdStir video ad integration (namespace com.ad_stir.integration): loads a video, plays it to the end.
using System;
using System.Collections;
using UnityEngine;

namespace com.ad_stir.integration
{
	public class AdStirIntegration : MonoBehaviour
	{
		static AdStirIntegration current;
		public bool loaded;
		public bool loadError;

		public static AdStirIntegration instance {
			get {
				if (current == null)
					current = new GameObject("AdStirIntegration").AddComponent<AdStirIntegration>();
				return current;
			}
		}

		void Awake()
		{
			current = this;
			DontDestroyOnLoad(gameObject);
			StartCoroutine(Load());
		}

		/// <summary>
		/// Nothing is fetched in this stub: a video counts as loaded one frame after Awake or after
		/// each play, and loadError is never set true.
		/// </summary>
		IEnumerator Load()
		{
			yield return null;
			loadError = false;
			loaded = true;
			Debug.Log("AdStir: video loaded");
		}

		public void ShowVideo(Action onComplete)
		{
			if (!loaded) {
				Debug.Log("AdStir: no video loaded");
				return;
			}
			loaded = false;
			Engine.Print("AdStir: shows video");
			StartCoroutine(Play(onComplete));
		}

		IEnumerator Play(Action onComplete)
		{
			yield return null;
			Debug.Log("AdStir: video completed");
			onComplete();
			yield return Load();
		}
	}
}
