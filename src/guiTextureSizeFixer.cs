/*
 * Every frame, resizes and anchors a GUITexture's pixel inset. One dimension becomes a fraction of
 * the screen size, and the other keeps the texture's aspect ratio.
 */
using UnityEngine;

public class guiTextureSizeFixer : MonoBehaviour {

	public enum ANCHOR_X
	{
		LEFT = 0,
		CENTER,
		RIGHT
	}
	
	public enum ANCHOR_Y
	{
		TOP = 0,
		CENTER,
		BOTTOM
	}
	
	public enum SIZEFIX
	{
		HEIGHT = 0,
		WIDTH
	}

	public ANCHOR_X	anchorX;
	public ANCHOR_Y	anchorY;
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
		if(GetComponent<GUITexture>() == null){
			Debug.LogError("guiTextureSizeFixer Error : No guiTexture exists.");
		}

		float x = 0f, y = 0f;

		float scale = fixTo == SIZEFIX.HEIGHT ? Screen.height : Screen.width;
		float baseSize = fixTo == SIZEFIX.HEIGHT ? GetComponent<GUITexture>().texture.height : GetComponent<GUITexture>().texture.width;
		scale *= size;
		float rate = scale / baseSize;
		float w = fixTo == SIZEFIX.HEIGHT ? scale : 0f;
		float h;
		// With HEIGHT, h is size × Screen.height and width scales by the same rate. For example, a
		// 200×100 texture with size 0.5 on a screen 800 high gives h 400, rate 4 and width 800.
		// With WIDTH the roles swap.
		float width = fixTo == SIZEFIX.HEIGHT ? GetComponent<GUITexture>().texture.width * rate : scale;
		h = fixTo == SIZEFIX.HEIGHT ? w : GetComponent<GUITexture>().texture.height * rate;

		// The offsets place the chosen anchor point at the object's position; CENTER with a width
		// of 800 gives x = -400.
		switch(anchorX){
		case ANCHOR_X.LEFT:
			x = 0f;
			break;
		case ANCHOR_X.CENTER:
			x = -width / 2f;
			break;
		case ANCHOR_X.RIGHT:
			x = -width;
			break;
		}

		// The inset's y is its bottom edge, so TOP shifts it down by the full height to put the
		// top edge at the position.
		switch(anchorY){
		case ANCHOR_Y.TOP:
			y = -h;
			break;
		case ANCHOR_Y.CENTER:
			y = -h / 2f;
			break;
		case ANCHOR_Y.BOTTOM:
			y = 0f;
			break;
		}

		GetComponent<GUITexture>().pixelInset = new Rect(x, y, width, h);
	}
}
