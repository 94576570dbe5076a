/*
 * Holds a vehicle's seat and door anchors and the character currently driving it. At Start it
 * fills any unassigned anchor with a generated child point and records the height from the seat to
 * the top of the largest renderer's bounds. Clearing the driver zeroes the steering, gas and brake
 * axes on the parent GTAVehicleAdapter, and enabling, disabling or destroying this component is
 * passed on to the driver's GameObject.
 */
using UnityEngine;

public class CarSeatsSystem : MonoBehaviour {

    [SerializeField]
    private Transform _driverEnterPoint;
    [SerializeField]
    private Transform _driverPassangerEnterPoint;
    [SerializeField]
    private Transform _driverSeatPlace;
    [SerializeField]
    private CarInteractiveDoor _driverDoor;
    [SerializeField]
    private CarInteractiveDoor _driverPassangerDoor;
    /// <summary>
    /// Written only by RecalcDistDriverSitPlaseToRoof during Start, so it reads 0 until Start has
    /// found a renderer with positive volume.
    /// </summary>
    private float _distDriverSitPlaseToRoof;

    private Transform _humanDriver;

    /// <summary>
    /// Stays true unless Start has to generate the seat point, which sets it to false.
    /// </summary>
    private bool _isCharVisible = true;
    public Transform DriverEnterPoint
    {
        get { return _driverEnterPoint; }
    }
    public Transform DriverPassangerEnterPoint
    {
        get { return _driverPassangerEnterPoint; }
    }
    public Transform DriverSeatPlace
    {
        get { return _driverSeatPlace; }
    }
    public CarInteractiveDoor DriverDoor
    {
        get { return _driverDoor; }
    }
    public CarInteractiveDoor DriverPassangerDoor
    {
        get { return _driverPassangerDoor; }
    }
    
    public bool IsCharVisible
    {
        get { return _isCharVisible; }
    }
    public float DistDriverSitPlaseToRoof
    {
        get { return _distDriverSitPlaseToRoof; }
    }

    /// <summary>
    /// A zero-size Bounds gives 0, so the first renderer with any positive volume replaces the
    /// initial empty bounds in Start.
    /// </summary>
    private float GetBoundsVolume(Bounds bounds)
    {
        return bounds.size.x * bounds.size.y * bounds.size.z;

    }

    /// <summary>
    /// Gets or sets HumanDriver; clearing it resets the vehicle axes.
    /// </summary>
    public Transform HumanDriver
    {
        get {return _humanDriver;}
        // Needs a GTAVehicleAdapter on this object or one of its parents when the value is null,
        // because the three axis writes look it up each time.
        set
        {
            _humanDriver = value;
            // Zeroing all three axes leaves a driverless car with no steering, gas or brake input
            // for the adapter to pass on.
            if (_humanDriver == null)
            {
                GetComponentInParent<GTAVehicleAdapter>().HorizontalAxis = 0;
                GetComponentInParent<GTAVehicleAdapter>().VerticalAxis = 0;
                GetComponentInParent<GTAVehicleAdapter>().BrakeAxis = 0;
            }
        }
    }
    /// <summary>
    /// Vertical offset from the seat up to the bounds center, plus the full bounds height rather
    /// than half of it; e.g. center y 1.0, seat y 0.5, height 1.6 gives 0.5 + 1.6 = 2.1.
    /// </summary>
    private void RecalcDistDriverSitPlaseToRoof(Bounds bounds)
    {
        _distDriverSitPlaseToRoof = (bounds.center - DriverSeatPlace.position).y + bounds.size.y;
    }

	/// <summary>
	/// Destroying the car also destroys the GameObject of whoever is driving it.
	/// </summary>
	void OnDestroy () {
        if (HumanDriver)
            Destroy(HumanDriver.gameObject);
	}

    /// <summary>
    /// Keeps the driver's active state in step with this component, so a hidden car hides its
    /// driver too.
    /// </summary>
    void OnDisable()
    {
        if (HumanDriver)
            HumanDriver.gameObject.SetActive(false);
    }
    void OnEnable()
    {
        if (HumanDriver)
            HumanDriver.gameObject.SetActive(true);
    }
	void Start () {

        // Without an assigned seat a point is made half a unit below the origin along local up,
        // and the driver is marked as not visible.
        if (_driverSeatPlace == null)
        {
            _isCharVisible = false;
            GameObject go = new GameObject("point");
            go.transform.SetParent(transform);
            go.transform.localPosition = Vector3.zero;
            // Setting the world position after zeroing the local one moves the point along this
            // object's own up axis, whatever its parent rotation.
            go.transform.position -= transform.up*0.5f;
            go.transform.localEulerAngles = Vector3.zero;
            _driverSeatPlace = go.transform;
        }

        // Runs after the seat fallback because RecalcDistDriverSitPlaseToRoof reads
        // DriverSeatPlace; it scans every renderer under the root, inactive ones included, and a
        // tie in volume keeps the one found first.
        Bounds getBiggestBounds = new Bounds(Vector3.zero, Vector3.zero);
        foreach (var item in transform.root.GetComponentsInChildren<Renderer>(true))
            if (GetBoundsVolume(getBiggestBounds) < GetBoundsVolume(item.bounds))
            {
                getBiggestBounds = item.bounds;
                RecalcDistDriverSitPlaseToRoof(item.bounds);
            }
   

        // A missing driver entry point is put 1.5 units to the left of the origin, along this
        // object's right axis.
        if (_driverEnterPoint == null)
        {
            GameObject go = new GameObject("point");
            go.transform.SetParent(transform);
            go.transform.localPosition = Vector3.zero;
            go.transform.position -= transform.right * 1.5f;
            go.transform.localEulerAngles = Vector3.zero;
            // Turns the entry point toward the seat, which is why the seat point has to exist
            // before this block.
            go.transform.LookAt(_driverSeatPlace);
            _driverEnterPoint = go.transform;
        }

        // Mirror of the driver entry point, 1.5 units to the right and also facing the seat.
        if (_driverPassangerEnterPoint == null)
        {
            GameObject go = new GameObject("point");
            go.transform.SetParent(transform);
            go.transform.localPosition = Vector3.zero;
            go.transform.position += transform.right * 1.5f;
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.LookAt(_driverSeatPlace);
            _driverPassangerEnterPoint = go.transform;
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
