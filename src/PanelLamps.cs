/*
 * Shows progress on a row of child lamps: setting Progress lights the first N lamps and lets the
 * rest fade back.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelLamps : MonoBehaviour
{
    [SerializeField]
    int _progress;

    public int Progress
    {
        get => _progress;
        set
        {
            // E.g. Progress 2 with 3 lamps: lamps 0 and 1 start blinking and hold their lit
            // colour, while lamp 2 may finish any blink and fade. Each child must carry a
            // SelectImage.
            _progress = value;
            int countLamps = transform.childCount;

            for (int i = 0; i < countLamps; i++)
            {
                var simon = transform.GetChild(i).GetComponent<SelectImage>();

                if (i < _progress)
                {
                    simon.enabled = true;
                    simon.AccessTimeHide = true;
                }
                else
                    simon.AccessTimeHide = false;
            }
        }
    }

}
