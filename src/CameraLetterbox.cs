using UnityEngine;

/// <summary>
/// Fits the camera viewport to the ratio in aspect, adding bars top and bottom or at the sides. It
/// runs every frame unless RunAtOnce removes the component after Start.
/// </summary>
public class CameraLetterbox : MonoBehaviour {
	public Vector2 aspect;
	// Offset rect from calculated result.
	// Values are relative (0f ~ 1f).
	public Rect offset = new Rect(0f, 0f, 0f, 0f);
	
	public bool RunAtOnce = false;
	
	// Use this for initialization
	void Start () {
		SetCamera();
		if(RunAtOnce) Destroy(this);
	}
	
	// Update is called once per frame
	void Update () {
		SetCamera();
	}
    
	void SetCamera(){
    	float targetaspect = aspect.x / aspect.y;

		var windowaspect = (float)Screen.width / (float)Screen.height;
		// Example: a 16:9 target (1.78) on a 4:3 window (1.33) gives 0.75, so the view is 0.75
		// high with 0.125 bars above and below.
		var scaleheight = windowaspect / targetaspect;
		
		if (scaleheight < 1.0f)
		{
			var rect = this.GetComponent<Camera>().rect;
			
		    rect.width = 1.0f - offset.width;
		    rect.height = scaleheight - offset.height;
		    rect.x = 0 + offset.x;
		    rect.y = (1.0f - scaleheight) / 2.0f + offset.y;
		    
		    GetComponent<Camera>().rect = rect;
		}
		else
		{
		    float scalewidth = 1.0f / scaleheight;
		    
		    var rect = this.GetComponent<Camera>().rect;
		    rect.width = scalewidth - offset.width;
		    rect.height = 1.0f - offset.height;
		    rect.x = (1.0f - scalewidth) / 2.0f + offset.x;
		    rect.y = 0 + offset.y;
		    GetComponent<Camera>().rect = rect;
		}
	}
}
