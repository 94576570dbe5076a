/*
 * Scrolls this renderer's own material copy by one texture unit per second on the vertical axis,
 * resetting the offset to 0 once it exceeds 1.
 */
using UnityEngine;

public class MoveYhisMaterial : MonoBehaviour
{
    Material arrow;

    void Start()
    {

        arrow = GetComponent<Renderer>().material;


        arrow.mainTextureOffset = new Vector2(0, 0);
    }


    void FixedUpdate()
    {
        if (arrow.mainTextureOffset.y > 1)
        {
            arrow.mainTextureOffset = new Vector2(0, 0);

        }
        else
        {
            arrow.mainTextureOffset = new Vector2(0, arrow.mainTextureOffset.y + Time.fixedDeltaTime);

        }
    }
}
