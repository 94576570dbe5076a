/*
 * Fills an Image with the player's stamina ratio, refreshed on enable and every 0.1 s of unscaled
 * time. Until a player is found, each refresh searches for an enabled GTAThirdPersonUserControl
 * and caches its character component instead of setting the fill.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

public class StaminaIndicator : MonoBehaviour
{
    GTAThirdPersonCharacter cl;
    Image       rt;
    float _lastTime;

    void Awake()
    {
        rt = GetComponent<Image>();
    }

    void OnEnable()
    {
        Work();
    }

    void Update()
    {
        _lastTime += Time.unscaledDeltaTime;
        if (_lastTime >= 0.1F)
        {
            _lastTime = 0;
            Work();
        }
    }

    void Work()
    {
        if (cl != null)
            rt.fillAmount = cl.staminaParam / cl.staminaMaxParam;
        else
        {
            GTAThirdPersonUserControl[] chars = FindObjectsOfType<GTAThirdPersonUserControl>();

            // When several controls are enabled, the last one in the array wins; the fill is set
            // on the next refresh.
            foreach(var ch in chars)
            {
                if (ch != null && ch.enabled == true)
                    cl = ch.GetComponent<GTAThirdPersonCharacter>();
            }
        }

    }
}
