/*
 * Layers sprites by height, so lower sprites draw in front.
 */
using UnityEngine;

/// <summary>
/// Z order2 d.
/// </summary>
public class ZOrder2D : MonoBehaviour {

	/// <summary>
	/// The offset.
	/// </summary>
	public float offset = 0;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// For example, y=2 with offset 0 gives -200+1000=800, and y=-1 gives 1100.
		GetComponent<SpriteRenderer>().sortingOrder = (int)((transform.position.y+ offset) * -1 *100)+1000; 
	}
}
