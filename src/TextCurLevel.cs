/*
 * On enable, shows the stored level plus one as text.
 */
using UnityEngine;

public class TextCurLevel : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {

        GetComponent<UnityEngine.UI.Text>().text = (CharParameters_Kostil.inst.Level + 1).ToString();

    }
}
