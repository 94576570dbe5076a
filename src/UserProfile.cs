/*
 * Holds, in a static field, whether a rewarded video has been shown this run.
 */
using UnityEngine;

public class UserProfile : MonoBehaviour {
    private static bool rewardedVideoShowed = false;

    public static bool RewardedVideoShowed
    {
        get { return rewardedVideoShowed; }
        set { rewardedVideoShowed = value; }
    }
}
