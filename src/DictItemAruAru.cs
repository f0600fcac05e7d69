/*
 * Fills one rare-character cell in the dictionary. Setup chooses the sprite source and shows
 * locked entries as a black silhouette labelled ???. OnClick opens a detail window, but only for
 * characters the user has obtained. Awake caches the Image that Setup writes, so Awake must run
 * first.
 */
using UnityEngine;
using UnityEngine.UI;

public class DictItemAruAru : MonoBehaviour
{
	public GameObject ImageObj;
	private Image ItemImage;
	public RareCharData rareCharData;
	
	public Image tapImage;
	public Text dictDescription;
	
	void Awake()
	{
		ItemImage = ImageObj.GetComponent<Image>();
	}
	
	// Use this for initialization
	void Start ()
	{

	}

	public void Setup(int id, string imageName)
	{
		// ID 1's sprite comes from Resources, and every other ID comes from the chibi-character
		// asset bundle held by Main.
		if (id > 1) {

			ItemImage.sprite = Main.instance.assetBundleChibiChar.LoadAsset<Sprite> (imageName + "_0");
		} else {
			ItemImage.sprite = Resources.Load<Sprite> (imageName + "_0");
		}

		rareCharData = RareCharData.MasterByID(id);

		// 図鑑で未開放の画像の処理
		if(UserData.instance.data.gotRareChar[id-1] == 0){
			// gotRareChar is indexed by ID minus one, and zero means the character has not been
			// obtained.
			ItemImage.color = Color.black;
			dictDescription.text = "???";
		}
		else
		{
			dictDescription.text = rareCharData.subName;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void OnClick()
	{
		SoundEffect.Play("se_Button");

		// 獲得していないレアキャラ
		if(UserData.instance.data.gotRareChar[rareCharData.id-1] == 0){
			// For unobtained characters the button sound still plays, but no window opens.
			return;
		}
		
		GameObject DictRareCharWinObj = UGUITools.LoadAndAddChild(Main.instance.uiroot, "DictRareCharWin");
		
		DictRareCharWinObj.transform.localPosition = Vector3.zero;
		
		DictRareCharWinObj.GetComponent<DictRareCharWin>().rareCharData = rareCharData;
		DictRareCharWinObj.GetComponent<DictRareCharWin>().Setup();
	}
}
