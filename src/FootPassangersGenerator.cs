/*
 * Spawns pedestrian, criminal and police NPCs near the main camera and removes those that drift
 * too far away. Start strips mesh renderers from this object and its children and can begin the
 * SpawnObjects coroutine. Each cycle of that coroutine culls distant NPCs, computes how many to
 * spawn, and places each one on a navmesh edge ahead of the camera if the point is hidden or far
 * enough away and free of cars and characters. Spawned transforms are tracked in spawnedObjects,
 * which DestroyFarObjects prunes, and StartGenerate and StopGenerate keep at most one spawn
 * coroutine running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FootPassangersGenerator : MonoBehaviour {

    public bool enableOnStart;

    /// <summary>
    /// Set in Start to the most recently started instance.
    /// </summary>
    public static FootPassangersGenerator Instance;

    List<Transform> spawnPoints = new List<Transform>();

    List<Transform> spawnedObjects = new List<Transform>();

    public int limit = 6;
    public float spawnDistance = 100;
    public float destroyDistance = 120;
    float spawnInterval = 0.5f;

    /// <summary>
    /// Passed as the navmesh area mask to GetPointOnNavMeshEdge.
    /// </summary>
    [SerializeField]
    int _areaMask = 8;
    [SerializeField]
    float _distFromAreaEdge = -2;

    [SerializeField]
    float _criminalLevel = 0.4f;
    public float CriminalLevel {
        get {
            return _criminalLevel;
        }
        set {
            _criminalLevel = value;
        }
    }

    [SerializeField]
    float _copsLevel = 0.2f;

    List<Transform> pointsToSpawn = new List<Transform>();

    Coroutine _spawnRoutine;

    // Use this for initialization
    protected virtual void Start() {
        Instance = this;

        if (GetComponent<MeshRenderer>() != null)
        {
            Destroy(GetComponent<MeshRenderer>());
        }

        spawnPoints.AddRange(GetComponentsInChildren<Transform>());
        // GetComponentsInChildren includes this object's own transform, so it is removed to leave
        // only children.
        spawnPoints.Remove(transform);

        foreach (Transform t in spawnPoints)
        {
            if (t.GetComponent<MeshRenderer>() != null)
            {
                Destroy(t.GetComponent<MeshRenderer>());
            }
        }

        if ( enableOnStart ) StartGenerate();
    }

    protected virtual IEnumerator SpawnObjects() {
        while ( true ) {
            DestroyFarObjects();

            // With limit 6, 3 entries in CharLife.charlifes and quality level 2, this gives
            // 6-3-1+2 = 4 spawn attempts; a zero or negative result skips the loop entirely.
            int spawnNumber = limit - CharLife.charlifes.Count - 1 + QualitySettings.GetQualityLevel();
            Camera cam = Camera.main;
            if ( cam == null )
                cam = Camera.main;
            // Without a main camera the loop waits 0.1 s and retries rather than stopping.
            if ( cam == null ) {
                yield return new WaitForSeconds( 0.1f );
                continue;
            }
            Vector3 cameraPosition = cam.transform.position;

            for ( int i = 0; i < spawnNumber; i++ ) {
                Transform point = null;

                // An attempt spawns nothing if no edge point is found, the point is near and
                // visible, or the space is occupied; 0.1 s separates attempts either way.
                if ( GetSpawnPoint( cam, spawnDistance, out point, cameraPosition ) ) {
                    Transform newObj = SpawnNewObject( point );

                    // Subscribers are notified before the new NPC is snapped to the ground.
                    if ( NPCEventMaster.Instance.OnNPCSpawned != null )
                        NPCEventMaster.Instance.OnNPCSpawned( newObj.GetComponent<CharLife>() );

                    Vector3 positionAligned;
                    if ( Align( newObj, out positionAligned ) )
                        newObj.position = positionAligned;
                }
                yield return new WaitForSeconds( 0.1f );
            }

            yield return new WaitForSeconds( spawnInterval );
        }
    }

    void DestroyFarObjects() {

        if ( Camera.main == null )
            return;

        // Removing an entry shifts later ones down, so i is decremented to re-check the same
        // index; null entries are objects already destroyed.
        for ( int i = 0; i < spawnedObjects.Count; i++ ) {

            if ( spawnedObjects[ i ] == null ) {
                spawnedObjects.RemoveAt( i );
                i--;
                continue;
            }

            // With the defaults of 100 and 120 there is a 20-unit margin between the spawn radius
            // and the removal radius.
            if ( Vector3.Distance( spawnedObjects[ i ].position, Camera.main.transform.position ) > destroyDistance ) {
                if ( spawnedObjects[ i ] != null )
                    Destroy( spawnedObjects[ i ].gameObject );

                spawnedObjects.RemoveAt( i );
                i--;
            }
        }
    }

    protected virtual Transform SpawnNewObject( Vector3 position, Quaternion rotation ) {
        Transform prefab = NpcAsset.Instance.GetRandomNpc( NpcTypes.NpcType.footPassangers );
        Transform newObj = Instantiate( prefab, position, rotation );
        spawnedObjects.Add( newObj );

        return newObj;
    }

    protected virtual Transform SpawnNewObject( Transform point ) {

        Transform prefab;
        // These are two independent draws: with the defaults 0.4 and 0.2, criminals come out 40%
        // of the time, cops 0.6×0.6 = 36%, and ordinary pedestrians the remaining 24%. Within the
        // criminal branch, Range(0,100) yields 0..99, so 51 of 100 values pick
        // footPassangersAggressive.
        if ( Random.value < _criminalLevel ) {
            prefab = NpcAsset.Instance.GetRandomNpc( Random.Range( 0, 100 ) <= 50 ? NpcTypes.NpcType.footPassangersAggressive : NpcTypes.NpcType.footWaliker );
        }
        else
        if ( Random.value < _criminalLevel + _copsLevel ) {
            prefab = NpcAsset.Instance.GetRandomNpc( NpcTypes.NpcType.cops );
        }
        else
            prefab = NpcAsset.Instance.GetRandomNpc( NpcTypes.NpcType.footPassangers );

        Transform newObj = Instantiate( prefab, point.position, point.rotation );
        spawnedObjects.Add( newObj );

        return newObj;
    }

	/// <summary>
	/// Puts an NPC created elsewhere under the same distance culling.
	/// </summary>
	public void AddExternalNPC( Transform npc ) {
		spawnedObjects.Add( npc );
	}

	protected bool GetSpawnPoint( Camera relativeTo, float radius, out Transform spawnPoint, Vector3 cameraPosition ) {

		pointsToSpawn.Clear();

		spawnPoint = null;

		if ( Camera.main == null )
			return false;

		Vector3 point;
		Vector3 direction;

		// This temporary object carries the candidate position and rotation and is destroyed after
		// 0.2 s, so the returned transform is for immediate use only.
		GameObject go = new GameObject();
		Destroy( go, 0.2f );

		// Point on navmesh
		if ( StaticDrivingByRoadsPathBuilder.GetPointOnNavMeshEdge( Camera.main.transform.position + Camera.main.transform.forward * spawnDistance, spawnDistance, out point, out direction, _areaMask ) ) {
			go.transform.position = point + direction * _distFromAreaEdge;
			go.transform.right = -direction;
		}
		else
			return false;

		// The list is cleared at the start and gets at most one candidate per call, so the random
		// pick below returns that candidate.
		if ( Vector3.Distance( cameraPosition, go.transform.position ) < spawnDistance && CheckVisibility( relativeTo, go.transform, cameraPosition ) )
			pointsToSpawn.Add( go.transform );

		if ( pointsToSpawn.Count > 0 ) {
			spawnPoint = pointsToSpawn[ Random.Range( 0, pointsToSpawn.Count ) ];

			if ( CheckSpaceIsFree( spawnPoint.position ) )
				return true;
		}

		return false;
	}

	protected bool CheckSpaceIsFree( Vector3 targetPoint ) {
		// A true result from either GTAUtility check, using radius 5 against cars and then
		// characters, makes the point count as occupied.
		if ( GTAUtility.CheckSpaceIsFree( targetPoint, 5, RCC_CarControllerV3.listCarControllers ) )
			return false;
		if ( GTAUtility.CheckSpaceIsFree( targetPoint, 5, CharLife.charls ) )
			return false;
		return true;
	}



	/// <summary>
	/// Returns true when the point is outside the viewport, or inside it but farther than half of
	/// spawnDistance (50 by default), or inside it with the line of sight blocked by a non-trigger
	/// collider. It returns false only for a near, unobstructed point in view.
	/// </summary>
	protected bool CheckVisibility( Camera cam, Transform point, Vector3 cameraPosition ) {

		bool inView = GTAUtility.TransformInViewport( point, cam );

		if ( !inView )
			return true;

		Vector3 offset = point.position - cameraPosition;
		bool isFar = offset.sqrMagnitude > spawnDistance * 0.5f * ( spawnDistance * 0.5f );


		if ( inView ) {
			if ( isFar )
				return true;
		}

		// Reached only for near points in view, since the earlier returns handle all other cases.
		bool blocked = Physics.Linecast( cameraPosition, point.position, ~0, QueryTriggerInteraction.Ignore );

		if ( inView ) {
			if ( blocked )
				return true;
		}

		return false;
	}

	protected bool Align( Transform t, out Vector3 newPosition ) {
        newPosition = t.position;

        RaycastHit hit;
        // Casts up to 3 units straight down; with no hit the position is left unchanged.
        if (Physics.Raycast(t.position, Vector3.down, out hit, 3))
        {
            newPosition = hit.point;
            return true;
        }

        return false;
    }

    public virtual void StartGenerate() {
        // Stopping the running coroutine first keeps repeated calls from running two spawn loops.
        if ( _spawnRoutine != null )
            StopCoroutine( _spawnRoutine );

        _spawnRoutine = StartCoroutine(SpawnObjects());
    }

    public virtual void StopGenerate() {
        if ( _spawnRoutine != null )
            StopCoroutine( _spawnRoutine );
        _spawnRoutine = null;
    }
}
