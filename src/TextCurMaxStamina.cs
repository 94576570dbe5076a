/*
 * Shows maximum stamina times ten as an integer, cutting off fractions, so 5.99 reads 59. The
 * change listener is added on enable and removed on disable.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TextCurMaxStamina : MonoBehaviour 
{
    private void OnEnable()
    {
        CharParameters_Kostil.inst.onChangeMax_stamina.AddListener(OnChangeMaxStamina);
        GetComponent<Text>().text = ((int)(CharParameters_Kostil.inst.Max_stamina * 10)).ToString();
    }

    private void OnDisable()
    {
        CharParameters_Kostil.inst.onChangeMax_stamina.RemoveListener(OnChangeMaxStamina);
    }

    private void OnChangeMaxStamina(float newMaxStamina)
    {
        GetComponent<Text>().text = ((int)(newMaxStamina * 10)).ToString();
    }
}
