/*
 * Shows a full-size character portrait in a UI Image and animates it with iTween. setChar must run
 * first to set charId, which ChangeFace uses to build sprite names of the form
 * full_char_<charId>_<faceId>. Stage 1 loads sprites from Resources, and any other stage loads
 * them from Main.instance.fullcharAssetList[charId]. Scale, Move, Shake and Remove each start a
 * coroutine that launches one tween and then waits for its duration.
 */
using UnityEngine;
using System.Collections;

public class FullCharactor : MonoBehaviour {
	public int charId;
	public int targetId;
	public int stage;
	
	// Use this for initialization
	void Start () {
	}
	
	public void setChar(int paramStage,int id, int target,float startx){
		charId = id;
		targetId = target;
		stage = paramStage;
		
		if(stage == 1){
			this.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("full_char_"+charId+"_0");
		}else{
			this.GetComponent<UnityEngine.UI.Image>().sprite = Main.instance.fullcharAssetList[charId].LoadAsset<Sprite>("full_char_"+charId+"_0");
		}
		
		// Starts 9 units below the parent's origin in local space, at the given x.
		this.transform.localPosition = new Vector3(startx,-9.0f,0.0f);

	}

	public void ChangeFace(int paramStage,int faceId){
		stage = paramStage;
		Debug.Log("CharId:"+ charId + "   faceId:" + faceId);
		if(stage == 1){

		this.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("full_char_"+charId+"_"+faceId);
		}else{
			this.GetComponent<UnityEngine.UI.Image>().sprite = Main.instance.fullcharAssetList[charId].LoadAsset<Sprite>("full_char_"+charId+"_"+faceId);
		}
	}

	public void Scale(float endX,float t){
		StartCoroutine(scaleAction(endX,t));
	}
	
	IEnumerator scaleAction(float endx,float time){
		// Scales x and y to the same endx, so the portrait keeps its proportions.
		iTween.ScaleTo(this.gameObject, iTween.Hash("x",endx,"y",endx,"time",time,"easetype", iTween.EaseType.easeOutQuad, "islocal", true));			
		yield return new WaitForSeconds(time);
	}

	public void Move(float endX,float t){
		StartCoroutine(moveAction(endX,t,false));
	}
	
	IEnumerator moveAction(float endx,float time,bool destroyFlg){
		iTween.MoveTo(this.gameObject, iTween.Hash("x",endx,"time",time,"easetype", iTween.EaseType.easeOutQuad, "islocal", true));			
		yield return new WaitForSeconds(time);
		if(destroyFlg){
		}
	}


	public void Shake(float time){
		StartCoroutine(ShakeAction(time));
	}
	
	IEnumerator ShakeAction(float time){
		// The shake amplitude is 20 on both x and y.
		iTween.ShakePosition(this.gameObject, iTween.Hash("x",20.0f,"y",20.0f,"time",time));			
		yield return new WaitForSeconds(time);
	}

	public void Remove(float endX, float t){
		StartCoroutine(moveAction(endX,t,true));
	}
	
	// Update is called once per frame
	void Update () {
	}
}
