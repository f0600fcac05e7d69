// Stand-in for Unity's Android JNI bridge (AndroidJavaClass/AndroidJavaObject): a small device model answering
// Build.MANUFACTURER (setting UNITY_DEVICE_MANUFACTURER, default "unknown") and the app's own package info
// versionName (setting UNITY_APP_VERSION, default "1.0"). Any other lookup throws as a missing Java member does.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		const string Package = "com.example.app";
		readonly string cls;
		public AndroidJavaObject(string className) { cls = className; }

		/// <summary>
		/// Get and GetStatic resolve the same way here. In Unity they are separate JNI reads: one
		/// of an instance field on the object, the other of a static field on the class.
		/// </summary>
		public T Get<T>(string fieldName) { return (T)Member(fieldName); }
		public T GetStatic<T>(string fieldName) { return (T)Member(fieldName); }
		public T Call<T>(string methodName, params object[] args) { return (T)Member(methodName + "()", args); }

		object Member(string name, params object[] args)
		{
			switch (cls + "." + name)
			{
				case "android.os.Build.MANUFACTURER": return Setting("UNITY_DEVICE_MANUFACTURER", "unknown");
				case "com.unity3d.player.UnityPlayer.currentActivity": return new AndroidJavaObject("android.app.Activity");
				case "android.app.Activity.getApplicationContext()": return new AndroidJavaObject("android.content.Context");
				case "android.content.Context.getPackageName()": return Package;
				case "android.content.Context.getPackageManager()": return new AndroidJavaObject("android.content.pm.PackageManager");
				case "android.content.pm.PackageManager.GET_ACTIVITIES": return 1;
				case "android.content.pm.PackageManager.getPackageInfo()":
					if ((string)args[0] != Package) throw new Exception("android.content.pm.PackageManager$NameNotFoundException: " + args[0]);
					return new AndroidJavaObject("android.content.pm.PackageInfo");
				case "android.content.pm.PackageInfo.versionName": return Setting("UNITY_APP_VERSION", "1.0");
			}
			// An unknown member throws a plain System.Exception here, whereas Unity raises
			// AndroidJavaException.
			throw new Exception("java.lang.NoSuchFieldError/NoSuchMethodError: " + cls + "." + name);
		}

		static string Setting(string name, string fallback)
		{
			return Environment.GetEnvironmentVariable(name) ?? fallback;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
