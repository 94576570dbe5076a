/*
 * Empty marker that CinimaTrigger finds in order to reach the BaseQuest on the same object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

public class CinimaJob : MonoBehaviour
{

}
