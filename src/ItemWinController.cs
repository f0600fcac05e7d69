/*
 * Drives the item window. Setup shows the saved item count and moves the tutorial from WAIT_READ
 * to OPEN_GACHA. OnClickItemUse spends one item through Main.ItemUse, or offers a route to the
 * item menu when none are left. OnClickClose shuts the window except at two tutorial stages.
 */
using UnityEngine;

public class ItemWinController : MonoBehaviour
{
    public UnityEngine.UI.Text itemNum;

    // Use this for initialization
    void Start()
    {
    }

    public void Setup()
    {
        itemNum.text = UserData.instance.data.itemNum.ToString();

        if (UserData.instance.data.tutoProgress == TutoData.TutoStage.WAIT_READ)
        {
            // Moves the tutorial window to the end of its sibling list so it draws above this
            // newly added window.
            GameObject.Find("TutoWindow").transform.SetAsLastSibling();

            UserData.instance.data.tutoProgress = TutoData.TutoStage.OPEN_GACHA;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnClickItemUse()
    {
        SoundEffect.Play("se_Button");
        if (UserData.instance.data.tutoProgress == TutoData.TutoStage.OPEN_GACHA_END)
        {
            // Sets the raw stage value 72, which OnClickClose, Main.Init and Main.ItemUseCo
            // compare against.
            UserData.instance.data.tutoProgress = 72;

        }

        // With no items left, a select dialog opens instead. Choosing yes opens the GetItem menu,
        // and this window stays open.
        if (UserData.instance.data.itemNum <= 0)
        {
            DialogManager.Instance.SetLabel(TextData.MasterByID(12).text, TextData.MasterByID(13).text, "CANCEL");
            DialogManager.Instance.ShowSelectDialog(TextData.MasterByID(37).text, (result) =>
                                                   {
                if (result)
                {
                    BottomButtonController.instance.OnClickBtn1(GlobalNameSpace.SelectedMenu.GetItem);
                }
            });
        }
        else {
            // The count drops before Main.ItemUse runs, because its UpdateExpArea call displays
            // and saves the new number.
            UserData.instance.data.itemNum--;
            Main.instance.ItemUse();
            Destroy(gameObject);
        }
    }


    public void OnClickShortDialogYes()
    {
        Debug.Log("OnClickYes");
    }

    public void OnClickShortDialogNo()
    {
        Debug.Log("OnClickNo");
    }

    public void OnClickClose()
    {
        // At these two stages the window refuses to close, so the player has to use the item.
        if (UserData.instance.data.tutoProgress == TutoData.TutoStage.OPEN_GACHA_END || UserData.instance.data.tutoProgress == 72) return;
        SoundEffect.Play("se_Cancel");
        Destroy(gameObject);
    }
}
