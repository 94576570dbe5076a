/*
 * When the Button on this object is clicked, switches GTAUIManager to the panel set in the
 * inspector; the default panel is character.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GTAUIChanger : MonoBehaviour 
{
    [SerializeField]
    private UIPanelState panelToShow = UIPanelState.character;

    void Start ()
    {
        var btnLink = GetComponent<Button>();
        btnLink.onClick.AddListener(OnClick);
    }

    private void OnClick()
    {
        GTAUIManager.Instance.UIType = panelToShow;
    }

}
