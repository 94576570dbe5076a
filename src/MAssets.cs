/*
 * Lazily caches textures loaded from Resources by path; a key's first result, even a null from a
 * failed load, is reused afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class MAssets
{
	static Dictionary<string, Texture2D> textures;
	
	public static Texture2D getTexture(string key)
	{
		if(textures == null)textures = new Dictionary<string, Texture2D>();
		if(!textures.ContainsKey(key))textures.Add(key, (Texture2D)Resources.Load (key));
		return textures[key];	
	}
}
