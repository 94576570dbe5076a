/*
 * Keeps a list of quest items, each paired with an icon spawned from goEmpty under this panel. The
 * icon's child Text shows the count. Items are looked up by id with a linear scan that stops at
 * the first match. A missing id logs an error and changes nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class InventoryQuestItems : MonoBehaviour {
	/// <summary>
	/// Holds one entry's id, sprite and count, plus the spawned icon that RemoveItem destroys and
	/// ChangeCount relabels.
	/// </summary>
	public class ItemData
	{
		public int id;
		public Sprite item;
		public int count;
		public GameObject goItem;

		public ItemData (Sprite item, int count, GameObject goItem)
		{
			this.item = item;
			this.count = count;
			this.goItem = goItem;
		}
	}

	public GameObject goEmpty;
	public List <ItemData> listItems = new List<ItemData> (); 

	public void AddItem (int id, Sprite item, int count)
	{
		// The spawned icon goes under this panel; its Text shows the count given now.
		GameObject go = Instantiate (goEmpty, transform);
		go.GetComponentInChildren<Text> ().text = count.ToString ();
		go.GetComponent<Image> ().sprite = item;
		// The constructor takes no id, so it is set with an initializer. Adding an id that already
		// exists creates a second entry that lookups never reach.
		listItems.Add (new ItemData (item, count, go.gameObject) { id = id });
	}

	public void RemoveItem (int id)
	{
		int index = -1;
		for (int i = 0; i < listItems.Count; i++)
		{
			if (listItems [i].id == id) {
				index = i;
				break;
			}
		}
		if (index >= 0)
		{
			// The icon is destroyed before the entry is dropped, because the entry holds the only
			// reference to it here.
			Destroy (listItems [index].goItem);
			listItems.RemoveAt (index);
		} else
			Debug.LogError ("Not Finding item id: " + id);
	}

	public void ChangeCount (int id, int newCount)
	{
		int index = -1;
		for (int i = 0; i < listItems.Count; i++)
		{
			if (listItems [i].id == id) {
				index = i;
				break;
			}
		}
		if (index >= 0)
		{
			// The stored count and the icon label are updated together so the label keeps matching
			// the count.
			listItems [index].count = newCount;
			listItems [index].goItem.GetComponentInChildren<Text> ().text = newCount.ToString ();
		} else
			Debug.LogError ("Not Finding item id: " + id);
	}

	public int GetCountFromItem (int id)
	{
		int index = -1;
		for (int i = 0; i < listItems.Count; i++)
		{
			if (listItems [i].id == id) {
				index = i;
				break;
			}
		}
		if (index >= 0)
		{
			return listItems [index].count;
		} else
			Debug.LogError ("Not Finding item id: " + id);
		// An unknown id logs an error and returns 0, the same as a stored count of zero.
		return 0;
	}
}
