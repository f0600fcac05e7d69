/*
 * Sets up a looping scroll whose rows are filled only once.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// LoopScrollの作成にはIInfiniteScrollSetupインターフェースを継承し、OnPostSetupItems()を実装する
// Loopオブジェクトはアイテム数が固定なので、Updateの更新は一回にしている。
// また、このスクリプトは InfinityScroll と同じオブジェクトにアタッチして下さい。
[RequireComponent (typeof (InfiniteScroll))]
public class ItemControllerLoop : UIBehaviour, IInfiniteScrollSetup
{
    bool isSetuped;

    public void OnPostSetupItems ()
    {
        // Unrestricted movement lets the content scroll past both ends.
        GetComponentInParent<ScrollRect> ().movementType = ScrollRect.MovementType.Unrestricted;
        isSetuped = true;
    }

    public void OnUpdateItem (int itemCount, GameObject obj)
    {
        // Once OnPostSetupItems has set isSetuped, every call returns at once, so each row keeps
        // the content it received before setup finished.
        if (isSetuped) {
            return;
        }
        Item item = obj.GetComponentInChildren<Item> ();
        item.UpdateItem (itemCount);
    }
}
