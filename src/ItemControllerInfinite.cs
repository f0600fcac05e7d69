/*
 * Fills recycled rows of an endless InfiniteScroll. After setup it listens to onUpdateItem and
 * passes each row's index to Item.UpdateItem, and it lets the parent ScrollRect scroll without
 * limits.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// InfinityScrollの作成にはIInfiniteScrollSetupインターフェースを継承し、OnPostSetupItems()を実装する
// 分かりやすさのため、Item.Updateを直接呼んでいますが、通常はEventSystemで処理を分けることを想定しています。
// また、このスクリプトは InfinityScroll と同じオブジェクトにアタッチして下さい。
[RequireComponent (typeof (InfiniteScroll))]
public class ItemControllerInfinite : UIBehaviour, IInfiniteScrollSetup
{

    public void OnPostSetupItems ()
    {
        GetComponent<InfiniteScroll> ().onUpdateItem.AddListener (OnUpdateItem);
        GetComponentInParent<ScrollRect> ().movementType = ScrollRect.MovementType.Unrestricted;
    }

    public void OnUpdateItem (int itemCount, GameObject obj)
    {
        // Expects an Item component on the row or on one of its children.
        Item item = obj.GetComponentInChildren<Item> ();
        item.UpdateItem (itemCount);
    }
}
