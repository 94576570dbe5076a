/*
 * Keeps up to limit objects from the prefabs array alive around the main camera, reusing
 * deactivated instances from pools keyed by prefab index. A coroutine started by StartGenerate
 * repeatedly drops destroyed, inactive or distant objects. For each missing slot it asks
 * GetSpawnPoint for a spot near a NavMesh edge ahead of the camera, spawns there through the
 * virtual SpawnNewObject and snaps the object to the ground with Align. A spot is accepted only
 * when CheckVisibility and CheckSpaceIsFree both pass, and spawnedObjects holds what counts toward
 * limit.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;
using System.Collections.Generic;

public class Generator : MonoBehaviour
{
	/// <summary>
	/// Indexes into this array are the pool keys in pollObjects, so reordering it at runtime would
	/// put instances of one prefab under another's key.
	/// </summary>
	public Transform[] prefabs;
	public float destroyDistance;
	public bool enableOnStart;

	private List<Transform> spawnPoints = new List<Transform>();
	private List<Transform> spawnedObjects = new List<Transform>();
	/// <summary>
	/// Caps the tracked objects; SpawnAndHideAllObjects also requests this many instances per
	/// prefab.
	/// </summary>
	public int limit = 7;
	/// <summary>
	/// Serves as the look-ahead distance, the NavMesh search radius, the acceptance radius and the
	/// despawn distance, and half of it is the visibility cutoff: with 80, objects beyond 80 are
	/// destroyed and visible points closer than 40 need an occluder.
	/// </summary>
	public float spawnDistance = 80f;
	private float spawnInterval = 0.5f;

	/// <summary>
	/// NavMesh area mask for the edge search; the default selects bit 3 only.
	/// </summary>
	[SerializeField]
	private int _areaMask = 1 << 3;
	/// <summary>
	/// Offset of a spawn point from the NavMesh edge; its absolute value minus 0.5 is also the
	/// half-size of the free-space check, 2.5 for the default 3.
	/// </summary>
	[SerializeField]
	private float _distFromAreaEdge = 3f;

	private Coroutine _spawnCoroutine;

	public delegate Transform DelegateInstanceGameObect( DataObject dataObject );
	public delegate void DelegateResetGameObect( DataObject dataObject, GameObject spawnedGameObject );

	/// <summary>
	/// Spawn request passed to GetObject; its instance delegate runs only when the pool has no
	/// inactive object, and its reset delegate runs on every object returned.
	/// </summary>
	public struct DataObject
	{
		public Transform prefab;
		public Vector3 position;
		public Quaternion rotation;
		public DelegateInstanceGameObect functionInstanceGameObect;
		public DelegateResetGameObect functionResetGameObect;
	}

	public Dictionary<int, List<Transform>> pollObjects = new Dictionary<int, List<Transform>>();

	virtual protected void Start()
	{
		// Renderers on the generator and its children are removed so they are not drawn.
		if ( GetComponent<MeshRenderer>() != null )
			Destroy( GetComponent<MeshRenderer>() );

		// GetComponentsInChildren also returns the generator's own transform, hence the Remove
		// that follows.
		spawnPoints.AddRange( GetComponentsInChildren<Transform>() );
		spawnPoints.Remove( transform );
		foreach ( var item in spawnPoints ) // любые children
		{
			if ( item.GetComponent<MeshRenderer>() != null )
				Destroy( item.GetComponent<MeshRenderer>() ); // убираем меши
		}

		if(enableOnStart)
			StartGenerate();
	}

	/// <summary>
	/// Each pass prunes, makes limit minus the tracked count spawn attempts 0.1 s apart, then waits
	/// spawnInterval. With limit 7 and 4 tracked, three attempts run, and a failed GetSpawnPoint
	/// still uses up an attempt.
	/// </summary>
	virtual protected IEnumerator SpawnObjects()
	{
		while ( true )
		{
			DestroyFarObjects();

			if ( spawnedObjects.Count < limit )
				yield return null;

			int needSpawnCount = limit - spawnedObjects.Count;
			for ( int i = 0; i < needSpawnCount; i++ )
			{
				Transform spawnPoint = null;
				if ( GetSpawnPoint( Camera.main, spawnDistance, out spawnPoint ) )
				{
					bool isInstance = false;
					// A virtual call, so a subclass override of this overload runs here.
					Transform newGO = SpawnNewObject( spawnPoint, out isInstance );
					Vector3 pos = newGO.position;
					if ( Align( newGO, out pos ) )
						newGO.position = pos;

				}
				yield return new WaitForSeconds( 0.1f );
			}

			yield return new WaitForSeconds( spawnInterval );
		}
	}

	/// <summary>
	/// After RemoveAt, i is decremented so the element that shifts into the slot is also checked.
	/// Inactive entries are only untracked and stay in their pool for reuse, while far ones are
	/// destroyed and leave a null in their pool list.
	/// </summary>
	private void DestroyFarObjects()
	{
		if ( Camera.main == null )
			return;

		for ( int i = 0; i < spawnedObjects.Count; i++ )
		{
			if ( spawnedObjects[i] == null || !spawnedObjects[i].gameObject.activeSelf )
			{
				spawnedObjects.RemoveAt( i );
				i--;
				continue;
			}
			if ( Vector3.Distance( spawnedObjects[i].position, Camera.main.transform.position ) > spawnDistance )
			{
				Destroy( spawnedObjects[i].gameObject );
				spawnedObjects.RemoveAt( i );
				i--;
				continue;
			}
		}
	}

	/// <summary>
	/// Reuses the first inactive pooled object for idObject after resetting and activating it;
	/// otherwise instantiates through the delegate, adds the new object to the pool and resets it.
	/// The first request for an id creates its pool list, and isInstance is true only when a new
	/// object was made.
	/// </summary>
	public Transform GetObject( int idObject, DataObject dataObject, out bool isInstance )
	{
		isInstance = false;
		if ( pollObjects.ContainsKey( idObject ) )
		{
			List<Transform> spawnedGameObjects = pollObjects[idObject];
			Transform newGO = GetNoFirstActiveObject( spawnedGameObjects );
			if ( newGO )
			{
				dataObject.functionResetGameObect( dataObject, newGO.gameObject );
				newGO.gameObject.SetActive( true );
				return newGO;
			}
			else
			{
				Transform newInstance = dataObject.functionInstanceGameObect( dataObject );
				spawnedGameObjects.Add( newInstance );
				dataObject.functionResetGameObect( dataObject, newInstance.gameObject );
				isInstance = true;
				return newInstance;
			}
		}
		else
		{
			pollObjects[idObject] = new List<Transform>();

			var spawnedGameObject = dataObject.functionInstanceGameObect( dataObject );
			pollObjects[idObject].Add( spawnedGameObject );
			dataObject.functionResetGameObect( dataObject, spawnedGameObject.gameObject );
			spawnedGameObject.gameObject.SetActive( true );
			isInstance = true;
			return spawnedGameObject;
		}
	}

	/// <summary>
	/// Linear scan whose checks skip destroyed entries, so a returned object is both alive and
	/// inactive.
	/// </summary>
	private Transform GetNoFirstActiveObject( List<Transform> listTransform )
	{
		foreach ( Transform item in listTransform )
		{
			if ( item && item.gameObject && !item.gameObject.activeSelf )
				return item;
		}
		return null;
	}

	private Transform FunctionInstanceGameObect( DataObject dataObject )
	{
		return Instantiate( dataObject.prefab, dataObject.position, dataObject.rotation );
	}

	/// <summary>
	/// Virtual so subclasses can reset more state; it runs for reused and new objects alike.
	/// </summary>
	protected virtual void FunctionResetGameObect( DataObject dataObject, GameObject spawnedGameObject )
	{
		spawnedGameObject.transform.position = dataObject.position;
		spawnedGameObject.transform.rotation = dataObject.rotation;
	}

	/// <summary>
	/// Random.Range with ints excludes the upper bound, so the drawn index is valid whenever
	/// prefabs is not empty; the object is tracked whether it was reused or new.
	/// </summary>
	protected virtual Transform SpawnNewObject( Vector3 position, Quaternion rotation, out bool isInstance )
	{
		int idObject = Random.Range( 0, prefabs.Length );
		DataObject dataObject = new DataObject
		{
			functionInstanceGameObect = FunctionInstanceGameObect,
			functionResetGameObect = FunctionResetGameObect,

			position = position,
			prefab = prefabs[idObject],
			rotation = rotation
		};
		var newGO = GetObject( idObject, dataObject, out isInstance );
		spawnedObjects.Add( newGO );
		return newGO;
	}

	protected virtual Transform SpawnNewObject( Transform point, out bool isInstance )
	{
		int idObject = Random.Range( 0, prefabs.Length );
		DataObject dataObject = new DataObject
		{
			functionInstanceGameObect = FunctionInstanceGameObect,
			functionResetGameObect = FunctionResetGameObect,

			position = point.position,
			prefab = prefabs[idObject],
			rotation = point.rotation
		};
		var newGO = GetObject( idObject, dataObject, out isInstance );
		spawnedObjects.Add( newGO );
		return newGO;
	}

	/// <summary>
	/// Prewarms the pools with limit objects for each index of the given array and deactivates them
	/// all at the end. Ids are array indexes, so this array should match the prefabs field that
	/// SpawnNewObject draws from. The next DestroyFarObjects pass untracks these objects because
	/// they are inactive.
	/// </summary>
	public void SpawnAndHideAllObjects( Transform[] prefabs )
	{
		List<GameObject> spawnedGameObjects = new List<GameObject>();
		bool isInstance = false;
		for ( int idObject = 0; idObject < prefabs.Length; idObject++ )
		{
			for ( int i = 0; i < limit; i++ )
			{
				DataObject dataObject = new DataObject
				{
					functionInstanceGameObect = FunctionInstanceGameObect,
					functionResetGameObect = FunctionResetGameObect,

					position = Vector3.zero,
					prefab = prefabs[idObject],
					rotation = Quaternion.identity
				};
				var newGO = GetObject( idObject, dataObject, out isInstance );
				spawnedObjects.Add( newGO );
				spawnedGameObjects.Add( newGO.gameObject );
			}
		}
		foreach ( var item in spawnedGameObjects )
			item.SetActive( false );
	}

	/// <summary>
	/// Like the Transform overload, but also returns the drawn prefab index through id.
	/// </summary>
	protected virtual Transform SpawnNewObject( Transform point, out int id, out bool isInstance )
	{
		id = Random.Range( 0, prefabs.Length );
		DataObject dataObject = new DataObject
		{
			functionInstanceGameObect = FunctionInstanceGameObect,
			functionResetGameObect = FunctionResetGameObect,

			position = point.position,
			prefab = prefabs[id],
			rotation = point.rotation
		};
		var newGO = GetObject( id, dataObject, out isInstance );
		spawnedObjects.Add( newGO );
		return newGO;
	}

	/// <summary>
	/// The candidate is a temporary GameObject destroyed after 0.2 s, so callers must read its pose
	/// at once. It is created even when the method returns false.
	/// </summary>
	protected bool GetSpawnPoint( Camera relativeTo, float radius, out Transform spawnPoint )
	{
		List<Transform> allSuitable = new List<Transform>();
		spawnPoint = null;

		if ( Camera.main == null ) return false;

		Vector3 targetPositionOnArea;
		Vector3 normalDirection;

		var go = new GameObject();
		Destroy( go, 0.2f );

		// Searches for a NavMesh edge point within spawnDistance of the spot spawnDistance ahead
		// of the main camera, limited to _areaMask.
		if ( StaticDrivingByRoadsPathBuilder.GetPointOnNavMeshEdge( Camera.main.transform.position + Camera.main.transform.forward * spawnDistance,
				spawnDistance,
				out targetPositionOnArea,
				out normalDirection,
				_areaMask ) )
		{
			// Moves the point off the edge along the edge normal and points its right axis against
			// that normal.
			go.transform.position = targetPositionOnArea + normalDirection * _distFromAreaEdge;
			go.transform.right = -normalDirection;
		}
		else
			return false;

		var point = go.transform;

		// allSuitable can hold at most this single point, which must lie within spawnDistance of
		// relativeTo and pass CheckVisibility.
		if ( Vector3.Distance( relativeTo.transform.position, point.position ) < spawnDistance && CheckVisibility( relativeTo, point ) )
			allSuitable.Add( point );

		if ( allSuitable.Count > 0 )
		{
			// With one candidate the random pick is that point, which is accepted only if the
			// free-space check passes.
			spawnPoint = allSuitable[Random.Range( 0, allSuitable.Count )];

			// проверка есть ли коллизии, и можно ли тут заспавнить новый обьект
			if ( CheckSpaceIsFree( spawnPoint.position, Mathf.Abs( _distFromAreaEdge ) - .5f ) )
				return true;
		}
		return false;
	}

	/// <summary>
	/// Pairs a collider with the Rigidbody found on it or on its root.
	/// </summary>
	private class DataCollisions
	{
		public Collider key;
		public Rigidbody value;

		public DataCollisions( Collider key, Rigidbody value )
		{
			this.key = key;
			this.value = value;
		}
	}

	/// <summary>
	/// Colliders already seen with a Rigidbody; any of them inside the overlap sphere blocks
	/// spawning at once.
	/// </summary>
	private List<DataCollisions> listDataCollisions = new List<DataCollisions>();

	/// <summary>
	/// Проверка есть ли колизии + не под всеми точками земля
	/// </summary>
	protected bool CheckSpaceIsFree( Vector3 point, float cubeSize = 2.5f )
	{
		// Returns true only when all four corner tests pass, ground depths under the corners
		// differ by at most 0.3, and no collider within radius 10 has a Rigidbody on itself or its
		// root.
		RaycastHit hit;
		float minDist = float.PositiveInfinity;
		float maxDist = float.NegativeInfinity;

		int maskArea = -1;
		NavMeshHit nmHit = new NavMeshHit();
		// x and z each take only -cubeSize and +cubeSize (for 2.5: -2.5, then 2.5, then 7.5 ends
		// the loop), so four corners are tested.
		for ( float x = -cubeSize; x < cubeSize * 2; x += cubeSize * 2 )
			for ( float z = -cubeSize; z < cubeSize * 2; z += cubeSize * 2 )
			{
				#region Есть ли под точками земля (NavMesh.SamplePosition)
				// Each corner needs NavMesh within 1.5 units, and all four must share the area
				// mask of the first hit.
				if ( NavMesh.SamplePosition( point + new Vector3( x, 0, z ), out nmHit, 1.5f, NavMesh.AllAreas ) )
				{
					if ( maskArea < 0 )
						maskArea = nmHit.mask;
					else if ( maskArea != nmHit.mask )
						return false;
				}
				else
					return false;
				#endregion

				// A ray of length cubeSize from one unit above point toward the corner fails the
				// check on any hit.
				Vector3 from = point + Vector3.up;
				Vector3 to = new Vector3( x, 0, z );
				if ( Physics.Raycast( from, to.normalized, cubeSize ) )
				{
					return false;
				}

				#region Есть ли под точками земля (Physics.Raycast)
				// groundDepth is how far below point the ground lies. A miss sets the range to
				// minus and plus infinity, which later hits cannot narrow, so the spread test then
				// fails.
				if ( Physics.Raycast( point + Vector3.up * 30 + new Vector3( x, 0, z ), Vector3.down, out hit ) )
				{
					var groundDepth = hit.distance - 30;
					if ( groundDepth > maxDist )
						maxDist = groundDepth;
					if ( groundDepth < minDist )
						minDist = groundDepth;
				}
				else
				{
					minDist = float.NegativeInfinity;
					maxDist = float.PositiveInfinity;
				}
				#endregion
			}

		// Corners must be level within 0.3: depths of 0.1 and 0.5 give a spread of 0.4 and reject
		// the point.
		if ( maxDist - minDist > 0.3f )
			return false;

		// Colliders with no Rigidbody on themselves or their root, and not already listed, do not
		// block.
		Collider[] overlapSphere = Physics.OverlapSphere( point, 10 );
		if ( overlapSphere.Length == 0 )
			return true;

		// Runs backwards so removals do not skip entries; it drops pairs whose collider or body
		// was destroyed.
		for ( int i = listDataCollisions.Count - 1; i >= 0; i-- )
		{
			if ( listDataCollisions[i].key == null || listDataCollisions[i].value == null )
				listDataCollisions.Remove( listDataCollisions[i] );
		}

		foreach ( var item in overlapSphere )
		{
			bool hasCar = false;
			foreach ( var itemD in listDataCollisions )
			{
				if ( itemD.key == item )
				{
					hasCar = true;
					break;
				}
			}

			if ( hasCar )
				return false;

			// The collider's own Rigidbody is tried first, then its root's; either is remembered
			// before rejecting.
			Rigidbody findRigidbody = item.GetComponent<Rigidbody>();
			if ( findRigidbody != null )
			{
				listDataCollisions.Add( new DataCollisions( item, findRigidbody ) );
				return false;
			}

			findRigidbody = item.transform.root.GetComponent<Rigidbody>();
			if ( findRigidbody != null )
			{
				listDataCollisions.Add( new DataCollisions( item, findRigidbody ) );
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// False only when the point is in view, within half of spawnDistance, and the linecast finds
	/// nothing between. With 80, a clear visible point 30 away is refused, while one 50 away or
	/// behind a wall is accepted.
	/// </summary>
	protected bool CheckVisibility( Camera cam, Transform point )
	{
		bool tranformInViewport = GTAUtility.TransformInViewport( point, cam );
		return (
			(tranformInViewport && Vector3.Distance( cam.transform.position, point.position ) > (spawnDistance * .5f)) ||
			(tranformInViewport && Physics.Linecast( cam.transform.position, point.position, -1, QueryTriggerInteraction.Ignore ))
			) || !tranformInViewport;
	}

	/// <summary>
	/// Меняем позиции чтобы встать точно на точку пересечения с миром
	/// </summary>
	protected bool Align( Transform t, out Vector3 newPosition )
	{
		// Returns true with the hit point when ground lies within 3 units straight below t;
		// otherwise newPosition keeps t.position.
		newPosition = t.position;
		RaycastHit hit;

		if ( Physics.Raycast( t.position, Vector3.down, out hit, 3 ) )
		{
			newPosition = hit.point;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Stops any running spawn coroutine first, so repeated calls leave a single loop.
	/// </summary>
	public virtual void StartGenerate()
	{
		if ( _spawnCoroutine != null )
			StopCoroutine( _spawnCoroutine );
		_spawnCoroutine = StartCoroutine( SpawnObjects() );
	}

	public virtual void StopGenerate()
	{
		if ( _spawnCoroutine != null )
			StopCoroutine( _spawnCoroutine );
		_spawnCoroutine = null;
	}
}
