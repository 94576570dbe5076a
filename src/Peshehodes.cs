/*
 * Spawns pedestrians at this object's child markers near the main camera and removes them when the
 * camera moves away. Every 1.3 seconds, while fewer than five are alive, it spawns one random
 * prefab on the ground below the first marker that is 25 to 50 units away and has no rigidbody
 * body within 3 units. It then culls entries that are destroyed or beyond 50 units.
 */
using UnityEngine;
using System.Collections.Generic;

public class Peshehodes : MonoBehaviour
{
	public Transform[] chars_prefs;

	Transform[] marks;

	List<Transform> chars;

	float t1;

	int limit = 5;

	float dist = 50f;

	float intr = 1.3f;

	void Start()
	{
		// A random starting phase keeps several spawners from ticking in the same frame.
		t1 = intr * Random.value;
		chars = new List<Transform>();

		marks = new Transform[transform.childCount];

		for (int i = 0; i < transform.childCount; i++)
		{
			marks[i] = transform.GetChild(i);
			Destroy(marks[i].GetComponent<Renderer>());
		}
	}

	void Update()
	{
		t1 += Time.deltaTime;
		if (t1 < intr) return;

		if ( Camera.main == null )
			return;

		t1 = 0;

		if (chars.Count < limit)
		{
			
			foreach (Transform t in marks)
			{
				float s = Vector3.Distance(t.position, Camera.main.transform.position);
				if (s < dist && s > dist / 2)
				{
					bool f = false;
					
					Collider[] c = Physics.OverlapSphere(t.position, 3f);
					foreach(Collider i in c)
						if ( i.transform.root.GetComponent<Rigidbody>() )
							f = true;
					
					RaycastHit ih;
                    if (!f && Physics.Raycast(t.position, Vector3.down, out ih, 3f))	//стартовая позиция для рейкаста можно увеличить вверх для возможности спавна на крышах
					{
						chars.Add(Instantiate(chars_prefs[Random.Range(0, chars_prefs.Length)], ih.point, t.rotation));
						// Only one spawn happens per tick, and the cull below is skipped on that
						// tick.
						return;
					}
				}
			}
			
		}

		for(int i = 0; i < chars.Count; i ++)
		if ( chars[i] == null )
		{
			chars.RemoveAt(i);
			i--;
		}else
		if (Vector3.Distance(chars[i].position, Camera.main.transform.position) > dist)
		{
			if ( chars[i] != null ) Destroy(chars[i].gameObject);
			chars.RemoveAt(i);
			i--;
		}
	}
}
