/*
 * Sorts an array in place by ascending distance from the given transform.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public static class TransformExtensions 
{
    public static void SortTransformsByDistance(this Transform t, Transform[] tArray)
  {
    
    // Distances are recomputed on every comparison. Ties return 0, so equally distant transforms
    // keep no fixed order.
    System.Array.Sort(tArray,(x,y) => 
        {
            float dist1 = Vector3.Distance(t.position, x.position);
            float dist2 = Vector3.Distance(t.position, y.position);

            if(dist1 > dist2) return 1;
            else if (dist1 < dist2) return -1;

            return 0;
        });
   }

}
