// Stand-in for RCC_Settings (Realistic Car Controller asset): the shared settings asset, loaded from
// Resources "RCC_Settings" (a .json of its fields) or created with its defaults when there is none.
using UnityEngine;

public class RCC_Settings : ScriptableObject
{
    public enum BehaviorType { Simulator, Racing, SemiArcade, Drift, Fun, Custom }

    static RCC_Settings instance;

    public static RCC_Settings Instance
    {
        get
        {
            if (instance == null)
                instance = Resources.Load<RCC_Settings>("RCC_Settings");
            if (instance == null)
                instance = CreateInstance<RCC_Settings>();
            return instance;
        }
    }

    public BehaviorType behaviorType = BehaviorType.Simulator;
    public bool useAccelerometerForSteering;
    public bool useSteeringWheelForSteering;
}
