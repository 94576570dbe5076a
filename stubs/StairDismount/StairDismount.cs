// Stand-in for StairDismount, the main script of Unity's ragdoll demo: it keeps the score its ragdoll parts
// add up and the template of the score popup they spawn.
using UnityEngine;

public class StairDismount : MonoBehaviour
{
    public int score;
    public GameObject scoreTextTemplate;
}
