/*
 * Spawns a green or red marker prefab loaded from Resources and attaches it, through its
 * ArrowAnimation component, to an NPC or a car. Both helpers instantiate at the origin and leave
 * the marker to move itself onto its target in its own Update.
 */
using UnityEngine;

public static class JoinArrow
{
    private const string greenArrow = "Arrow_npc_green";
    private const string redArrow = "Arrow_npc_red";
    public enum ColorArrow
    {
        RED, GREEN
    }

    public static GameObject TargetArrowNPC(GameObject goNPC, ColorArrow colorArrow)
    {
        GameObject newNPCArrow = null;
        switch (colorArrow)
        {
            case ColorArrow.GREEN:
                newNPCArrow = Resources.Load<GameObject>(greenArrow);
                break;
            case ColorArrow.RED:
                newNPCArrow = Resources.Load<GameObject>(redArrow);
                break;
        }

        var clone = MonoBehaviour.Instantiate(newNPCArrow, Vector3.zero, Quaternion.identity);
        // NPC markers track the Animator's hips bone, so they follow the animated body rather than
        // the root, 1.8 units above it.
        Transform hips = goNPC.GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Hips);
        clone.GetComponent<ArrowAnimation>().UpdateNewArrowPosition(hips, 1.8f);

        return clone;
    }


    public static GameObject TargetArrowCar(GameObject goCAR, ColorArrow colorArrow, bool bigCar)
    {
        GameObject newNPCArrow = null;
        switch (colorArrow)
        {
            case ColorArrow.GREEN:
                newNPCArrow = Resources.Load<GameObject>(greenArrow);
                break;
            case ColorArrow.RED:
                newNPCArrow = Resources.Load<GameObject>(redArrow);
                break;
        }

        var clone = MonoBehaviour.Instantiate(newNPCArrow, Vector3.zero, Quaternion.identity);

        // Cars use their own transform, 3 units up for big cars and 2 otherwise.
        clone.GetComponent<ArrowAnimation>().UpdateNewArrowPosition(goCAR.transform, bigCar ? 3 : 2);

        return clone;
    }
}
