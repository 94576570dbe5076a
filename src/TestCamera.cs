/*
 * Each frame, turns on the mesh renderer of each listed transform only while its position lies
 * inside the main camera's screen.
 */
using UnityEngine;

public class TestCamera : MonoBehaviour
{
    public Transform[] t;
    private Transform tform;
    private float dist = 100.0f;
    // Use this for initialization
    void Start()
    {
        tform = transform;
    }

    // Update is called once per frame
    void Update()
    {
        foreach(Transform t1 in t)
        {
            // Each listed transform needs a MeshRenderer.
            t1.GetComponent<MeshRenderer>().enabled  =   TransformInViewport(t1);
        }
       
    }

    public static bool TransformInViewport(Transform t)
    {

        // Gives pixel coordinates with z as depth. A positive z means the point is in front of the
        // camera, and the strict bounds treat the exact screen edges as outside.
        Vector3 viewportPos = Camera.main.WorldToScreenPoint(t.position);

        Debug.Log(viewportPos.ToString() +" / "+ Screen.width+"-"+ Screen.height);
        if (viewportPos.z > 0.0f && viewportPos.x > 0.0f && viewportPos.x < Screen.width && viewportPos.y > 0.0f && viewportPos.y < Screen.height)
            return true;

        return false;
    }

}
