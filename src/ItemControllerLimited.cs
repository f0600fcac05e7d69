/*
 * Limits an InfiniteScroll to max rows. It sizes the content so that exactly that many rows fit,
 * and it hides rows whose index is out of range.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// LimitedScrollの作成にはIInfiniteScrollSetupインターフェースを継承し、OnPostSetupItems()を実装する
// また、このスクリプトは InfinityScroll と同じオブジェクトにアタッチして下さい。
[RequireComponent (typeof (InfiniteScroll))]
public class ItemControllerLimited : UIBehaviour, IInfiniteScrollSetup
{
    /// <summary>
    /// The editor range is 1 to 999, and the default is 30.
    /// </summary>
    [SerializeField, Range (1, 999)]
    int max = 30; // 任意に表示するアイテム数を設定

    public void OnPostSetupItems ()
    {
        var inf = GetComponent<InfiniteScroll> ();
        
        inf.onUpdateItem.AddListener (OnUpdateItem);

        GetComponentInParent<ScrollRect> ().movementType = ScrollRect.MovementType.Elastic;

        // オブジェクトのサイズから直接サイズを指定している（通常必ずではない）ので
        // アイテムのサイズを変更した場合はmaxも適宜変更してください。
        var scrollrect = GetComponent<RectTransform> ();
        var scrollrectsize = scrollrect.sizeDelta;
        // The height is row size times row count; for example ItemScale 100 with max 30 gives
        // 3000, which keeps the elastic ScrollRect within the list.
        scrollrectsize.y = inf.ItemScale * max;
        scrollrect.sizeDelta = scrollrectsize;
    }
    
    public void OnUpdateItem (int itemCount, GameObject obj)
    {
        // Valid indices run from 0 to max - 1; with max 30, rows 30 and -1 are hidden and row 29
        // is shown.
        if (itemCount < 0 || itemCount >= max) {
            obj.SetActive (false);
        } 
        else {
            obj.SetActive (true);
            Item item = obj.GetComponentInChildren<Item> ();
            item.UpdateItem (itemCount);
        }
    }
}
