/*
 * Static helpers that instantiate a prefab, or load one by Resources name first, and attach the
 * new object under a parent.
 */
using UnityEngine;

public class UGUITools : MonoBehaviour {

	// Use this for initialization
	void Start () {


	}

	static public GameObject AddChild(GameObject parent,GameObject prefab) {

		GameObject go = (GameObject) Instantiate(prefab);

		if (parent != null) {
			// Passing false keeps the prefab's local transform values instead of its world
			// position, and the scale is then forced to 1. With a null parent the instance stays
			// at the scene root.
			go.transform.SetParent(parent.transform,false);
			go.transform.localScale = new Vector3(1f,1f,1f);
		}

		return go;
	}

	static public GameObject LoadAndAddChild(GameObject parent,string prefabName) {
		
		GameObject prefab = (GameObject) Resources.Load(prefabName);

		GameObject go = AddChild(parent,prefab);

		return go;
	}

	// Update is called once per frame
	void Update () {
	
	}
}
