/*
 * Saves an object as JSON text into the project's Resources folder and reads it back through
 * Resources.Load. Loading falls back to a freshly constructed T when no asset with that name
 * exists.
 */
using UnityEngine;
using System.IO;
using System.Text;
using MiniJSON;

public class JSONSerialiser
{
	string filename;
	string path = Application.dataPath + "/Resources/";

	public JSONSerialiser(string filename)
	{
		// The field initializer has already run, so path becomes the Resources folder plus
		// filename, with no extension.
		path += filename;
		this.filename = filename;
	}

	public void Save<T> (T data)
	{
		string json = Json.Serialize(data);
		using (StreamWriter stream = new StreamWriter(path + ".json", false, System.Text.Encoding.UTF8))
		{
			stream.WriteLine(json);
		}
	}
	
	public T Load<T>() where T : new()
	{
		var load = Resources.Load<TextAsset>(filename);
		if (load == null)
			return ItemFactory<T>.GetNewItem();
		return (T)Json.Deserialize(load.text);
	}
}

public class ItemFactory <T> where T : new()
{
	public static T GetNewItem()
	{
		return new T();
	}
}
