using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

/// <summary>
/// A marker used by FindObjectOfType to locate the eatery quest.
/// </summary>
public class EateryJob : MonoBehaviour
{
    public EateryJob()
    {
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
