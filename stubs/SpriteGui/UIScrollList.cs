// Stand-in for the 2D sprite/GUI asset's UIScrollList and UIListItemContainer: a list that keeps its items stacked top-down under itself and a scroll position (0 top .. 1 bottom).
using System.Collections.Generic;
using UnityEngine;

public class UIListItemContainer : MonoBehaviour { }

public class UIScrollList : MonoBehaviour
{
	private readonly List<UIListItemContainer> items = new List<UIListItemContainer>();
	private float scrollPosition;

	public int Count { get { return items.Count; } }
	public float ScrollPosition { get { return scrollPosition; } }

	public float ContentExtents
	{
		get
		{
			float total = 0f;
			foreach (UIListItemContainer item in items) total += ItemHeight(item);
			return total;
		}
	}

	public void AddItem(GameObject itemGO)
	{
		UIListItemContainer item = itemGO == null ? null : itemGO.GetComponent<UIListItemContainer>();
		if (item == null) { Debug.LogWarning("GameObject has no list item to add to scroll list " + name); return; }
		AddItem(item);
	}

	public void AddItem(UIListItemContainer item)
	{
		item.transform.SetParent(transform, false);
		item.transform.localPosition = new Vector3(0f, -ContentExtents - ItemHeight(item) / 2f, 0f);
		items.Add(item);
	}

	public void ClearList(bool destroy)
	{
		foreach (UIListItemContainer item in items)
			if (item != null && destroy) Destroy(item.gameObject);
		items.Clear();
		scrollPosition = 0f;
	}

	public void ScrollWheel(float amt) { scrollPosition = Mathf.Clamp01(scrollPosition - amt); }

	// An item is as tall as the tallest sprite or text inside it.
	private static float ItemHeight(UIListItemContainer item)
	{
		if (item == null) return 0f;
		float h = 0f;
		foreach (SpriteRoot s in item.GetComponentsInChildren<SpriteRoot>(true)) h = Mathf.Max(h, s.height);
		foreach (SpriteText t in item.GetComponentsInChildren<SpriteText>(true)) h = Mathf.Max(h, t.TopLeft.y - t.BottomRight.y);
		return h;
	}
}
