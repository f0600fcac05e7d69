/*
 * Shows a texture on this GUITexture and opens the stored link on click, unless the link is empty.
 */
using UnityEngine;

public class PRTexture : MonoBehaviour {

	private string TargetURL;

	void Start () {
	
	}
	
	void Update () {
	
	}

	public void SetTexture(Texture2D tex)
	{
		GetComponent<GUITexture>().texture = tex;
		// Scales height by screen width divided by texture width; a 1080-wide screen and a
		// 540-wide texture give a y scale of 2.
		float ratio = (float)Screen.width / (float)tex.width;
		transform.localScale = new Vector3(1, ratio, 1);
	}

	public void SetURL(string url)
	{
		TargetURL = url;
	}

	private void OnMouseUpAsButton()
	{
		if(TargetURL == string.Empty)
		{
			return;
		}

		Application.OpenURL(TargetURL);
	}
}
