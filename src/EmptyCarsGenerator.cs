/*
 * Car generator that, after the base setup, fills its pools with limit hidden instances of every
 * prefab, then spawns through the base loop, turning each car by 10 degrees and raising
 * OnCarSpawned.
 */
using UnityEngine;
using System.Collections;

public class EmptyCarsGenerator : Generator
{
	override protected void Start()
	{
		base.Start();

		SpawnAndHideAllObjects(prefabs);
	}

	/// <summary>
	/// Takes the drawn prefab index from the base overload, stores it on StayCar when that
	/// component exists, and raises OnCarSpawned only if it has a subscriber.
	/// </summary>
	override protected Transform SpawnNewObject( Transform point, out bool isInstance )
	{
		int id = 0;
		Transform go = base.SpawnNewObject( point, out id, out isInstance );
		go.Rotate(go.up, -10f, Space.Self);

		if ( go.gameObject.GetComponent<StayCar>() )
			go.gameObject.GetComponent<StayCar>().ID = id;

		if ( TrafficEventMaster.Instance.OnCarSpawned != null )
			TrafficEventMaster.Instance.OnCarSpawned( go.GetComponent<CarLife>() );

		return go;
	}

	override protected IEnumerator SpawnObjects()
	{
		return base.SpawnObjects();
	}

	override public void StartGenerate()
	{
		base.StartGenerate();
	}

	override public void StopGenerate()
	{
		base.StopGenerate();
	}
}
