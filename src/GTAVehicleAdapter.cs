using UnityEngine;

public class GTAVehicleAdapter : MonoBehaviour
{
    //horizontal GAS, if value greater than 0 - turn right ect...
    [SerializeField]
    private float _horizontalAxis;
    /// <summary>
    /// When set, Update passes no input to the car controller.
    /// </summary>
    [SerializeField]
    public bool _noActive;
    // vertical GAS, if value greater than 0 - increase speed...
    [SerializeField]
    private float _verticalAxis;
    //vertical brake, if value grater than 0 - increase brake force...
    [SerializeField]
    private float _brakeAxis;

    private RCC_CarControllerV3 _rcc_CarController;
    private bool _engineStarted;

    public float HorizontalAxis
    {
        get { return _horizontalAxis; }
        set { _horizontalAxis = value; }
    }
    public float VerticalAxis
    {
        get { return _verticalAxis; }
        set { _verticalAxis = value; }
    }
    public float BrakeAxis
    {
        get { return _brakeAxis; }
        set { _brakeAxis = value; }
    }
    // Use this for initialization
    void Start()
    {
        //check standard car controller ...
        _rcc_CarController = GetComponent<RCC_CarControllerV3>();

        //if no seats system found, create it...
        if (GetComponentInChildren<CarSeatsSystem>()==null)
        {
            GameObject go = new GameObject("Car");
            go.transform.SetParent(transform);
            go.transform.localPosition = Vector3.zero;
            go.transform.localEulerAngles = Vector3.zero;

            go.AddComponent<CarSeatsSystem>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        //if not adapter mode...
        if ((!_noActive) && (_rcc_CarController != null))
        {
            //start engine up - it's impotant!..
            if ( _rcc_CarController.gasInput >0 || _rcc_CarController.brakeInput > 0)
               if (!_engineStarted)
               {
                    _engineStarted = true;
                    _rcc_CarController.StartCoroutine(_rcc_CarController.StartEngine());
                    _rcc_CarController.sleepingRigid = false;
               }
            //synchronize native and this controller...
            _rcc_CarController.gasInput =VerticalAxis;
            _rcc_CarController.steerInput = HorizontalAxis;
            _rcc_CarController.brakeInput = BrakeAxis;
            
        }
    }
}
