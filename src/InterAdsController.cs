/*
 * Cycles between two ad prompt objects. A coroutine started in Start waits rest_interval seconds,
 * then picks one of the two prompts at random. It shows that prompt for disp_interval seconds, but
 * only once the tutorial has reached END. It then hides both prompts and repeats.
 */
using UnityEngine;
using System.Collections;

public class InterAdsController : MonoBehaviour
{
    public GameObject InterAdsObj;
    public GameObject InterAdsObj2;

    public long disp_interval;
    public long rest_interval;

    public long nextEventTime;
    public long currentTime;

    public int kind = 0;

    private float sec;
    // Use this for initialization
    void Start()
    {
        StartCoroutine(LoopInterAds());
    }

    IEnumerator LoopInterAds(){

        while (true)
        {
            // The long intervals convert to float seconds. The rest wait comes first, so nothing
            // appears until rest_interval seconds after Start.
            yield return new WaitForSeconds(rest_interval);

            // Integer Random.Range excludes its upper bound, so kind is 0 or 1, which picks
            // InterAdsObj or InterAdsObj2 in Show.
            kind = Random.Range(0, 2);
            Show();

            yield return new WaitForSeconds(disp_interval);
            Hide();

            yield return null;
        }
    }

    // Update is called once per frame
    void Update()
    {
    
    }

    private void Show(){
        // Neither branch activates anything before the tutorial stage is END, so the loop keeps
        // running during the tutorial without showing a prompt.
        if (kind == 0)
        {
            if (UserData.instance.data.tutoProgress == TutoData.TutoStage.END)
            {
                InterAdsObj.SetActive(true);
                InterAdsObj2.SetActive(false);
            }
        }
        else {
            if (UserData.instance.data.tutoProgress == TutoData.TutoStage.END)
            {
                InterAdsObj.SetActive(false);
                InterAdsObj2.SetActive(true);
            }
        }
    }

    private void Hide()
    {
        InterAdsObj.SetActive(false);
        InterAdsObj2.SetActive(false);
    }

    public void OnClickButton()
    {
        // A click hides both prompts at once. The loop's later Hide call then finds them already
        // inactive.
        AdsController.instance.showInterstitial();
        InterAdsObj.SetActive(false);
        InterAdsObj2.SetActive(false);
        nextEventTime += rest_interval;
    }
}
