using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class is using for determining object able to be pick up and getting it position for going to it
/// </summary>
public class PickableObject : MonoBehaviour 
{
    /// <summary>
    /// Shared registry of enabled pickables; disabled ones are removed and null slots are reused.
    /// </summary>
    public static List<PickableObject> listOfPickableObjects = new List<PickableObject>();

    /// <summary>
    /// Default lowers a held object by 0.1 units.
    /// </summary>
    [SerializeField] private  Vector3       _offset = new Vector3(0.0f, -0.1f, 0.0f);
    private  Collider             _collider;
    private  Transform          _positionToPickUp;
    [SerializeField]
    private  bool _isPivotInCenter = false;

    /// <summary>
    /// Offset for object when character's picking and holding it. For exemple: box.
    /// </summary>
    public  Vector3         Offset
    {
        get { return _offset; }
        set { _offset = value; }
    }
    /// <summary>
    /// Main collider for which the object's position is check, when you going to interact with it.   
    /// </summary>
    public Collider      MainCollider
    {
        get { return _collider; }
    }
    /// <summary>
    /// Point where character moves to, when he starts an interaction with object (push, pick, pull)
    /// </summary>
    public Transform    PositionToPickUp
    {
        get { return _positionToPickUp; }
    }
    /// <summary>
    /// Does object has pivot in exactly center of it's model
    /// </summary>
    public bool IsPivotInCenter
    {
        get { return _isPivotInCenter; }
        set { _isPivotInCenter = value; }
    }

    void Awake()
    {
        // Each instance makes its own child transform as the approach point; CharPickingUpObject
        // moves it later.
        GameObject newGameObj = new GameObject("pickUpPosition");
        _positionToPickUp = newGameObj.transform;
        _positionToPickUp.SetParent(transform);
        // Takes the first child collider as the main one.
        _collider = GetComponentInChildren<Collider>();
    }

    void OnDisable()
    {
        if (listOfPickableObjects.Contains(GetComponent<PickableObject>()))
            listOfPickableObjects.Remove(GetComponent<PickableObject>());
    }
    void OnEnable()
    {
        // Fills a destroyed object's slot first, so the list does not keep growing with null
        // entries.
        if (!listOfPickableObjects.Contains(GetComponent<PickableObject>()))
        {
            bool isSucced = false;
            //try to replace 
            for(int i=0; i <listOfPickableObjects.Count; i++)
            {
                if (listOfPickableObjects[i] == null)
                {
                    listOfPickableObjects[i] = GetComponent<PickableObject>();
                    isSucced = true;
                    break;
                }
            }

            //if no free space just Add
            if(!isSucced)
                listOfPickableObjects.Add(GetComponent<PickableObject>());
        }
    }

    /// <summary>
    /// Returns the first registered object within the radius in list order, not the nearest, or
    /// null when none is in range.
    /// </summary>
    public static Transform CompareDistanceToPickableObjects(Vector3 point, float radiuse)
    {
        int count = listOfPickableObjects.Count;
        for (int i = 0; i < count; i++)
        {
            if (listOfPickableObjects[i] != null)
            {
                if (listOfPickableObjects[i].IsPivotInCenter)
                {
                    // Squared distances avoid a square root; a radius of 2 compares against 4.
                    if ((point - listOfPickableObjects[i].transform.position).sqrMagnitude < radiuse * radiuse)
                        return listOfPickableObjects[i].transform;
                }
                else
                {
                    // Off-centre pivots are measured from their first child collider's bounds
                    // centre.
                    Vector3 dir = (point) - (listOfPickableObjects[i].gameObject.GetComponentInChildren<Collider>().bounds.center);
                    if ((dir).sqrMagnitude < radiuse*radiuse)
                        return listOfPickableObjects[i].transform;
                }
            }
        }
        return null;
    }
}
