/*
 * Keeps the chosen car control scheme as a static counter, loaded from PlayerPrefs at Start and
 * saved after each switch.
 */
using UnityEngine;
using DG.Tweening;

public class GTACarInputTypesMeneger : MonoBehaviour 
{
    private const string _carInputType = "CarInputType";	

    public static int inputType;

    void Start () 
    {
        LoadInputType();
    }

    public void SwitchInputType()
    {
        // Nothing wraps the value here, so a switch from 2 stores 3.
        inputType++;
        GTAUIManager.Instance.UIType = UIPanelState.inCar;
       
        SaveInputType();
    }

    private void SaveInputType()
    {
        PlayerPrefs.SetInt(_carInputType, inputType);
    }

    private void LoadInputType()
    {
        inputType = PlayerPrefs.GetInt(_carInputType, 0); 
    }
}
