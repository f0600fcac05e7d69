/*
 * Plays one looping background track on the object's AudioSource and exposes itself through the
 * static instance set in Awake. playBGM ignores a request for the track already current, so
 * repeated calls don't restart it. Mute stops playback and forgets the name, so the next request
 * for that same track plays again.
 */
using UnityEngine;

public class BGMManager : MonoBehaviour {
	public static BGMManager instance;
	AudioSource source;
	string current;

	void Awake () {
		instance = this;
		source = GetComponent<AudioSource>();
		source.loop = true;
		//動画広告の間はTapjoyIntegrationが止めて戻す
		TapjoyIntegration.SetBGMObject(gameObject);
	}

	public void playBGM(string name){
		if(name == current){
			return;
		}
		current = name;
		source.Stop();
		// On stage 1 the clip comes from Resources. On every other stage it comes from Main's
		// sound asset bundle, which must be loaded by then.
		if(UserData.instance.data.stage == 1){
			source.clip = Resources.Load<AudioClip>(name);
		}else{
			source.clip = Main.instance.assetBundleSound.LoadAsset<AudioClip>(name);
		}
		Debug.Log("BGM:" + name);
		source.Play();
	}

	public void Mute(){
		current = null;
		source.Stop();
	}
}
