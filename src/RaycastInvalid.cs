using UnityEngine.UI;
using UnityEngine;

public class RaycastInvalid : Button, ICanvasRaycastFilter {
	public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) {
		return false;	// no ray cast event
	}
}
