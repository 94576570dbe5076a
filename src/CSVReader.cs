/*
 * Reads a tab-separated text asset from Resources into a list of rows of cell strings, exposed
 * through data. When the asset cannot be loaded, data stays null.
 */
using System.Collections.Generic;
using UnityEngine;

public class CSVReader {
	private List<List<string>> _data = null;
	private string _text;
	
	public CSVReader(string assetName) {
		TextAsset table = Resources.Load<TextAsset>(assetName);
		if (table != null) {
			_text = table.text;
			init ();
		}
	}
	
	public List<List<string>> data {
		get {
			return _data;
		}
	}

	private void init() {
		// Rows are split on line ends and cells on tabs.
		string[] rows = _text.Split (new char[] { '\n' });

		_data = new List<List<string>> ();
		for (int row = 0; row < rows.Length; row++) {
			string[] cells = rows [row].Split (new char[] { '\t' });
			_data.Add (new List<string> ());
		
			for(int cell = 0; cell < cells.Length; cell++) {
				_data [row].Add(cells[cell]);
				
				int index;
				// Cutting repeatedly at the last comma ends at the first one, so "12,5,x" becomes
				// "12". The next loop drops a carriage return and anything after it.
				while ((index = _data[row][cell].LastIndexOf(",")) >= 0)
					_data[row][cell] = _data[row][cell].Substring(0, index);
				while ((index = _data[row][cell].LastIndexOf("\r")) >= 0)
					_data[row][cell] = _data[row][cell].Substring(0, index);		
			}						
		}
	}
}
