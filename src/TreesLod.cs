/*
 * Groups this object's child trees into square blocks and periodically turns each block on only
 * while the main camera is within dist of its center. Start creates a new parent object and builds
 * blocks on a grid. Each TreesBlock reparents the trees inside its square, and Update rechecks
 * every block once per intr seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class TreesLod : MonoBehaviour
{
    private const float worldSize = 1500;

    public float blockSize = 100;
    public float dist = 300;
    float intr = 0.3f;
    float t1;

    Transform[] trees;
    static Transform parent_obj;
    List<TreesBlock> blocks;

    void Start()
    {
        // The check interval grows with range: a dist of 300 gives 0.3 * 6 = 1.8 s. A random
        // starting offset staggers the first check.
        intr = 0.3f * (dist / 50);
        t1 = intr * Random.value;
        parent_obj = new GameObject().transform;
        parent_obj.name = "TreesLod_" + transform.name;

        // The LOD bias scales both values after intr is set, so a bias of 2 gives 200-unit
        // half-widths and a 600 range.
        blockSize *= QualitySettings.lodBias;
        dist *= QualitySettings.lodBias;

        blocks = new List<TreesBlock>();
        trees = new Transform[transform.childCount];

        for (int i = 0; i < transform.childCount; i++)
            trees[i] = transform.GetChild(i);

        // Centers step by twice the half-width from -1500 up to 1500, so the squares tile. A tree
        // on a shared edge ends in the later block, which reparents it again.
        for(float x = -worldSize; x < worldSize; x += blockSize * 2)
            for (float z = -worldSize; z < worldSize; z += blockSize * 2)
            {
                TreesBlock tb = new TreesBlock(new Vector3(x, 0, z), trees, blockSize);
                if (tb.GetCount() > 0)
                    blocks.Add(tb);
            }
    }

    void Update()
    {
        // A frame longer than intr adds nothing to the timer.
        if (Time.deltaTime < intr) t1 += Time.deltaTime;
        if (t1 < intr) return;
        // The timer is not reset while there is no main camera, so the check runs on the first
        // frame a camera exists.
        if (Camera.main == null)
            return;

        t1 = 0;
        foreach (TreesBlock tb in blocks)
            tb.SetActive(Vector3.Distance(tb.GetPos(), Camera.main.transform.position) < dist);      

    }

    struct TreesBlock
    {
        Transform this_t;
        public TreesBlock(Vector3 p, Transform[] all, float size)
        {
            this_t = new GameObject().transform;
            this_t.position = p;
            this_t.SetParent(parent_obj);
            foreach (Transform t in all)
            {
                Vector3 d = t.position - this_t.position;
                // Membership uses only x and z, so height is ignored.
                if (Mathf.Abs(d.x) <= size && Mathf.Abs(d.z) <= size)
                    t.SetParent(this_t);
            }
            SetActive(false);
            this_t.gameObject.name = "treesBlocs pos = " + this_t.position;

            // An empty block destroys its own object, and Start leaves it out of the list.
            if (GetCount() == 0) DestroyObj();
        }
        public void SetActive(bool v)
        { this_t.gameObject.SetActive(v); }

        public Vector3 GetPos()
        { return this_t.position; }

        public int GetCount()
        { return this_t.childCount; }

        public void DestroyObj()
        { Destroy(this_t.gameObject); }
    }
}
