/*
 * Each frame points this object straight down, 90° about x, and copies only the yaw of the parent
 * car controller found at start.
 */
using UnityEngine;

[AddComponentMenu("BoneCracker Games/Realistic Car Controller/Misc/Shadow Rotation Const")]
public class RCC_ShadowRotConst : MonoBehaviour {

    Transform root;

    void Start() {

        root = GetComponentInParent<RCC_CarControllerV3>().transform;

    }

    void Update() {

        transform.rotation = Quaternion.Euler(90, root.eulerAngles.y, 0);

    }

}
