/*
 * Tags a UI object with a palette slot (ColorType) and with flags saying which parts the palette
 * may read or write: Image color, Button normal color, Text color and Outline. GetKeyUIColor gives
 * the enum name as the palette key. SetColor and GetColorData write or read a color on each
 * flagged component, and the outline methods handle the Outline toggle. Start destroys the
 * component, so at runtime it exists only until its first Start.
 */
using UnityEngine;

public class UIColorScheme : MonoBehaviour {
    public enum ColorType
    {
        None,
        CharacterPanel,
        CircleMap,
        Vehicle,
        MobileJoystick,
        SliderAchivment,
        SliderLoadingMenu,
        SliderLoadingGame,
        SliderSettings,
        SettingsRowDown,
        TextLoadingMenu,
        TextPatrons,
        TextMain,
        TextOnSliderOnAchive,
        SliderOnProgressBarBack,
        SliderProgressBarFore,
        LeaderboardLabel,
        SliderBackGroundLoadingGame,
        TextPointCharPanel,
        VehicleButtonNormal,
        hintStayOutLine
    }
    public ColorType colorType;
    //chouse what type monoBehavior
    public bool colorImage;
    public bool colorButtonNormal;
    public bool colorText;

    //enabled,disabled
    public bool setOutText;
   
    //key for UIColorPalete
    public string GetKeyUIColor()
    {
        // The key is the enum member name, so TextPatrons gives "TextPatrons", and renaming a
        // member changes its key.
        string key = colorType.ToString();
        return key;
    }
    public void SetKeyUIColor(string key)
    {
    }
    public void SetColor(Color color)
    {
        bool statePalete = false; //error
        // The flags are independent: with several set, each flagged component gets the color, and
        // statePalete only records whether any flag was set.
        if (colorImage)            //image
        {
            if (!GetComponent<UnityEngine.UI.Image>())
                print("Not find Image " + GetPathFromRoot(transform));
            GetComponent<UnityEngine.UI.Image>().color = color;
            statePalete = true;

        }
        if (colorButtonNormal)     //button
        {
            if (!GetComponent<UnityEngine.UI.Button>())
                print("Not find button " + GetPathFromRoot(transform));
            UnityEngine.UI.ColorBlock colorBlock = GetComponent<UnityEngine.UI.Button>().colors;
            colorBlock.normalColor = color;
            GetComponent<UnityEngine.UI.Button>().colors = colorBlock;
            statePalete = true;
        }
        if (colorText)             //text
        {
            if (!GetComponent<UnityEngine.UI.Text>())
                print("Not find Text " + GetPathFromRoot(transform));
            GetComponent<UnityEngine.UI.Text>().color = color;
            statePalete = true;
        }
        if (!statePalete)
        {
            print("Not find active checkBox " + GetPathFromRoot(transform));
        }
    }
    public void SetStateOutLine(bool stateOutLine)   //outline Text
    {
        // Nothing happens unless setOutText is set. A missing Outline is logged as an error and
        // nothing is changed.
        if (setOutText)
        {
            if (!GetComponent<UnityEngine.UI.Outline>())
            {
                Debug.LogError("Not find Text " + GetPathFromRoot(transform));
                return;
            }
            GetComponent<UnityEngine.UI.Outline>().enabled = stateOutLine;
        }
    }
    public Color GetColorData()
    {
        bool statePalete = false;
        // With several flags set, the result comes from the last one checked, in the order Image,
        // Button, Text. With none set, white is returned.
        Color colorBack = Color.white;
        if (colorImage)            //image
        {
            if (!GetComponent<UnityEngine.UI.Image>())
                print("Not find Image " + GetPathFromRoot(transform));
            colorBack =  GetComponent<UnityEngine.UI.Image>().color;
            statePalete = true;

        }
        if (colorButtonNormal)     //button
        {
            if (!GetComponent<UnityEngine.UI.Button>())
                print("Not find button " + GetPathFromRoot(transform));
            colorBack = GetComponent<UnityEngine.UI.Button>().colors.normalColor;
            statePalete = true;
        }
        if (colorText)             //text
        {
            if (!GetComponent<UnityEngine.UI.Text>())
                print("Not find Text " + GetPathFromRoot(transform));
            colorBack = GetComponent<UnityEngine.UI.Text>().color;
            statePalete = true;
        }
        if (!statePalete)
        {
            print("Not find active checkBox " + GetPathFromRoot(transform));
        }
        return colorBack;
    }
    public bool GetStateOutLine()
    {
        // Returns false when setOutText is off or when the Outline is missing.
        bool textOutLine=false;
        if (setOutText)
        {
            if (!GetComponent<UnityEngine.UI.Outline>())
            {
                Debug.LogError ("Not find Text " + GetPathFromRoot(transform));
                return false;
            }
            textOutLine=GetComponent<UnityEngine.UI.Outline>().enabled;
        }
        return textOutLine;
    }
    void Start()
    {
        // Removing itself at Start means the palette methods are only usable on it before play or
        // before its first frame.
        Destroy(this);
    }
    string GetPathFromRoot(Transform trObject)
    { 
        string path = trObject.name;
        // Builds a backslash-separated path from the scene root, e.g. Canvas\Panel\Label for a
        // Label under Panel under Canvas.
        for (Transform trParent = trObject.parent; trParent != null; trParent = trParent.parent)
            path = trParent.gameObject.name + @"\" + path;
        return path;

    }
}
