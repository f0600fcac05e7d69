/*
 * Fills a detail window for one RareCharData row and closes it by destroying its own object. Show
 * needs the id to exist in RareCharData.Masters and needs at least five star images.
 */
using UnityEngine;
using UnityEngine.UI;

public class AruAruWinController : MonoBehaviour {
	public Image charImg;
	public Text nameText;
	public Text subNameText;
	public Text description;
	public Image[] rareStars;

	public void Show(int rareId){
		RareCharData rareCharData = RareCharData.MasterByID(rareId);

		nameText.text = rareCharData.name;
		subNameText.text = rareCharData.subName;
		description.text = rareCharData.text;

		// Ids above 1 load their sprite from Main's chibi asset bundle. Id 1 and below load from
		// Resources. Both use the name mob_3_<id>_0.
		if(rareCharData.id>1){
			charImg.sprite = Main.instance.assetBundleChibiChar.LoadAsset<Sprite>("mob_3_"+rareCharData.id+"_0");
		}else{
			charImg.sprite = Resources.Load<Sprite>("mob_3_"+rareCharData.id+"_0");
		}

		// Star i is filled when i < rare, so rare 3 fills stars 0 to 2 and leaves 3 and 4 empty.
		for(int i=0;i<5;i++){
			rareStars[i].sprite = Resources.Load<Sprite>(i<rareCharData.rare ? "IF_dictionary_star2" : "IF_dictionary_star1");
		}
	}

	public void OnClickClose(){
		SoundEffect.Play("se_Cancel");
		Destroy(this.gameObject);
	}
}
