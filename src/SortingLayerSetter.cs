/*
 * Applies the configured sorting layer name to this object's Renderer once, at Start.
 */
using UnityEngine;

public class SortingLayerSetter : MonoBehaviour {

	[SerializeField]
	string _sortingLayerName = "Default";

	// Use this for initialization
	void Start () {
		GetComponent<Renderer>().sortingLayerName = _sortingLayerName;
	}
	
}
