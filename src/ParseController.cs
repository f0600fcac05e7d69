/*
 * Keeps one object alive across scene loads to restore and delete the user's cloud save, keyed by
 * the device's unique identifier. LoadUserData sets restoreMode around the restore, and when the
 * cloud returns no bytes, UserData is left unchanged.
 */
using UnityEngine;
using Parse;

public class ParseController : MonoBehaviour {
	public static ParseController instance;
	//クラウドから復元中
	public bool restoreMode;

	void Awake () {
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void LoadUserData(){
		restoreMode = true;
		ParseCloud.SignIn(SystemInfo.deviceUniqueIdentifier);
		byte[] bytes = ParseCloud.Load(SystemInfo.deviceUniqueIdentifier);
		if(bytes != null){
			Debug.Log("Parse restore UserData");
			// The cloud bytes replace the whole UserData record, unpacked as a UserSaveData.
			UserData.instance.data = (UserSaveData)MsgPackHelper.UnPack(bytes, typeof(UserSaveData));
		}
		restoreMode = false;
	}

	public void deleteData(){
		ParseCloud.Delete(SystemInfo.deviceUniqueIdentifier);
	}
}
