/*
 * Editor command that recolors UI Text to _textColor when the text sits inside a panel whose Image
 * sprite name is in _spritePanelNames. ReplaceText gathers the root objects of all loaded scenes
 * plus the listed prefabs, and RepaintTexts collects their Text components. ChangeColor walks up
 * each text's ancestors, adding local positions to express the text's rect in that ancestor's
 * space. The nearest ancestor that fully contains the text and has an enabled Image decides: a
 * listed sprite recolors the text, and any other sprite stops the search.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TextRepainter : MonoBehaviour
{
    [SerializeField]
    Color _textColor = new Color(1, 1, 1, 1);
    [SerializeField]
    List<GameObject>   _prefabPanelList     = new List<GameObject>();
    [SerializeField]
    List<GameObject>   _alwaysRepaintPrefabList     = new List<GameObject>();

    [SerializeField]
    List<string>    _spritePanelNames       = new List<string>();

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    [ContextMenu("Repaint")]
    void ReplaceText()
    {
        List<GameObject> rootGameObjects = new List<GameObject>();

        for (int i = 0; i < SceneManager.sceneCount; i++)
        {
            GameObject[] gos = SceneManager.GetSceneAt(i).GetRootGameObjects();
            foreach (GameObject go in gos)
                rootGameObjects.Add(go);
        }

        foreach (GameObject rootGameObject in rootGameObjects)
            RepaintTexts(rootGameObject.transform);
        foreach (GameObject rootGameObject in _prefabPanelList)
            RepaintTexts(rootGameObject.transform);
        foreach (GameObject rootGameObject in _alwaysRepaintPrefabList)
            RepaintTexts(rootGameObject.transform, true);
    }

    /// <summary>
    /// Checks containment within one coordinate space, and touching edges count, so (0,0,10,10)
    /// contains itself. The second branch compares the min and max of each axis, so rects with
    /// negative width or height still test correctly.
    /// </summary>
    bool Contain(Rect rectContains, Rect rectContained)
    {
        if (rectContains.xMin <= rectContained.xMin &&
            rectContains.yMin <= rectContained.yMin &&
            rectContains.xMax >= rectContained.xMax &&
            rectContains.yMax >= rectContained.yMax)
        {
            return true;
        }
        else if (Mathf.Min(rectContains.xMin, rectContains.xMax) <= Mathf.Min(rectContained.xMin, rectContained.xMax) &&
                Mathf.Min(rectContains.yMin, rectContains.yMax) <= Mathf.Min(rectContained.yMin, rectContained.yMax) &&
                Mathf.Max(rectContains.xMin, rectContains.xMax) >= Mathf.Max(rectContained.xMin, rectContained.xMax) &&
                Mathf.Max(rectContains.yMin, rectContains.yMax) >= Mathf.Max(rectContained.yMin, rectContained.yMax))
        {
            return true;
        }

        return false;
    }

    void ChangeColor(Text text, RectTransform parent)
    {
        if(parent != null)
        {
            Vector2 offset = new Vector2();

            RectTransform rectTransformCur = text.rectTransform;
            // Each level's localPosition is added until parent is reached. For example, a text at
            // (5,0) under a child at (10,20) of parent gives an offset of (15,20).
            while(rectTransformCur != parent)
            {
                offset += new Vector2(rectTransformCur.localPosition.x, rectTransformCur.localPosition.y);
                rectTransformCur = rectTransformCur.transform.parent.GetComponent<RectTransform>();
            }


            Rect rectMask = parent.rect;
            Rect rectText = new Rect(
                text.rectTransform.rect.xMin + offset.x,
                text.rectTransform.rect.yMin + offset.y,
                text.rectTransform.rect.width,
                text.rectTransform.rect.height
            );

            if (Contain(rectMask, rectText))
            {
                // An ancestor that contains the text but has no enabled Image is passed over, and
                // the search moves one level up. Passing the root ends the search because parent
                // becomes null.
                if (parent.GetComponent<Image>() != null && parent.GetComponent<Image>().enabled)
                {
                    if (parent.GetComponent<Image>().sprite != null && IsInNamelist(parent.GetComponent<Image>().sprite.name))
                        text.color = _textColor;
                    else
                        return;
                }
                else
                    ChangeColor(text, (RectTransform)parent.transform.parent);
            }
            else
                ChangeColor(text, (RectTransform)parent.transform.parent);
        }
    }

    void RepaintTexts(Transform trns, bool alwaysRepaint = false)
    {
        List<Text> texts = FindAllComponents<Text>(trns);

        foreach (Text text in texts)
        {
            // Always-repaint texts get the color here and still go through ChangeColor, which can
            // only set that same color again.
            if(alwaysRepaint)
                text.color = _textColor;
            RectTransform parent = (RectTransform)(text.rectTransform.transform.parent);
            ChangeColor(text, parent);
        }
    }

    /// <summary>
    /// Finds all components in the chidlren of a GameObject and returns it as a list
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="trns"></param>
    /// <returns></returns>
    List<T> FindAllComponents<T>(Transform trns)
    {
        List<T> list = new List<T>();
        // Only the first component of type T on each object is collected. The walk is depth-first
        // and visits children whether or not they are active.
        if (trns.GetComponent<T>() != null)
            list.Add(trns.GetComponent<T>());
        for(int i = 0; i < trns.childCount; ++i)
        {
            Transform childCur = trns.GetChild(i);
            if (childCur.GetComponent<T>() != null)
                list.Add(childCur.GetComponent<T>());
            List<T> listChild = FindAllComponents<T>(childCur);
            foreach (T itemChild in listChild)
                list.Add(itemChild);
        }
        return list;
    }

    bool IsInNamelist(string name)
    {
        // Uses an exact, case-sensitive comparison against each listed sprite name.
        if (_spritePanelNames.Find(x => x == name) != null)
            return true;
        return false;
    }
}
