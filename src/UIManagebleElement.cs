/*
 * Tags a UI object with a type and a UIElement value. ShortTutorialUI looks this component up when
 * restoring moved elements.
 */
using UnityEngine;

public class UIManagebleElement : MonoBehaviour {
    public UIElementType type;
    public UIElement uiType;
}
