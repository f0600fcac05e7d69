/*
 * Loads the Target scene on a click on this object, on any screen click, or after LoadTime
 * seconds, depending on which flags are set. Every path goes through _LoadScene, so nothing loads
 * before allowed is set after AllowTime seconds.
 */
using UnityEngine;
using System.Collections;

public class LoadScene : MonoBehaviour {

	public string Target;
	public bool OnClickLoad;
	public bool OnScreenClickLoad;
	public bool OnTimeLoad;
	public float LoadTime;
	public float AllowTime;
	private float timer;

	private bool allowed;

	void Start()
	{
		if(AllowTime <= 0)
		{
			allowed = true;
		}
		else
		{
			StartCoroutine(AllowWait());
		}
			
		if(OnTimeLoad)
		{
			StartCoroutine(OnTimer());
		}
	}

	private IEnumerator OnTimer()
	{
		yield return new WaitForSeconds(LoadTime);
		while(!allowed) yield return null;
		_LoadScene();
	}

	private IEnumerator AllowWait()
	{
		yield return new WaitForSeconds(AllowTime);
		allowed = true;
	}

	void Update()
	{
		if(Input.GetMouseButtonDown(0))
		{
			if(OnScreenClickLoad)
			{
				_LoadScene();
			}
		}
	}

	void OnClick()
	{
		if(OnClickLoad)
		{
			_LoadScene();
		}
	}

	void OnMouseUpAsButton()
	{
		if(OnClickLoad)
		{
			_LoadScene();
		}
	}

	void _LoadScene()
	{
		// Early clicks are dropped rather than queued.
		if (allowed) 
		{
			Application.LoadLevel (Target);
		}
	}
}
