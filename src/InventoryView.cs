/*
 * While sorting is on, every timeUpdate seconds it reads each child Text as an integer and
 * reorders the Texts' parents from highest to lowest value.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class InventoryView : MonoBehaviour {

	List <Data> listData = new List<Data>();
	public bool sorting;
	private float timeSorting;
	public float timeUpdate = 0.1f;

	private struct Data
	{
		public int intValue;
		public Transform transform;
	}
	
	// Update is called once per frame
	void Update () {  
		if (sorting) {
			timeSorting += Time.deltaTime;
			if (timeSorting >= timeUpdate) {
				// The timer resets to zero instead of subtracting timeUpdate, so any leftover time
				// is dropped.
				timeSorting = 0;
				listData.Clear ();

				Text[] texts = GetComponentsInChildren <Text> ();
				 
				foreach (Text text in texts) {
					Data _data = new Data ();
					// Every Text under this object must hold an integer, or int.Parse throws.
					_data.intValue = int.Parse (text.text);
					// The Text's parent is the row that gets moved.
					_data.transform = text.transform.parent;
					listData.Add (_data);
				}
				// Bubble sort in descending order; equal values keep their relative order.
				for (int h = 0; h < listData.Count; h++) {
					for (int i = 0; i < listData.Count -h-1; i++) {
						if (listData [i].intValue < listData [i + 1].intValue) {
							Data dobjcachce = listData [i];
							listData [i] = listData [i + 1];
							listData [i + 1] = dobjcachce;
						}
					}
				}
				
				for (int i = 0; i < listData.Count; i++){
					// Writing indices 0, 1, 2 and so on puts the highest value first among
					// siblings.
					listData [i].transform.SetSiblingIndex (i);
				}
			}
		}
	}
}
