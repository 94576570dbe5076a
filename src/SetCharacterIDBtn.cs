/*
 * Clicking the Button on this object stores charID as the selected character; without a Button it
 * does nothing.
 */
using UnityEngine;

using MainCharacter;

public class SetCharacterIDBtn : MonoBehaviour
{
    public int charID;

    void Start()
    {
        if (GetComponent<UnityEngine.UI.Button>())
            GetComponent<UnityEngine.UI.Button>().onClick.AddListener(Set);
    }

    private void Set()
    {
        StaticParams.SetCharID(charID);
    }
}
