/*
 * Keeps a static registry of enabled StayCar transforms for proximity lookups. OnEnable adds the
 * transform, reusing the first null slot, and OnDisable removes it. CompareDistanceToCar returns
 * the first registered car within a radius.
 */
using System.Collections.Generic;
using UnityEngine;

public class StayCar : MonoBehaviour {

    public int ID {get; set;}
    public static List<Transform> listCarControllers = new List<Transform>();
    /// <summary>
    /// Compares squared distances and returns the first match in list order, not the nearest; with
    /// radius 5, a car 4 units away matches because 16 &lt; 25.
    /// </summary>
    public static Transform CompareDistanceToCar(Vector3 point, float radiuse)
    {
        int l = listCarControllers.Count;
        for (int i = 0; i < l; i++)
        {
            if (listCarControllers[i] != null)
                if ((point - listCarControllers[i].position).sqrMagnitude < radiuse * radiuse)
                    return listCarControllers[i];
        }
        return null;
    }
    private void OnEnable()
    {
        if (!listCarControllers.Contains(transform))
        {
            bool isAdd = false;
            // Filling a null slot first keeps the list from growing.
            for (int i = 0; i < listCarControllers.Count; i++) //if one is slot in null then dont add
            {
                if (listCarControllers[i] == null)
                {
                    listCarControllers[i] = transform; 
                    isAdd = true; 
                    break;
                }
            }
            if (!isAdd) listCarControllers.Add(transform);
        } 
    }
    private void OnDisable()
    {
        // Remove shifts later entries down, so no null slot is left behind here.
        if (listCarControllers.Contains(transform)) listCarControllers.Remove(transform);
    }
}
