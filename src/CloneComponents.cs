/*
 * Holds a single serialized reference to a target GameObject and has no behaviour of its own.
 */
using UnityEngine;

public class CloneComponents : MonoBehaviour
{
    public GameObject goTarget;
}
