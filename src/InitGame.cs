using UnityEngine;
using System.Collections;

public class InitGame : MonoBehaviour {
	private UserData userData;
	public GameObject splashImage;
	public GameObject chihiro;
	public GameObject akari;
	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(splashImage);
		StartCoroutine(initGame());
	}
	// Init Game Scene
	private IEnumerator initGame() {
		Application.targetFrameRate = 60;
		Screen.fullScreen = false;
		
		UserData.Load();
		userData = UserData.instance;

		// ランダムなキャラのみ表示
		if (Random.Range(0,2)==0){chihiro.SetActive(true);}else{akari.SetActive(true);}

		// マイグレーション
		Debug.Log ("InitGame 111111");
		if (userData == null || userData.data.tutoProgress == 0) {
			// Parse Login & Data Restore
			ParseController.instance.LoadUserData();
			// wait for login & userData restore
			while(ParseController.instance.restoreMode) {
				yield return null;
			}
			Debug.Log ("InitGame 222222222222");
		}
		Debug.Log ("3 -- tutoProgerss:"+userData.data.tutoProgress);
		UserData.Save();
		if (userData != null && userData.data.tutoProgress == TutoData.TutoStage.END) {
			yield return new WaitForSeconds(2f);
		}
		Application.LoadLevel("Main");
		yield return null;
	}
	// Update is called once per frame
	void Update () {}
}
