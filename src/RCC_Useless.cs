/*
 * In Awake, selects the dropdown entry matching the current settings, so the dropdown's options
 * must be in the order these indices assume.
 */
using UnityEngine;
using UnityEngine.UI;

public class RCC_Useless : MonoBehaviour {

    public enum Useless { Controller, Behavior }
    public Useless useless;

    void Awake() {

        int ıdx = 0;

        // In Behavior mode each behavior type maps to an index from 0 to 5, and a type not listed
        // leaves ıdx at 0.
        if (useless == Useless.Behavior) {

            switch (RCC_Settings.Instance.behaviorType) {

                case RCC_Settings.BehaviorType.Simulator:
                    ıdx = 0;
                    break;
                case RCC_Settings.BehaviorType.Racing:
                    ıdx = 1;
                    break;
                case RCC_Settings.BehaviorType.SemiArcade:
                    ıdx = 2;
                    break;
                case RCC_Settings.BehaviorType.Drift:
                    ıdx = 3;
                    break;
                case RCC_Settings.BehaviorType.Fun:
                    ıdx = 4;
                    break;
                case RCC_Settings.BehaviorType.Custom:
                    ıdx = 5;
                    break;

            }

        } else {

            // In Controller mode 0 means neither steering input, 1 the accelerometer and 2 the
            // steering wheel.
            if (!RCC_Settings.Instance.useAccelerometerForSteering && !RCC_Settings.Instance.useSteeringWheelForSteering)
                ıdx = 0;

            if (RCC_Settings.Instance.useAccelerometerForSteering)
                ıdx = 1;

            // This check runs last, so if both flags are set the steering wheel wins with 2.
            if (RCC_Settings.Instance.useSteeringWheelForSteering)
                ıdx = 2;
        }

        // RefreshShownValue updates the visible caption to match the new value.
        GetComponent<Dropdown>().value = ıdx;
        GetComponent<Dropdown>().RefreshShownValue();

    }

}
