/*
 * A kill-enemies quest step. Polling once per second, it waits until the tagged player comes
 * within 100 units, then spawns the configured enemy groups around itself and tracks them. The
 * first time the player is within 20 units, every spawned AICharacter is ordered to attack. Each
 * later poll prunes tracked entries, and when none remain and _ifKillAllFinish is set, the step
 * reports success through OnEnd. The map marker is red from Start and is removed when spawning
 * begins. Leftover enemies are destroyed three seconds after this object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class EQI_KillEnemy : EventQuestItem
{
    #region Public Variables
    /// <summary>
    /// Before spawning, while _enems is still null, this returns the configured total by summing
    /// each EnemyItem count; for example, groups of 2 and 3 give 5. Afterwards it counts only
    /// spawned entries whose CharLife health is above 0.01. Destroyed objects and objects without
    /// CharLife add nothing.
    /// </summary>
    public int CountEnemes
    {
        get
        {
            if (_enems != null)
            {
                int result = 0;
                foreach (Transform item in _enems)
                {
                    if (item != null)
                    {
                        if (item.GetComponent<CharLife>())
                        {
                            var charLife = item.GetComponent<CharLife>();
                            if (charLife.currentHealth > 0.01f)
                                result++;
                        }
                            
                    }
                }
                return result;
            }
            else
            {
                int result = 0;
                foreach (var item in _enemies)
                {
                    result += item.count;
                }
                return result;
            }
        }
    }

    

    #endregion

    #region Private Variables
    [SerializeField]
    private List<EnemyItem> _enemies;

    /// <summary>
    /// Holds the spawned enemy transforms. It stays null until SpawnBots runs, and Update relies on
    /// that to skip pruning and the finish check while it waits.
    /// </summary>
    private List<Transform> _enems;

    [SerializeField]
    private float _spawnRange=3;

    [SerializeField]
    private bool _ifKillAllFinish=true;

    [SerializeField]
    public UnityEvent _OnSpawnAllEnemies;

    private Transform _player;

    private bool _init;

    /// <summary>
    /// _tStamp and _intrv throttle Update, so its body runs at most once per second of game time.
    /// </summary>
    private float _tStamp;
    private float _intrv = 1;

    /// <summary>
    /// True until the player first comes within 100 units. It is cleared before SpawnBots is
    /// called, so spawning happens only once.
    /// </summary>
    private bool _waitMainCharacters=true;

    #endregion

    #region MonoBehaviour Callbacks

    void Start()
    {
        if (_player == null)
        {
            if (GameObject.FindGameObjectWithTag("Player") != null)
                _player = GameObject.FindGameObjectWithTag("Player").transform;
        }
        // Makes sure a map marker exists, so the quest point shows red before the player arrives.
        if (!GetComponent<IndicateObjOnMap>())
            gameObject.AddComponent<IndicateObjOnMap>().Color = Color.red;
        else
            GetComponent<IndicateObjOnMap>().Color = Color.red;
    }

    void Update()
    {
        
        if (Time.time < _tStamp + _intrv) return;
        _tStamp = Time.time;
        if (_player == null)
        {
            
            if (GameObject.FindGameObjectWithTag("Player") != null)
            {
                _player = GameObject.FindGameObjectWithTag("Player").transform;
                // Finding a new player object resets _init, so the attack order is issued again
                // for that player.
                _init = false;
            }
        }
        if (_player != null)
        {
            if (_waitMainCharacters)
            {
                if ((transform.position - _player.position).magnitude <= 100)
                {
                    _waitMainCharacters = false;
                    SpawnBots();
                    GetComponent<IndicateObjOnMap>().Color = Color.green;
                    Destroy(GetComponent<IndicateObjOnMap>());
                }
                // Returns on every waiting poll, including the one that spawns. Pruning and the
                // finish check therefore start on the following poll.
                return;
            }
            else
            {
                if (!_init)
                {
                    // The attack order goes out on the first poll with the player inside 20 units.
                    // After that, _init stays true until another player object is found.
                    if (Vector3.Distance(_player.position, transform.position) < 20)
                    {
                        for (int i = 0; i < _enems.Count; i++)
                        {
                            if (_enems[i])
                            {
                                if (_enems[i].GetComponent<AICharacter>())
                                    _enems[i].GetComponent<AICharacter>().Attack(_player);
                            }
                        }
                        _init = true;
                    }
                }
                
            }
             
        }

        if (_enems == null) return;
        // Drops entries whose object was destroyed or no longer has an AICharacter, counting them
        // as killed.
        for ( int i=0;i<_enems.Count;i++)
        {
            if(_enems[i] == null)
                _enems.RemoveAt(i);
            else
            {
                if(_enems[i].GetComponent<AICharacter>()==null)
                    _enems.RemoveAt(i);
            }
        }

        if (_ifKillAllFinish)
        {
            // An empty tracked list ends the step with success. With _ifKillAllFinish off, this
            // check never ends it.
            if (_enems.Count<=0)
            {
                OnEnd(true);
            }
        }
    }

    void OnDestroy()
    {
        if (_enems != null)
        {
            for (int i = 0; i < _enems.Count; i++)
            {
                // Each spawned enemy still present is destroyed three seconds after this quest
                // item.
                if (_enems[i] != null)
                    Destroy(_enems[i].gameObject, 3);
            }
        }
    }
    #endregion
    #region Misc Methods

    /// <summary>
    /// Spawns each EnemyItem's count of NPCs, using a random NPC of its npcType or the exact
    /// keyName NPC. Each one appears at a random X and Z offset of up to _spawnRange and is sent to
    /// follow another random point in the same square. Every NPC gets a red target arrow and a red
    /// map marker and is added to _enems, and _OnSpawnAllEnemies fires after all groups. Example:
    /// with _spawnRange 3, an NPC lands anywhere from -3 to +3 units on both axes.
    /// </summary>
    private void SpawnBots()
    {
        int sum = 0;
        foreach (var item in _enemies)
        {
            sum += item.count;
        }

        _enems = new List<Transform>();

        int argInd = 0;
        foreach (var item in _enemies)
        {
            int argCount = item.count;
            if (item.isRandom)
            {
                for (int i = argInd; i < argInd + argCount; i++)
                {
                    Transform newNPC = Instantiate(NpcAsset.Instance.GetRandomNpc(item.npcType), transform.position + Vector3.forward * UnityEngine.Random.Range(-_spawnRange, _spawnRange) + Vector3.right * UnityEngine.Random.Range(-_spawnRange, _spawnRange), new Quaternion());
                    newNPC.gameObject.AddComponent<TargetArrowNPC>().type = JoinArrow.ColorArrow.RED;
                    newNPC.GetComponent<AICharacter>().Follow(transform.position + Vector3.forward * UnityEngine.Random.Range(-_spawnRange, _spawnRange) + Vector3.right * UnityEngine.Random.Range(-_spawnRange, _spawnRange));
                    if (newNPC.GetComponent<IndicateObjOnMap>())
                        newNPC.GetComponent<IndicateObjOnMap>().Color = Color.red;
                    else
                        newNPC.gameObject.AddComponent<IndicateObjOnMap>().Color = Color.red;
                    _enems.Add(newNPC);
                }
                argInd = argInd + argCount;
            }
            else
            {
                for (int i = argInd; i < argInd + argCount; i++)
                {
                    Transform newNPC = Instantiate(NpcAsset.Instance.GetExactNpc(item.keyName), transform.position + Vector3.forward * UnityEngine.Random.Range(-_spawnRange, _spawnRange) + Vector3.right * UnityEngine.Random.Range(-_spawnRange, _spawnRange), new Quaternion());
                    newNPC.gameObject.AddComponent<TargetArrowNPC>().type = JoinArrow.ColorArrow.RED;
                    newNPC.GetComponent<AICharacter>().Follow(transform.position + Vector3.forward * UnityEngine.Random.Range(-_spawnRange, _spawnRange) + Vector3.right * UnityEngine.Random.Range(-_spawnRange, _spawnRange));
                    if (newNPC.GetComponent<IndicateObjOnMap>())
                        newNPC.GetComponent<IndicateObjOnMap>().Color = Color.red;
                    else
                        newNPC.gameObject.AddComponent<IndicateObjOnMap>().Color = Color.red;
                    _enems.Add(newNPC);
                }
                argInd = argInd + argCount;
            }
        }

        _OnSpawnAllEnemies.Invoke();
        
    }

    protected void OnEnd(bool result)
    {
        base.OnEnd(result);
    }
    #endregion
}
