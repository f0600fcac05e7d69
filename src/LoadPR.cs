/*
 * Fetches a text table and an image over the web at the same time, and shows the image on the
 * target GUITexture with a link chosen for the current platform. Each coroutine calls OpenLink
 * when it finishes. Only a call made after both flags are set passes the texture and link to
 * PRTexture and enables the target and its backdrop.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class LoadPR : MonoBehaviour {

	public GUITexture target;
	public GUITexture blackback;
	public string DataURL;
	public string ImageURL;

	private string dist;
	private Texture2D tex;

	private bool DataLoaded;
	private bool ImageLoaded;

	private void Awake()
	{
		StartCoroutine(LoadData());
		StartCoroutine(LoadImage());
	}

	private IEnumerator LoadData()
	{
		WWW w = new WWW(DataURL);

		yield return w;

		Hashtable LoadedData = HashtableHelper.ParseStrToTable(w.text, '}', '{');

		// The table is keyed by the RuntimePlatform name, for example Android. A platform with no
		// entry gets an empty link, which leaves DataLoaded false, so nothing is shown.
		dist = LoadedData.Contains(Application.platform.ToString()) ? (string)LoadedData[Application.platform.ToString()] : string.Empty;

		if(dist != string.Empty)
		{
			DataLoaded = true;
		}

		OpenLink();
	}

	private IEnumerator LoadImage()
	{
		WWW w = new WWW(ImageURL);

		yield return w;

		tex = w.texture;
		ImageLoaded = true;

		OpenLink();
	}

	private void OpenLink()
	{
		if(DataLoaded && ImageLoaded)
		{
			PRTexture prTex = target.GetComponent<PRTexture>();
			prTex.SetTexture(tex);
			prTex.SetURL(dist);
			target.enabled = blackback.enabled = true;
		}
	}

	void Start () {
	
	}
	
	void Update () {
	
	}
}
