/*
 * Reads the installed app's versionName through JNI: UnityPlayer's current activity yields the
 * application context, whose PackageManager returns the PackageInfo for the app's own package
 * name, queried with the GET_ACTIVITIES flag.
 */
using UnityEngine;

public class AndroidVersionCheck
{
	public string GetAppVersionName_Android(){

		AndroidJavaObject packageInfo = GetPackageInfo();
		string versionName = packageInfo.Get<string>("versionName");
		return versionName;
	}

	private AndroidJavaObject GetPackageInfo(){
		
		AndroidJavaClass contextCls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject context = contextCls.GetStatic<AndroidJavaObject>("currentActivity").Call<AndroidJavaObject>("getApplicationContext");
		AndroidJavaObject packageManager = context.Call<AndroidJavaObject>("getPackageManager");
		AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo",context.Call<string>("getPackageName"),packageManager.GetStatic<int>("GET_ACTIVITIES"));
		return packageInfo;
	}
}
