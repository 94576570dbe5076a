using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Shows maximum health times ten, truncated, so 7.45 reads 74. While enabled it listens for
/// max-health changes, and it unsubscribes in OnDisable so hidden labels stop updating.
/// </summary>
public class TextCurMaxHealth : MonoBehaviour
{
    void OnEnable()
    {
        CharParameters_Kostil.inst.onChangeMax_maxHealth.AddListener(OnChangeMax_maxHealth);
        GetComponent<Text>().text = ((int)(CharParameters_Kostil.inst.Max_health * 10)).ToString();
    }

    void OnDisable()
    {
        CharParameters_Kostil.inst.onChangeMax_maxHealth.RemoveListener(OnChangeMax_maxHealth);
    }

    void OnChangeMax_maxHealth(float newMaxHealth)
    {
        GetComponent<Text>().text = ((int)(newMaxHealth * 10)).ToString();
    }
}
