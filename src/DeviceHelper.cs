/*
 * Reads the running platform once and, on Android, whether the device counts as IsKindle, then
 * caches both in static fields.
 */
using UnityEngine;

public class DeviceHelper : ScriptableObject {
    public static RuntimePlatform _platform;
    public static bool _init = false;
    public static bool _isKindle;
    
    /// <summary>
    /// Init this instance.
    /// </summary>
    public static void init()
    {
        if (_init) return;
        _init = true;
        
        _platform = Application.platform;
        
        if (_platform == RuntimePlatform.Android) {
			// Reads android.os.Build.MANUFACTURER through JNI; IsKindle is true only when it
			// exactly matches the string in the code, with case counting.
			AndroidJavaClass jc = new AndroidJavaClass("android.os.Build");
			string manufacturer = jc.GetStatic<string> ("MANUFACTURER");
			_isKindle = (manufacturer == "Amazon");
        }
    }
	
	/// <summary>
	/// Gets a value indicating whether this instance is kindle.
	/// </summary>
	/// <value><c>true</c> if this instance is kindle; otherwise, <c>false</c>.</value>
	public static bool IsKindle
	{
		get
		{
			init();
			return _isKindle;
		}
	}
    
    /// <summary>
    /// Gets the platform string.
    /// </summary>
    /// <value>The platform string.</value>
    public static string PlatformString 
    {
        get 
        {
			// Returns the literal Kindle for such devices, and otherwise the RuntimePlatform enum
			// name, such as Android or IPhonePlayer.
			if (IsKindle) return "Kindle";
            return Application.platform.ToString();
        }
    }
}
