/*
 * Runs a kill-enemies quest step. It waits until the player is within _distanceSpawnEnemies,
 * spawns the configured enemies around itself, orders them to attack once the player is within
 * _distanceAttake, and completes the parent BaseQuest when none remain. Update runs on a
 * one-second throttle, and its attack and completion checks run only after SpawnBots has created
 * _enems. The step's own map marker is red while waiting and is removed at spawn; each enemy gets
 * its own red marker and arrow.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class KillEnemiesJob : MonoBehaviour {

	/// <summary>
	/// Before spawning, this sums the configured counts (items of 2 and 3 give 5). Afterwards it
	/// counts tracked enemies that still exist and have a CharLife with positive health.
	/// </summary>
	public int CountEnemes {
		get {
			if ( _enems != null ) {
				int count = 0;
				foreach ( Transform t in _enems ) {
					if ( t != null && t.GetComponent<CharLife>() ) {
						CharLife cl = t.GetComponent<CharLife>();
						if ( cl.currentHealth > 0 )
							count++;
					}
				}
				return count;
			}
			int countEn = 0;
			foreach ( EnemyItem enemyItem in enemies ) {
				countEn += enemyItem.count;
			}

			return countEn;
		}
	}

	[SerializeField]
	List<EnemyItem> enemies;
	[SerializeField]
	public UnityEvent _OnSpawnAllEnemies;

	List<Transform> _enems;

	Transform _player;

	BaseQuest _bq;

	bool _init;

	[SerializeField]
	public float _radiuseRandomSpawn = 5f;
	[SerializeField]
	public float _distanceAttake = 20f;
	[SerializeField]
	public float _distanceSpawnEnemies = 100f;

	[SerializeField]
	bool ifKillAllFinish = true;

	/// <summary>
	/// _tStamp and _intrv limit Update to at most one pass per second.
	/// </summary>
	float _tStamp = 0;
	float _intrv = 1f;


	/// <summary>
	/// Stays true until the player first comes within _distanceSpawnEnemies, so spawning happens
	/// only once.
	/// </summary>
	bool _waitMainCharacters = true;

	void Start () {
		_bq = GetComponentInParent<BaseQuest>();
		// The player is found by the Player tag; Update repeats the lookup while none exists.
		if ( _player == null && GameObject.FindGameObjectWithTag( "Player" ) != null )
			_player = GameObject.FindGameObjectWithTag( "Player" ).transform;

		if ( GetComponent<IndicateObjOnMap>() )
			GetComponent<IndicateObjOnMap>().Color = Color.red;
		else
			gameObject.AddComponent<IndicateObjOnMap>().Color = Color.red;
	}
	
	// Update is called once per frame
	void Update () {
		if ( Time.time < _tStamp + _intrv )
			return;

		_tStamp = Time.time;

		// A newly found player resets _init so the enemies are ordered to attack the new
		// transform.
		if ( _player == null && GameObject.FindGameObjectWithTag( "Player" ) != null ) {
			_player = GameObject.FindGameObjectWithTag( "Player" ).transform;
			_init = false;
		}

		if ( _player != null ) {
			if (_waitMainCharacters ) {
				// Squared distances avoid a square root: the default 100 is compared as 10000.
				if ( ( transform.position - _player.position ).sqrMagnitude <= _distanceSpawnEnemies * _distanceSpawnEnemies ) {
					_waitMainCharacters = false;
					SpawnBots();

					GetComponent<IndicateObjOnMap>().Color = Color.green;
					// The step's own marker is removed once its enemies exist.
					Destroy( GetComponent<IndicateObjOnMap>() );
					return;
				}
				else {
					return;
				}

			}

			if ( !_init ) {
				// The attack order is issued once, to every enemy still holding an AICharacter,
				// when the player comes within _distanceAttake (20 by default).
				if ( ( transform.position - _player.position ).sqrMagnitude < _distanceAttake * _distanceAttake ) {
					for ( int i = 0; i < _enems.Count; i++ ) {
						if ( _enems[ i ] && _enems[ i ].GetComponent<AICharacter>() )
							_enems[ i ].GetComponent<AICharacter>().Attack( _player );
					}

					_init = true;
				}
			}
		}

		if ( _enems == null )
			return;

		// Destroyed entries and entries without an AICharacter drop out, so the list shrinks as
		// enemies are defeated.
		for ( int i = 0; i < _enems.Count; i++ ) {
			if ( _enems[ i ] == null )
				_enems.RemoveAt( i );
			else
			if ( _enems[ i ].GetComponent<AICharacter>() == null )
				_enems.RemoveAt( i );
		}

		

		// With ifKillAllFinish off, this component never completes the quest itself.
		if ( !ifKillAllFinish )
			return;

		// If no enemies are configured, the list is empty after spawning and the quest completes
		// at once.
		if ( _enems.Count <= 0 )
			_bq.Completed( true );
	}

	private void OnDestroy() {
		if ( _enems != null ) {
			for ( int i = 0; i < _enems.Count; i++ ) {
				// Enemies that remain are removed three seconds after this component is destroyed.
				if ( _enems[ i ] != null )
					Destroy( _enems[ i ].gameObject, 3f );
			}
		}
	}

	void SpawnBots() {
		_enems = new List<Transform>();
		int enemiesFounded = 0;
		// enemiesFounded only offsets the loop bounds; each item still spawns exactly its count.
		foreach ( EnemyItem enemyItem in enemies ) {
			
			int enemyItemCount = enemyItem.count;

			// Random items pick any NPC of npcType, and the others use the prefab named by
			// keyName. Both place the enemy within ±_radiuseRandomSpawn on x and z around this
			// object and send it to a second random point in the same square.
			if ( enemyItem.isRandom ) {
				


				for ( int i = enemiesFounded; i < enemiesFounded + enemyItemCount; i++ ) {
					Transform t = Instantiate( NpcAsset.Instance.GetRandomNpc( enemyItem.npcType ), transform.position + Vector3.forward * Random.Range( -_radiuseRandomSpawn, _radiuseRandomSpawn ) + Vector3.right * Random.Range( -_radiuseRandomSpawn, _radiuseRandomSpawn ), Quaternion.identity );

					t.gameObject.AddComponent<TargetArrowNPC>().type = JoinArrow.ColorArrow.RED;

					t.GetComponent<AICharacter>().Follow(transform.position + Vector3.forward * Random.Range( -_radiuseRandomSpawn, _radiuseRandomSpawn ) + Vector3.right * Random.Range( -_radiuseRandomSpawn, _radiuseRandomSpawn ) );

					if ( t.GetComponent<IndicateObjOnMap>() )
						t.GetComponent<IndicateObjOnMap>().Color = Color.red;
					else
						t.gameObject.AddComponent<IndicateObjOnMap>().Color = Color.red;
					_enems.Add( t );
				}

				enemiesFounded += enemyItemCount;
			}
			else {
				for ( int i = enemiesFounded; i < enemiesFounded + enemyItemCount; i++ ) {
					Transform t = Instantiate( NpcAsset.Instance.GetExactNpc( enemyItem.keyName ), transform.position + Vector3.forward * Random.Range( -_radiuseRandomSpawn, _radiuseRandomSpawn ) + Vector3.right * Random.Range( -_radiuseRandomSpawn, _radiuseRandomSpawn ), Quaternion.identity );

					t.gameObject.AddComponent<TargetArrowNPC>().type = JoinArrow.ColorArrow.RED;

					t.GetComponent<AICharacter>().Follow( transform.position + Vector3.forward * Random.Range( -_radiuseRandomSpawn, _radiuseRandomSpawn ) + Vector3.right * Random.Range( -_radiuseRandomSpawn, _radiuseRandomSpawn ) );

					if ( t.GetComponent<IndicateObjOnMap>() )
						t.GetComponent<IndicateObjOnMap>().Color = Color.red;
					else
						t.gameObject.AddComponent<IndicateObjOnMap>().Color = Color.red;
					_enems.Add( t );
				}

				enemiesFounded += enemyItemCount;
			}
		}

		// Listeners run after every configured enemy has been created.
		_OnSpawnAllEnemies.Invoke();
	}
}
