/*
 * Draws a floating marker above a target. The root follows the target plus a height offset, while
 * its first child bobs up and down and spins, reversing the spin on each leg. The marker hides
 * while the target is inactive and destroys itself once the target is gone or the component is
 * disabled. UpdateNewArrowPosition sets the target and computes the bob range, and Start computes
 * that range again from the child's local height.
 */
using UnityEngine;

public class ArrowAnimation : MonoBehaviour
{
    public float speedVertical = 1;
    public float distanceVertical = 10;

    public float height = 2.4f;

    public Transform targetGoal;

    private bool verticalDirection;

    private float targetUpPosition;
    private float targetDownPosition;

    private Transform m_transformTaget;
    public Vector3 deltaRotate;

    private Transform m_transform;
    private MeshRenderer m_meshRenderer;

    private void OnDisable()
    {
        Destroy(gameObject);
    }

    void Awake()
    {
        m_transformTaget = transform.GetChild(0);
        m_transform = transform;
        m_meshRenderer = GetComponentInChildren<MeshRenderer>();
    }

    void Start()
    {
        Vector3 v3 = m_transformTaget.localPosition;
        // The bob range is centred on the child's starting local height. For example, y 0 with
        // distanceVertical 10 gives -10 to 10, so at speedVertical 1 each full leg takes 20
        // seconds.
        targetUpPosition = v3.y + distanceVertical;
        targetDownPosition = v3.y - distanceVertical;
    }

    void Update()
    {
        if (!targetGoal)
        {
            Destroy(gameObject);
            return;
        }

        m_meshRenderer.enabled = targetGoal.gameObject.activeInHierarchy;
        if (!m_meshRenderer.enabled)
            return;

        m_transform.position = targetGoal.position + Vector3.up * height;

        // The flag starts false, so the first leg moves down.
        if (verticalDirection)
        {
            Vector3 v3 = m_transformTaget.localPosition;
            v3.y = Mathf.MoveTowards(v3.y, targetUpPosition, Time.deltaTime * speedVertical);
            m_transformTaget.localPosition = v3;
            if (v3.y >= targetUpPosition)
                verticalDirection = false;

            //Вращение
            m_transformTaget.Rotate(deltaRotate * Time.deltaTime);
        }
        else
        {
            Vector3 v3 = m_transformTaget.localPosition;
            v3.y = Mathf.MoveTowards(v3.y, targetDownPosition, Time.deltaTime * speedVertical);
            m_transformTaget.localPosition = v3;
            if (v3.y <= targetDownPosition)
                verticalDirection = true;

            //Вращение
            m_transformTaget.Rotate(-deltaRotate * Time.deltaTime);
        }
    }

    public void UpdateNewArrowPosition(Transform target, float height)
    {
        this.height = height;
        this.targetGoal = target;

        Vector3 v3 = m_transformTaget.localPosition;
        targetUpPosition = v3.y + distanceVertical;
        targetDownPosition = v3.y - distanceVertical;
    }
}
