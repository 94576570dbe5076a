// Stand-in for RCC_CarControllerV3 (Realistic Car Controller asset): the car body. Its gas, brake and
// steer inputs move the Rigidbody plainly each physics step: the speed along the car's forward grows with
// gas up to maxspeed, brake slows it (and backs up from a standstill), steer turns the body around Y in
// proportion to the speed. No wheels, gears or sounds.
// Every enabled car is in listCarControllers, as StayCar keeps its own list.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class RCC_CarControllerV3 : MonoBehaviour
{
    /// <summary>When false the car ignores its inputs and rolls to a stop.</summary>
    public bool canControl = true;
    public bool runEngineAtAwake = true;
    public bool engineRunning;
    /// <summary>Set while an RCC_AICarController drives the car.</summary>
    public bool AIController;
    /// <summary>
    /// When true another script feeds the inputs (GTAVehicleAdapter, the AI, a test); it is set by the
    /// first write to an input. Otherwise a controllable car reads the Vertical/Horizontal axes itself.
    /// </summary>
    public bool externalController;
    /// <summary>The body is at rest with no input; any input or push wakes it.</summary>
    public bool sleepingRigid;

    /// <summary>Top speed in km/h.</summary>
    public float maxspeed = 180f;
    /// <summary>Largest front wheel angle in degrees at full steer input.</summary>
    public float steerAngle = 40f;
    /// <summary>Current speed in km/h (always positive, also when backing up).</summary>
    public float speed;

    const float Acceleration = 25f;      // km/h gained per second at full gas
    const float BrakeDeceleration = 80f; // km/h lost per second at full brake
    const float RollingDeceleration = 5f;
    const float MaxReverseSpeed = 30f;
    const float WheelBase = 2.6f;        // metres between the axles
    const float MaxLateralAcceleration = 8f; // m/s2 of grip that limits turning at speed
    const float EngineStartTime = 1f;    // seconds the starter cranks

    float m_GasInput, m_BrakeInput, m_SteerInput;
    Rigidbody m_Rigid;

    public float gasInput { get { return m_GasInput; } set { m_GasInput = value; externalController = true; } }
    public float brakeInput { get { return m_BrakeInput; } set { m_BrakeInput = value; externalController = true; } }
    public float steerInput { get { return m_SteerInput; } set { m_SteerInput = value; externalController = true; } }

    /// <summary>Every enabled car controller.</summary>
    public static List<Transform> listCarControllers = new List<Transform>();

    /// <summary>The first listed car within the radius (list order, not the nearest), or null.</summary>
    public static Transform CompareDistanceToCar(Vector3 point, float radiuse)
    {
        foreach (Transform car in listCarControllers)
            if (car != null && (point - car.position).sqrMagnitude < radiuse * radiuse)
                return car;
        return null;
    }

    void OnEnable()
    {
        if (!listCarControllers.Contains(transform))
            listCarControllers.Add(transform);
    }

    void OnDisable()
    {
        listCarControllers.Remove(transform);
    }

    void Awake()
    {
        m_Rigid = GetComponent<Rigidbody>();
        if (runEngineAtAwake)
            engineRunning = true;
    }

    /// <summary>Cranks the engine for a moment, then it runs. Callers run it as a coroutine.</summary>
    public IEnumerator StartEngine()
    {
        if (engineRunning)
            yield break;
        yield return new WaitForSeconds(EngineStartTime);
        engineRunning = true;
    }

    public void KillOrStartEngine()
    {
        if (engineRunning)
            engineRunning = false;
        else
            StartCoroutine(StartEngine());
    }

    void FixedUpdate()
    {
        if (!m_Rigid || m_Rigid.isKinematic)
            return;

        if (canControl && !externalController && !AIController)
        {
            float vertical = Input.GetAxis("Vertical");
            m_GasInput = Mathf.Clamp01(vertical);
            m_BrakeInput = Mathf.Clamp01(-vertical);
            m_SteerInput = Input.GetAxis("Horizontal");
        }

        float gas = canControl && engineRunning ? Mathf.Clamp01(m_GasInput) : 0f;
        float brake = canControl ? Mathf.Clamp01(m_BrakeInput) : 0f;
        float steer = canControl ? Mathf.Clamp(m_SteerInput, -1f, 1f) : 0f;
        float dt = Time.fixedDeltaTime;

        // Signed speed along the car's forward in km/h, so pushes from other scripts are kept.
        float v = Vector3.Dot(m_Rigid.velocity, transform.forward) * 3.6f;

        if (sleepingRigid)
        {
            if (gas <= 0f && brake <= 0f && Mathf.Abs(v) < 0.1f && m_Rigid.velocity.sqrMagnitude < 0.0001f)
                return;
            sleepingRigid = false;
        }

        if (gas > 0f)
            v = v < 0f ? Mathf.MoveTowards(v, 0f, BrakeDeceleration * gas * dt) : Mathf.Max(v, Mathf.Min(v + Acceleration * gas * dt, maxspeed));
        else if (brake > 0f && v > 0.5f)
            v = Mathf.MoveTowards(v, 0f, BrakeDeceleration * brake * dt);
        else if (brake > 0f && engineRunning)
            v = Mathf.Max(v - Acceleration * brake * dt, Mathf.Min(v, -MaxReverseSpeed));
        else
            v = Mathf.MoveTowards(v, 0f, RollingDeceleration * dt);

        if (v > maxspeed)
            v = Mathf.MoveTowards(v, maxspeed, RollingDeceleration * dt);

        float ms = v / 3.6f;
        if (steer != 0f && Mathf.Abs(ms) > 0.01f)
        {
            // Bicycle model, limited by the tyres' grip at speed.
            float yawRate = ms * Mathf.Tan(steer * steerAngle * Mathf.Deg2Rad) / WheelBase;
            float maxYawRate = MaxLateralAcceleration / Mathf.Abs(ms);
            yawRate = Mathf.Clamp(yawRate, -maxYawRate, maxYawRate);
            transform.rotation = Quaternion.AngleAxis(yawRate * Mathf.Rad2Deg * dt, Vector3.up) * transform.rotation;
        }

        m_Rigid.velocity = transform.forward * ms;
        speed = Mathf.Abs(v);

        if (gas <= 0f && brake <= 0f && speed < 0.1f)
        {
            m_Rigid.velocity = Vector3.zero;
            sleepingRigid = true;
        }
    }
}
