/*
 * Saves any type as UTF-8 XML under the project's Resources folder and loads it back through
 * Resources. When no asset exists, Load returns a fresh item from ItemFactory.
 */
using UnityEngine;
using System.IO;
using System.Xml.Serialization;
using System.Text;

public class XmlParse {
	private string filename;
	private string path = Application.dataPath + "/Resources/";
	public XmlParse(string filename){
		// Save writes to this path plus .xml, while Load passes the bare filename to
		// Resources.Load, which takes names without an extension.
		path += filename;
		this.filename = filename;
	}
	public void Save<T>(T data){
		XmlSerializer xmlser = new XmlSerializer(typeof(T));
		string filePath = path + ".xml";
		using (StreamWriter sw = new StreamWriter(filePath , false , Encoding.UTF8))
		{
			xmlser.Serialize(sw , data);
		}
	}
	public T Load<T>() where T : new(){
		XmlSerializer xmlser = new XmlSerializer(typeof(T));
		TextAsset textAsset = Resources.Load<TextAsset>(filename);
		T t;
		if (textAsset == null) {
			// A missing asset yields a new object instead of null.
			t = ItemFactory<T>.GetNewItem ();
		}else{
			Stream stream = new MemoryStream(textAsset.bytes);
			t = (T)xmlser.Deserialize(stream);
			stream.Close();
		}
		return t;
	}
}
