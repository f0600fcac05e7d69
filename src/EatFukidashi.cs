/*
 * Sets an Image sprite loaded from Resources by name and moves the object to a local target
 * position with iTween.
 */
using UnityEngine;

public class EatFukidashi : MonoBehaviour {

	public float targetX;
	public float targetY;
	public string	imageName;

	// Use this for initialization
	void Start () {
	
	}

	public void Action(float x, float y, string imgName)
	{
		targetX = x;
		targetY = y;
		imageName = imgName;

		GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>(imageName);

		// The move lasts 3 seconds with exponential ease-out, so most of the distance is covered
		// early.
		iTween.MoveTo(this.gameObject,iTween.Hash("x",targetX, "y",targetY, "islocal",true,"time", 3, "easetype", iTween.EaseType.easeOutExpo));
	}

	// Update is called once per frame
	void Update () {
	
	}
}
