// Stand-in for RCC_Camera (Realistic Car Controller asset): the car camera rig. The Camera is a child of
// this object; each LateUpdate the rig is placed distance metres behind and height metres above the
// player car, looking at it.
using System;
using UnityEngine;

public class RCC_Camera : MonoBehaviour
{
    static RCC_Camera instance;

    /// <summary>The rig in the scene (the last one awakened, else the first found).</summary>
    public static RCC_Camera Instance
    {
        get
        {
            if (!instance)
                instance = FindObjectOfType<RCC_Camera>();
            return instance;
        }
    }

    /// <summary>The followed car's root transform; set at run time through SetPlayerCar.</summary>
    [NonSerialized]
    public Transform _playerCar;
    public float distance = 6f;
    public float height = 2f;

    public Transform playerCar
    {
        get { return _playerCar; }
        set { _playerCar = value; }
    }

    void Awake()
    {
        instance = this;
    }

    /// <summary>Follows this car from now on; a RCC_CameraConfig on it gives its own distance and height.</summary>
    public void SetPlayerCar(GameObject player)
    {
        _playerCar = player ? player.transform : null;
        if (!_playerCar)
            return;
        RCC_CameraConfig config = player.GetComponent<RCC_CameraConfig>();
        if (config)
            config.SetCameraSettings();
    }

    void LateUpdate()
    {
        if (!_playerCar)
            return;

        Vector3 back = -_playerCar.forward;
        back.y = 0f;
        if (back.sqrMagnitude < 0.0001f)
            back = Vector3.back;
        back.Normalize();

        Vector3 carPosition = _playerCar.position;
        transform.position = carPosition + back * distance + Vector3.up * height;
        Vector3 look = carPosition - transform.position;
        if (look.sqrMagnitude > 0.0001f)
            transform.rotation = Quaternion.LookRotation(look, Vector3.up);
    }
}
