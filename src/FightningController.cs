/*
 * Keeps the list of enemies for the character it is attached to and chooses the current target.
 * Enemies come from the NPC damage event: a character hit by this one is added and also becomes
 * the current enemy, and a character that hits this one is added too. Enemies are removed when
 * they die, are destroyed or move beyond _farDistance. Each FixedUpdate picks the nearest
 * remaining enemy when no current enemy is set, and also records whether any living character
 * outside a car is within 2 units. Event subscriptions are made in Awake and removed in OnDestroy.
 */
using Zendevan_VirtualJoystick;
using GTA_MapGenerator;
using Leguar.TotalJSON;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

/// <summary>
/// Класс отслеживает врагов персонажа и выбирает текущую цель
/// </summary>
public class FightningController : MonoBehaviour 
{
    static FightningController _instance;
    Transform _transform;
    GTAThirdPersonCharacter _tpc;
    CharLife _charLife;
    List<GTAThirdPersonCharacter> _enemies = new List<GTAThirdPersonCharacter>();
    [SerializeField] float _farDistance, _nearDistance, _maxActiveEnemies;
    bool _possibleTarget;
    GTAThirdPersonCharacter _currentEnemy;
    public float MaxActiveEnemies {  get { return _maxActiveEnemies; } }
    public bool PossibleTarget { get { return _possibleTarget; } }
    public List<GTAThirdPersonCharacter> Enemies { get { return _enemies; } }
    public GTAThirdPersonCharacter CurrentEnemy { get { return _currentEnemy; } }
    public static FightningController Instance
    {
        // The first lookup result is cached; if no instance is found, the search runs again on the
        // next access.
        get { if (_instance == null) _instance = FindObjectOfType<FightningController>(); return _instance; }
    }

    private void Awake()
    {
        InitialiazeComponents();
        SubscribeOnEvents();
    }
    private void FixedUpdate()
    {
        // This is computed before the empty-list return so it updates even when there are no
        // enemies.
        _possibleTarget = FindPossibleTarget();
        if (_enemies.Count == 0) return;
        // Stale and distant entries are dropped first, so the nearest enemy is chosen only from
        // those in range.
        CheckEnemiesList();
        if (_currentEnemy == null)
            _currentEnemy = GetNearEnemy();
    }
    private void OnDestroy() => UnsubscribeFromEvents();
    void InitialiazeComponents()
    {
        _transform = transform;
        _tpc = GetComponent<GTAThirdPersonCharacter>();
        _charLife = GetComponent<CharLife>();
    }
    void SubscribeOnEvents()
    {
        NPCEventMaster.Instance.OnNPCDied += OnNPCDied;
        NPCEventMaster.Instance.OnNPCDamaged += OnNPCDamaged;
    }
    void UnsubscribeFromEvents()
    {
        if (NPCEventMaster.Instance != null)
        {
            NPCEventMaster.Instance.OnNPCDied -= OnNPCDied;
            NPCEventMaster.Instance.OnNPCDamaged -= OnNPCDamaged;
        }
    }
    void OnNPCDamaged(CharLife charLife, GameObject source)//вызывается каждый раз когда NPCи получают дамаг
    {
        // The event fires for every NPC that takes damage. The damage source is mapped to a
        // character through its parents, and events involving neither this character as attacker
        // nor this character as victim are ignored.
        GTAThirdPersonCharacter tpc = source.GetComponentInParent<GTAThirdPersonCharacter>();
        if (tpc)
            if (tpc == _tpc)//если дамагер это игрок
            {
                GTAThirdPersonCharacter victim = charLife.GetComponent<GTAThirdPersonCharacter>(); //смотрим есть ли у цели компонент GTAThirdPersonCharacter
                if (victim) //значит цель становится врагом и текущей целью
                {
                    AddEnemy(victim);
                    _currentEnemy = victim;
                }
            }
            else if(charLife == _charLife)//если дамаг наносят этому персонажу, то добавляем дамагера в список врагов не смотря на дистанцию
                AddEnemy(tpc);

    }
    void OnNPCDied(CharLife deadLife)//если умирает персонаж из списка врагов то удаляем его
    {
        GTAThirdPersonCharacter deadCharacter = deadLife.GetComponent<GTAThirdPersonCharacter>();
        if (deadCharacter)
        {
            // The entry is matched by instance ID; the current target is cleared only if it was
            // the dead character.
            GTAThirdPersonCharacter del = _enemies.Find(x => x.GetInstanceID() == deadCharacter.GetInstanceID());
            if (del)
            {
                RemoveEnemy(del);
                if (_currentEnemy == deadCharacter) _currentEnemy = null;
            }
        }
    }
    GTAThirdPersonCharacter GetNearEnemy()
    {
        if (_enemies.Count == 0) return null;
        if (_enemies.Count == 1) return _enemies[0];//если враг один, то просто возвращаем его
        // The shared list is sorted in place, so the order seen through Enemies also changes.
        SortEnemiesByDistance(_enemies);
        if (_enemies[0] != null)
            return _enemies[0];
        return null;
    }
    void CheckEnemiesList()
    {
        // Removes entries that have been destroyed and those farther than _farDistance.
        for (int i = 0; i < _enemies.Count; i++)
        {
            if (_enemies[i] == null) //удаляем уже ненужных врагов
            {
                _enemies.RemoveAt(i);
            }
            else if (Vector3.Distance(transform.position, _enemies[i].transform.position) > _farDistance)
            {
                _enemies.RemoveAt(i);
            }
        }
    }
    void SortEnemiesByDistance(List<GTAThirdPersonCharacter> tList) => tList.Sort(SortEnemies);
    /// <summary>
    /// Only the closest _maxActiveEnemies entries count as active. For example, with a value of 2
    /// the enemies at indices 0 and 1 are active and index 2 is not. A character that is not in the
    /// list is reported as active.
    /// </summary>
    public bool IsActiveEnemy(GTAThirdPersonCharacter tpc)
    {
        SortEnemiesByDistance(_enemies);
        GTAThirdPersonCharacter enemy = _enemies.Find(x => x.GetInstanceID() == tpc.GetInstanceID());
        if (enemy != null)
            return _enemies.IndexOf(enemy) < _maxActiveEnemies;
        return true;
    }
    public void AddEnemy(GTAThirdPersonCharacter tpc)
    {
        // Find returns null when no entry has the same instance ID, so each character is added at
        // most once.
        if (!_enemies.Find(x => x.GetInstanceID() == tpc.GetInstanceID())) 
            _enemies.Add(tpc);
    }
    public void RemoveEnemy(GTAThirdPersonCharacter tpc) => _enemies.Remove(tpc);
    public void SetCurrentEnemy(GTAThirdPersonCharacter tpc) => _currentEnemy = tpc;
    bool FindPossibleTarget()
    {
        // Scans every CharLife for another living character within 2 units that has no
        // SitInCarController.
        foreach (var item in CharLife.charlifes)//не считать самого себя
            if (Vector3.Distance(transform.position, item.transform.position) < 2 && _charLife != item && !item.GetComponent<CharSitInCarController>() && item.CurrentHealth > 0)
                return true;
        return false;
    }
    int SortEnemies(GTAThirdPersonCharacter x, GTAThirdPersonCharacter y)
    {
        // The comparison sorts by ascending distance from this character; a null entry compares as
        // equal to anything.
        if (x == null || y == null) return 0;
        float xD = Vector3.Distance(_transform.position, x.transform.position);
        float yD = Vector3.Distance(_transform.position, y.transform.position);

        if (xD > yD) return 1;
        if (xD < yD) return -1;
        else return 0;
    }
}
