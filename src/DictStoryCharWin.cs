/*
 * Detail window for an obtained story character, laid out like the rare-character window but with
 * the full-size image loaded by a coroutine. Setup fills text and stars at once, while SetFullChar
 * takes the sprite from Main's bundle cache keyed by image, or otherwise waits for
 * AssetBundleController to load it. The arrow buttons cycle through obtained story characters with
 * wraparound and rerun Setup.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DictStoryCharWin : MonoBehaviour
{
	public StoryCharData storyCharData;
	
	public Image charImg;
	public Text titleText;
	
	public Text RareLabel;
	
	public Image[] RareStars;
	public Text Description;

	public GameObject arrowR;
	public GameObject arrowL;

	// Use this for initialization
	void Start ()
	{
	}
	
	public void Setup()
	{
		titleText.text = storyCharData.name;

		RareLabel.text = TextData.MasterByID(28).text;
		
		titleText.text = storyCharData.name;

		// The sprite is assigned only when the coroutine reaches that step, which may be frames
		// after Setup returns.
		StartCoroutine(SetFullChar());

		Description.text = storyCharData.text;

		for(int i=0; i<5; i++){
			// Stars beyond the rarity use star3 here, where the rare-character window uses star1.
			RareStars[i].sprite = Resources.Load<Sprite>("IF_dictionary_star3");
			if(i<storyCharData.rare){
				RareStars[i].sprite = Resources.Load<Sprite>("IF_dictionary_star2");
			}
		}
	}

	IEnumerator SetFullChar()
	{
		// FullカットAssetBundle取得
		if (Main.instance.fullcharAssetList.ContainsKey (storyCharData.image)) {
			// If the bundle is already cached in Main, the sprite is loaded from it straight away.
			charImg.sprite = Main.instance.fullcharAssetList [storyCharData.image].LoadAsset<Sprite> ("full_char_" + storyCharData.image + "_0");
		} else {
			// Otherwise the code waits for the load to finish and then reads the sprite from
			// LastLoadFullchar, which must hold the bundle that was just loaded.
			yield return StartCoroutine (AssetBundleController.instance.LoadFullcharAssetBundle (storyCharData.image));

			Debug.Log ("Setup FullChar storyCharData.image:" + storyCharData.image);

			charImg.sprite = AssetBundleController.instance.LastLoadFullchar.LoadAsset<Sprite> ("full_char_" + storyCharData.image + "_0");
		}
	
		// The image object is made active only after its sprite has been assigned.
		charImg.gameObject.SetActive(true);
		yield return null;
	}
	
	public void OnClickRButton()
	{
		Debug.Log("-----------RButon--------");

		SoundEffect.Play("se_Button");

		int id = storyCharData.id;
		while(true){

			id++;

			// Wraparound works as in the rare window: past the last ID goes to 1, and below 1 goes
			// to the last ID.
			if(id == (StoryCharData.Masters.Length+1)){
				id = 1;
			}
			
			if(UserData.instance.data.gotStoryChar[id-1] > 0){
				storyCharData = StoryCharData.MasterByID(id);
				break;
			}
		}
		
		Setup();
	}

	public void OnClickLButton()
	{
		SoundEffect.Play("se_Button");

		int id = storyCharData.id;
		while(true){
			id--;
			
			if(id == 0){
				id = StoryCharData.Masters.Length;
			}
			
			if(UserData.instance.data.gotStoryChar[id-1] > 0){
				storyCharData = StoryCharData.MasterByID(id);
				break;
			}
		}

		Setup();
	}

	// Update is called once per frame
	void Update ()
	{
	}
	
	public void OnClickClose()
	{
		SoundEffect.Play("se_Cancel");

		Destroy(this.gameObject);
	}
}
