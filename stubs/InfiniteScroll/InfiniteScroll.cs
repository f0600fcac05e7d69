// Stands in for the InfiniteScroll uGUI plug-in (InfiniteScroll, IInfiniteScrollSetup, Item): rows made from a template, recycled as the content moves.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public interface IInfiniteScrollSetup
{
	void OnPostSetupItems();
}

public class InfiniteScroll : MonoBehaviour
{
	[System.Serializable]
	public class OnItemPositionChange : UnityEvent<int, GameObject> { }

	public GameObject itemBase;
	public int instantiateItemCount = 9;
	public float ItemScale = 100f;
	public OnItemPositionChange onUpdateItem = new OnItemPositionChange();

	readonly List<GameObject> rows = new List<GameObject>();
	float startY;
	int head;

	void Start()
	{
		startY = transform.localPosition.y;
		for (int i = 0; i < instantiateItemCount; i++) {
			GameObject row = (GameObject)Instantiate(itemBase);
			row.transform.SetParent(transform, false);
			row.SetActive(true);
			rows.Add(row);
			Place(row, i);
		}
		Refresh();
		foreach (MonoBehaviour c in GetComponents<MonoBehaviour>())
			if (c is IInfiniteScrollSetup)
				((IInfiniteScrollSetup)c).OnPostSetupItems();
		Refresh();
	}

	void Refresh()
	{
		for (int i = 0; i < rows.Count; i++)
			onUpdateItem.Invoke(head + i, rows[i]);
	}

	void Place(GameObject row, int index)
	{
		Vector3 p = row.transform.localPosition;
		row.transform.localPosition = new Vector3(p.x, -ItemScale * index, p.z);
	}

	/// <summary>
	/// This stub lays rows out only downward along y, one ItemScale apart, and recycles them from
	/// the content's own y offset, not from a scroll view.
	/// </summary>
	void Update()
	{
		int first = Mathf.FloorToInt((transform.localPosition.y - startY) / ItemScale);
		while (head < first) {
			GameObject row = rows[0];
			rows.RemoveAt(0);
			rows.Add(row);
			head++;
			Move(row, head + rows.Count - 1);
		}
		while (head > first) {
			GameObject row = rows[rows.Count - 1];
			rows.RemoveAt(rows.Count - 1);
			rows.Insert(0, row);
			head--;
			Move(row, head);
		}
	}

	void Move(GameObject row, int index)
	{
		Place(row, index);
		onUpdateItem.Invoke(index, row);
	}
}

public class Item : MonoBehaviour
{
	public int index;

	public void UpdateItem(int count)
	{
		index = count;
		Text text = GetComponentInChildren<Text>();
		if (text != null)
			text.text = count.ToString();
	}
}
