/*
 * Displays the player's experience points in a Text component and follows onChangeExpirence while
 * enabled.
 */
using UnityEngine;


public class TextCurExpPoints : MonoBehaviour
{
    public static TextCurExpPoints inst;
    public static int exp_zapas = 0;

    void Start()
    {
        // Start runs after the first OnEnable, so inst is still unset during that first enable.
        inst = this;
    }

    void OnEnable()
    {
        CharParameters_Kostil.inst.onChangeExpirence.AddListener(OnChangeExperiance);
        // exp_zapas snapshots the points on each enable; the ParamsEdit buttons refuse refunds
        // that would lift points above it.
        exp_zapas = CharParameters_Kostil.inst.ExpirencePoints;
        UpdateText();
    }

    void OnDisable()
    {
        CharParameters_Kostil.inst.onChangeExpirence.RemoveListener(OnChangeExperiance);
    }

    public void OnChangeExperiance(int newExpPoints)
    {
        GetComponent<UnityEngine.UI.Text>().text = newExpPoints.ToString();
    }

    public void UpdateText()
    {
        GetComponent<UnityEngine.UI.Text>().text = CharParameters_Kostil.inst.ExpirencePoints.ToString();
    }
}
