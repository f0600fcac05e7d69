/*
 * Asks the player for an app review through DialogManager unless they opted out earlier. Accepting
 * sets appReview and opens REVIEW_URL. Declining sets appReviewNeverShow, so later calls show
 * nothing. The dialog texts come from TextData entries looked up by id.
 */
using UnityEngine;


public class ReviewRequestHelper
{
	private static string REVIEW_URL;
	
	/// <summary>
	/// Reviews the request.
	/// アプリレビュー要求
	/// </summary>
	public static void ReviewRequest()
	{
		REVIEW_URL = "http://www.yahoo.co.jp";
		
		//ReviewRequestダイアログの表示
		
		UserData userData = UserData.instance;
		if (!userData.data.appReviewNeverShow) {
			DialogManager.Instance.SetLabel (TextData.MasterByID (12).text,
			                                 TextData.MasterByID (14).text,
			                                 TextData.MasterByID (13).text);
			DialogManager.Instance.ShowSubmitDialog (TextData.MasterByID (11).text, (result) => {
				if (result) {
					userData.data.appReview = true;
					Application.OpenURL (REVIEW_URL);
				} else {                    
					userData.data.appReviewNeverShow = true;
				}
			});
		}
	}
	
}
