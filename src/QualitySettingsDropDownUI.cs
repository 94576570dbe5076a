/*
 * Fills a dropdown with "Auto" followed by one localized label per quality level, up to three. The
 * chosen index goes to GTAQualitySettingsParams, so option 0 means auto and option n means level n
 * - 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class QualitySettingsDropDownUI : MonoBehaviour
{
	
    string[] mobileNames = { "Fast","Simple","Good" };

    void Start ()
    {
        GetComponent<Dropdown>().options.Add(new Dropdown.OptionData(XLocalization.Get("Auto")));
        for (int i = 0; i < QualitySettings.names.Length; i++)
        {
            string mobileName = QualitySettings.names[i];
            // Quality levels beyond the three labels are left out of the list.
            if (i >= mobileNames.Length)
                break;
            mobileName = mobileNames[i];
            GetComponent<Dropdown>().options.Add(new Dropdown.OptionData(XLocalization.Get(mobileName)));
        }
        // The listener is added before the saved value is assigned, so that assignment can fire it
        // and save the same value again.
        GetComponent<Dropdown>().onValueChanged.AddListener(ChangeVolue);
        GetComponent<Dropdown>().value = GTAQualitySettingsParams.SavedQualitySetting;
        if (GetComponent<Dropdown>().value == 0)
            GetComponent<Dropdown>().captionText.text = XLocalization.Get("Auto"); 
	}

    public void ChangeVolue(int i)
    {
        GTAQualitySettingsParams.SavedQualitySetting = i;
    }
}
