/*
 * Drives a trail of waypoint children that guides the hero along a path. On enable it can add
 * extra points by cloning the first child along each segment between consecutive children, and
 * then it hides all points. Once the hero reaches _startPoint, Update activates and starts
 * emitting on the children that are close and on screen, and stops emission on the rest. Reaching
 * the last child fires onClosePoint once and can complete the scene's BaseQuest. The hero is
 * looked up again by the Player tag whenever the character changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class QuestTrackDown : MonoBehaviour
{
    [Serializable]
    public class EventEnterPoint : UnityEvent<Transform> { }

    [SerializeField] private Transform _startPoint;

    private const string _tagPlayer = "Player";

    private RunningToPath _runningToPath;
    private Transform _hero;
    private bool _isClosePoint = false;
    private bool _isCloseStartPoint = false;
    /// <summary>
    /// This is the largest random jitter on each axis for every filler point.
    /// </summary>
    [SerializeField] private float _radomPositionDelta = 0.2f;
    [SerializeField] private bool _questFinishWithOnPoint = true;
    [SerializeField] private float _visibleDistance = 7f;
    [SerializeField] private float _closePathDistance = 1f;
    [SerializeField] private bool _fillPath = true;
    /// <summary>
    /// This is the spacing between filler points along a segment. It divides the segment length, so
    /// it must be positive.
    /// </summary>
    [SerializeField] private float _fillPointRange = 0.8f;
    public EventEnterPoint onClosePoint = new EventEnterPoint();

    void Start()
    {
        OnIDChange();
    }

    #region Calback binds
    private void OnEnable()
    {
        GTAQuestSystem.OnQuestCompleted += QuestComplete;
        MainCharacter.StaticParams.onCharChanged += OnIDChange;

        var elements = new List<Transform>();

        if (_fillPath)
        {
            // The first child is the template for every filler. Each copy has its emitter sizes
            // halved.
            var ex = transform.GetChild(0);
            var fillers = new List<GameObject>();
            // For each segment from child i to child i+1, fillers are placed every _fillPointRange
            // from the pivot. For example, a 2.0 segment with a range of 0.8 gives distance 2.5,
            // so a = 0, 1, 2 places points at 0, 0.8 and 1.6.
            for (int i = 0; i < transform.childCount - 1; i++)
            {
                var pivot = transform.GetChild(i);
                var target = transform.GetChild(i + 1);
                // elements records the intended child order: each segment's two endpoints,
                // followed by that segment's fillers.
                elements.Add(transform.GetChild(i));
                elements.Add(transform.GetChild(i + 1));
                var distance = Vector3.Distance(target.position, pivot.position) / _fillPointRange;
                var ray = new Ray(pivot.position, target.position - pivot.position);

                for (int a = 0; a < distance; a++)
                {
                    var pos = ray.GetPoint(a * _fillPointRange);
                    pos.x = pos.x + UnityEngine.Random.Range(-_radomPositionDelta, _radomPositionDelta);
                    pos.y = pos.y + UnityEngine.Random.Range(-_radomPositionDelta, _radomPositionDelta);
                    pos.z = pos.z + UnityEngine.Random.Range(-_radomPositionDelta, _radomPositionDelta);
                    // Fillers are created without a parent and are parented only after the loop.
                    // This keeps childCount and the GetChild indices fixed while iterating.
                    var newObj = GameObject.Instantiate(ex.gameObject, pos, ex.transform.rotation, null);
                    var elp = newObj.GetComponent<EllipsoidParticleEmitter>();
                    elp.minSize = elp.minSize / 2;
                    elp.maxSize = elp.maxSize / 2;

                    fillers.Add(newObj);
                    elements.Add(newObj.transform);
                }
            }
            var last = transform.GetChild(transform.childCount - 1);
            elements.Add(last);

            foreach (var item in fillers)
            {
                item.transform.SetParent(transform);
            }
            // Reorders the children to follow elements, so that each segment's fillers sit among
            // that segment's points when Update walks them.
            var size = elements.Count;
            for (int i = 0; i < size; i++)
            {
                elements[i].SetSiblingIndex(i);
            }
        }
        // Every point starts hidden. Update shows points only after the hero has reached the start
        // point.
        DisableAllPoints();
    }

    private void OnDisable()
    {
        GTAQuestSystem.OnQuestCompleted -= QuestComplete;
        MainCharacter.StaticParams.onCharChanged -= OnIDChange;
    }
    #endregion

    private void Update()
    {
        // 1.25 is a squared distance, so the start point triggers within about 1.12 units. The
        // start point is then hidden and this check never runs again.
        if (!_isCloseStartPoint)
            if ((_startPoint.position - _hero.position).sqrMagnitude <= 1.25f)
            {
                _isCloseStartPoint = true;
                _startPoint.gameObject.SetActive(false);
            }

        if (!_isCloseStartPoint)
            return;

        // Each frame walks every child. Children within _visibleDistance and on screen are
        // activated and emit; the others only stop emitting.
        var size = transform.childCount;
        for (int i = 0; i < size; i++)
        {
            var child = transform.GetChild(i);
            var sqrDist = (child.position - _hero.position).sqrMagnitude;
            // Every child, including the generated fillers, is expected to carry an
            // EllipsoidParticleEmitter.
            var emitter = child.GetComponent<EllipsoidParticleEmitter>();
            if (sqrDist <= _visibleDistance * _visibleDistance && IsVisiblePoint(child))
            {
                var obj = child.gameObject;
                if (IsVisiblePoint(child))
                {
                    if (!obj.activeSelf)
                        obj.SetActive(true);
                    if (!emitter.emit)
                        emitter.emit = true;
                }

                // Only the last child counts as the goal. It must also be in range and on screen,
                // and _isClosePoint makes the event and the quest completion fire only once.
                if (!_isClosePoint && i == size - 1 && sqrDist <= _closePathDistance * _closePathDistance)
                {
                    _isClosePoint = true;
                    onClosePoint.Invoke(child);
                    if (_questFinishWithOnPoint)
                        FindObjectOfType<BaseQuest>().Completed(true);
                }
            }
            else
            {
                // Out-of-range children stop emitting but stay active. Children that were never
                // activated are left alone.
                var obj = child.gameObject;
                if (obj.activeSelf)
                    emitter.emit = false;
            }
        }
    }

    /// <summary>
    /// Viewport coordinates run from 0 to 1 across the main camera, and z &gt; 0 excludes points
    /// behind it. The comparisons are strict, so points exactly on an edge count as off-screen.
    /// </summary>
    private bool IsVisiblePoint(Transform point)
    {
        var posInScreen = Camera.main.WorldToViewportPoint(point.position);
        if (posInScreen.z > 0 &&
            posInScreen.x > 0 && posInScreen.x < 1 &&
            posInScreen.y > 0 && posInScreen.y < 1)
            return true;
        else
            return false;
    }

    #region Calbacks
    private void OnIDChange()
    {
        // A Player-tagged object must exist here. Update reads _hero every frame, so Start and
        // each character change refresh it.
        _hero = GameObject.FindGameObjectWithTag(_tagPlayer).transform;
    }

    private void QuestComplete(bool result)
    {
        Destroy(_runningToPath);
    }
    #endregion

    private void DisableAllPoints()
    {
        var size = transform.childCount;
        for (int i = 0; i < size; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }
}
