/*
 * Every frame, sets the GUIText font size to a fraction of the screen height or width.
 */
using UnityEngine;

public class guiTextSizeFixer : MonoBehaviour {

	public enum SIZEFIX
	{
		HEIGHT = 0,
		WIDTH
	}

	public SIZEFIX	fixTo;
	public float	size;

	// Use this for initialization
	void Start () {
		Resize();
	}

	// Update is called once per frame
	void Update () {
		Resize();
	}

	void Resize()
	{
		if(GetComponent<GUIText>() == null){
			Debug.LogError("guiTextSizeFixer Error : No guiText exists.");
		}

		// For example, HEIGHT with size 0.25 on a screen 720 pixels high gives floor(180) = 180.
		float baseSize = fixTo == SIZEFIX.HEIGHT ? Screen.height : Screen.width;
		baseSize *= size;
		GetComponent<GUIText>().fontSize = Mathf.FloorToInt(baseSize);
	}
}
