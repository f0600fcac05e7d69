/*
 * Destroys target on an OnClick message or a mouse release over this object.
 */
using UnityEngine;

public class ClickToDestroy : MonoBehaviour {
	public GameObject target;

	void OnClick() {
		DestroyTarget();
	}

	void OnMouseUpAsButton(){
		DestroyTarget();
	}

	void DestroyTarget(){
		Destroy(target);
	}
}
