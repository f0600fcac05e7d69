/*
 * Fills one story-character cell. Setup sets the label and a full-character sprite loaded from
 * Resources, and OnClick opens the story-character detail window only for obtained characters.
 */
using UnityEngine;
using UnityEngine.UI;

public class DictItemStory : MonoBehaviour{
	public GameObject ImageObj;
	private Image ItemImage;
	public StoryCharData storyCharData;
	
	public Image tapImage;
	public Text description;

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
		// storyCharData is reassigned from the ID, replacing any value the caller set before
		// calling Setup.
		storyCharData = StoryCharData.MasterByID(id);

		// 獲得済み
		if (UserData.instance.data.gotStoryChar [id - 1] == 1) {
			description.text = storyCharData.subName;
		} else {
		
			// 未取得の場合は???で表示
			description.text = "???";
		}

		ItemImage.sprite = Resources.Load<Sprite>("StoryCharItem/full_char_"+storyCharData.image+"_0");

		if(UserData.instance.data.gotStoryChar[id-1] == 0){
			// Unobtained entries are tinted black, so only the silhouette shows.
			ItemImage.color = Color.black;
		}
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	public void OnClick()
	{
		// 獲得していないストーリーキャラオブジェクト
		if(UserData.instance.data.gotStoryChar[storyCharData.id-1] == 0){
			// Unobtained entries return before the button sound plays, so tapping them is silent.
			return;
		}

		SoundEffect.Play("se_Button");

		// 獲得しているストーリーキャラオブジェクト

		GameObject DictStoryCharWinObj = UGUITools.LoadAndAddChild(Main.instance.uiroot, "DictStoryCharWin");
		
		DictStoryCharWinObj.transform.localPosition = Vector3.zero;
		
		DictStoryCharWinObj.GetComponent<DictStoryCharWin>().storyCharData = storyCharData;
		DictStoryCharWinObj.GetComponent<DictStoryCharWin>().Setup();
	}
}
