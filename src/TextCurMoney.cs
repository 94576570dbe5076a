using UnityEngine;

/// <summary>
/// Caches the Text in Start, then rewrites it with the current money every frame.
/// </summary>
public class TextCurMoney : MonoBehaviour
{
    UnityEngine.UI.Text txt;
    void Start()
    {
        txt = GetComponent<UnityEngine.UI.Text>();
    }

    void Update()
    {
        txt.text = string.Empty + CharParameters_Kostil.inst.Money;
    }
}
