/*
 * Registers each music object in a static table keyed by object name, where the first registration
 * for a name wins. It also sets the object's AudioSource volume from the shared static volume.
 */
using UnityEngine;
using System.Collections;

public class MMusic : MonoBehaviour {

	static float _volume=1;

	public static float volume{
		get{
			return _volume;
		}
	}

	public static Hashtable musics;
	public static MMusic Instance;	
	
	void Awake () {
		if(musics==null)
			musics = new Hashtable();

		GetComponent<AudioSource>().volume=_volume;
		
		if(!musics.ContainsKey(name))
			musics.Add(name, this);
	}

	public void Play(){
				GetComponent<AudioSource>().Play ();

	}
	
	void OnDestroy() {
		musics.Remove(name);
	}
	
	
}
