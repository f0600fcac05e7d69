/*
 * Supplies app, social and store links for each platform from key-value pairs held in LoadedData.
 * load reads the text asset Data/ReviewHelper and, when run as a coroutine, fetches and parses
 * text into LoadedData through HashtableHelper.ParseStrToTable. Each simple getter calls init and
 * then looks up one key. ReviewURL, RecommendURL and CompanyURL pick the Android, Kindle or iOS
 * variant from Application.platform and DeviceHelper.IsKindle.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// AppStringHelper.
/// プラットフォームやアプリ名等を取り扱うヘルパークラス
/// </summary>

public class AppStringHelper : ScriptableObject
{
    public static bool _init = false;
    public static Hashtable LoadedData = null;

    /// <summary>
    /// Init this instance.
    /// </summary>
    public static void init()
    {
        // _init is set before load is called, so init does its work only on the first call from
        // any getter.
        if (_init) return;
        _init = true;

		IEnumerator loading = load();
		while (loading.MoveNext()) {}
    }

	public static IEnumerator load()
	{
		// Resources.Load returns null when the asset is absent, and then LoadedData is left
		// unchanged.
		TextAsset txtast = Resources.Load<TextAsset>("Data/ReviewHelper");
		if (txtast != null)
		{
			// The asset's text is used as the request address, and the yield waits until the
			// download finishes before its body is parsed.
			WWW w = new WWW (txtast.text);
			yield return w;
			
			// Parsed entries have the form AppName{value}, with the key before the brace and the
			// value after it.
			LoadedData = HashtableHelper.ParseStrToTable(w.text);
		}	
	}

    /// <summary>
    /// Gets the name of the app.
    /// </summary>
    /// <value>The name of the app.</value>
    public static string AppName
    {
        get
        {
            init();
            // Checking ContainsKey first means a missing key gives an empty string instead of
            // null.
            return LoadedData.ContainsKey("AppName") ? (string)LoadedData["AppName"] : string.Empty;
        }
    }

    /// <summary>
    /// Gets the app site UR.
    /// </summary>
    /// <value>The app site UR.</value>
    public static string AppSiteURL
    {
        get
        {
            init();
            return LoadedData.ContainsKey("AppSite") ? (string)LoadedData["AppSite"] : string.Empty;
        }
    }
    
    
    /// <summary>
    /// Gets the twitter URL.
    /// </summary>
    /// <value>The twitter URL.</value>
    public static string TwitterURL
    {
        get
        {
            init();
            return LoadedData.ContainsKey("TwitterURL") ? (string)LoadedData["TwitterURL"] : string.Empty;
        }
    }
    
    /// <summary>
    /// Gets the facebook URL.
    /// </summary>
    /// <value>The facebook URL.</value>
    public static string FacebookURL
    {
        get
        {
            init();
            return LoadedData.ContainsKey("FacebookURL") ? (string)LoadedData["FacebookURL"] : string.Empty;
        }
    }
    
    /// <summary>
    /// Gets the review URL.
    /// </summary>
    /// <value>The review URL.</value>
    public static string ReviewURL
    {
        get
        {
			// Android devices split on IsKindle, iPhone uses the iOS link, and every other
			// platform, the editor included, gets an empty string. No init call is needed here
			// because the chosen getter makes it.
			switch (Application.platform) {
			// Kindle
			case RuntimePlatform.Android:
				return DeviceHelper.IsKindle ? KindleReviewURL : AndroidReviewURL;
			
			case RuntimePlatform.IPhonePlayer:
				return IOSReviewURL;
			}
			
			return string.Empty;
        }
    }
    
	/// <summary>
	/// Gets the recommend URL.
	/// </summary>
	/// <value>The recommend URL.</value>
	public static string RecommendURL
	{
		get
		{
			switch (Application.platform) {
			// Kindle
			case RuntimePlatform.Android:
				return DeviceHelper.IsKindle ? KindleRecommendURL : AndroidRecommendURL;
			case RuntimePlatform.IPhonePlayer:
				return IOSRecommendURL;
			}
			
			return string.Empty;
		}
	}
	
	/// <summary>
	/// Gets the company URL.
	/// </summary>
	/// <value>The company URL.</value>
	public static string CompanyURL
	{
		get
		{
			switch (Application.platform) {
			// Kindle
			case RuntimePlatform.Android:
				return DeviceHelper.IsKindle ? KindleCompanyURL : AndroidCompanyURL;
			case RuntimePlatform.IPhonePlayer:
				return IOSCompanyURL;
			}
			
			return string.Empty;
		}
	}
	
	/// <summary>
	/// Gets the android review UR.
	/// </summary>
	/// <value>The android review UR.</value>
	public static string AndroidReviewURL
	{
		get
		{
			init();
			return LoadedData.ContainsKey("AndroidReview") ? (string)LoadedData["AndroidReview"] : string.Empty;
		}
	}
	
	/// <summary>
	/// Gets the I OS review UR.
	/// </summary>
	/// <value>The I OS review UR.</value>
	public static string IOSReviewURL
	{
		get
		{
			init();
			return LoadedData.ContainsKey("IOSReview") ? (string)LoadedData["IOSReview"] : string.Empty;
		}
	}
	
	/// <summary>
	/// Gets the kindle review UR.
	/// </summary>
	/// <value>The kindle review UR.</value>
	public static string KindleReviewURL
	{
		get
		{
			init();
			return LoadedData.ContainsKey("KindleReview") ? (string)LoadedData["KindleReview"] : string.Empty;
		}
	}
	
	/// <summary>
	/// Gets the android recommend UR.
	/// </summary>
	/// <value>The android recommend UR.</value>
	public static string AndroidRecommendURL
	{
		get
		{
			init();
			return LoadedData.ContainsKey("AndroidRecommend") ? (string)LoadedData["AndroidRecommend"] : string.Empty;
		}
	}
	
	/// <summary>
	/// Gets the I OS recommend UR.
	/// </summary>
	/// <value>The I OS recommend UR.</value>
	public static string IOSRecommendURL
	{
		get
		{
			init();
			return LoadedData.ContainsKey("IOSRecommend") ? (string)LoadedData["IOSRecommend"] : string.Empty;
		}
	}
	
	/// <summary>
	/// Gets the kindle recommend UR.
	/// </summary>
	/// <value>The kindle recommend UR.</value>
	public static string KindleRecommendURL
	{
		get
		{
			init();
			return LoadedData.ContainsKey("KindleRecommend") ? (string)LoadedData["KindleRecommend"] : string.Empty;
		}
	}

	/// <summary>
	/// Gets the android company UR.
	/// </summary>
	/// <value>The android company UR.</value>
	public static string AndroidCompanyURL
	{
		get
		{
			init();
			return LoadedData.ContainsKey("AndroidCompany") ? (string)LoadedData["AndroidCompany"] : string.Empty;
		}
	}

	/// <summary>
	/// Gets the I OS company UR.
	/// </summary>
	/// <value>The I OS company UR.</value>
	public static string IOSCompanyURL
	{
		get
		{
			init();
			return LoadedData.ContainsKey("IOSCompany") ? (string)LoadedData["IOSCompany"] : string.Empty;
		}
	}

	/// <summary>
	/// Gets the kindle company UR.
	/// </summary>
	/// <value>The kindle company UR.</value>
	public static string KindleCompanyURL
	{
		get
		{
			init();
			return LoadedData.ContainsKey("KindleCompany") ? (string)LoadedData["KindleCompany"] : string.Empty;
		}
	}

}
