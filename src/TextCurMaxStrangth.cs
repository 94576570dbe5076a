/*
 * Shows the maximum strangth value times ten, truncated toward zero, so 2.5 reads 25. The label
 * subscribes to its change event while enabled and unsubscribes when disabled.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TextCurMaxStrangth : MonoBehaviour 
{
    private void OnEnable()
    {
        CharParameters_Kostil.inst.onChangeMax_strangth.AddListener(OnChangeMaxStrangth);
        GetComponent<Text>().text = ((int)(CharParameters_Kostil.inst.Max_strangth*10)).ToString();
    }

    private void OnDisable()
    {
        CharParameters_Kostil.inst.onChangeMax_strangth.RemoveListener(OnChangeMaxStrangth);
    }

    private void OnChangeMaxStrangth(float newMaxStrangth)
    {
        GetComponent<Text>().text = ((int)(newMaxStrangth * 10)).ToString();
    }
}
