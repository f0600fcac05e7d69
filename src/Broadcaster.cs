/*
 * Animates two broadcaster images. yuruImg flips through frames of one of two sprite sets loaded
 * from Resources, and the set in use alternates every changeTime seconds. ChangeTalker slides the
 * two images with iTween so the chosen talker is in view. Start must load the sprite sets before
 * Init or YuruAnim, which index them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Broadcaster : MonoBehaviour {
	public static Broadcaster instance;
	public UnityEngine.UI.Image yuruImg;
	public UnityEngine.UI.Image kareImg;

	List<Sprite[]> yuruAnimList;

	public int animId = 0;
	public float changeTime = 10f;
	/// <summary>
	/// Starts far below zero so animId does not alternate until Init resets it to 0.
	/// </summary>
	public float secTime = -999f;

	int currentTalker;

	void Awake () {
		instance = this;
	}
	// Use this for initialization
	void Start () {
		yuruAnimList = new List<Sprite[]>();
		Sprite[] target = Resources.LoadAll<Sprite>("sumaho1");
		yuruAnimList.Add(target);
		target = Resources.LoadAll<Sprite>("sumaho2");
		yuruAnimList.Add(target);
		secTime = -999f;
		currentTalker = 0;
	}

	public void Init(){
		yuruImg.sprite = yuruAnimList[animId][0];
		iTween.MoveTo(yuruImg.gameObject,iTween.Hash(
			"x",100f,
			"time",0.5f,
			"islocal",true,
			"easetype",iTween.EaseType.easeOutCubic
		));
		secTime = 0f;
	}
	public void YuruAnim(){
		StartCoroutine(YuruAnimProc());
	}
	public void ChangeTalker(int talker){
		StartCoroutine(ChangeTalkerProc(talker));
	}

	/// <summary>
	/// Talker 0 moves yuruImg to x 100 and kareImg to 391; any other value moves kareImg to 172 and
	/// yuruImg to -333. A repeat of the current talker does nothing.
	/// </summary>
	IEnumerator ChangeTalkerProc(int talker){
		if(talker == currentTalker){
			yield break;
		}
		if(talker == 0){
			iTween.MoveTo(yuruImg.gameObject,iTween.Hash(
				"x",100f,
				"time",0.5f,
				"islocal",true,
				"easetype",iTween.EaseType.easeOutCubic
			));
			iTween.MoveTo(kareImg.gameObject,iTween.Hash(
				"x",391f,
				"time",0.5f,
				"islocal",true,
				"easetype",iTween.EaseType.easeOutCubic
			));
		}
		else{
			iTween.MoveTo(kareImg.gameObject,iTween.Hash(
				"x",172f,
				"time",0.5f,
				"islocal",true,
				"easetype",iTween.EaseType.easeOutCubic
			));
			iTween.MoveTo(yuruImg.gameObject,iTween.Hash(
				"x",-333f,
				"time",0.5f,
				"islocal",true,
				"easetype",iTween.EaseType.easeOutCubic
			));
		}
		currentTalker = talker;
		yield return null;
	}



	/// <summary>
	/// Shows frames 0, 1, 0, 2 every half second forever, so each sprite set needs at least three
	/// sprites.
	/// </summary>
	IEnumerator YuruAnimProc(){
		while(true){
			yuruImg.sprite = yuruAnimList[animId][0];
			yield return new WaitForSeconds(0.5f);
			yuruImg.sprite = yuruAnimList[animId][1];
			yield return new WaitForSeconds(0.5f);
			yuruImg.sprite = yuruAnimList[animId][0];
			yield return new WaitForSeconds(0.5f);
			yuruImg.sprite = yuruAnimList[animId][2];
			yield return new WaitForSeconds(0.5f);
		}
	}
	// Update is called once per frame
	void Update () {
		secTime += Time.deltaTime;
		if(secTime > changeTime){
			secTime = 0f;
			if(animId == 0){
				animId = 1;
			}
			else{
				animId = 0;
			}
		}
	}
}
