/*
 * Shows one localized hint at a time from a static queue shared by every Hint and subclass. Show
 * queues the hint while it has shows left. In Update, the current hint advances the shared timer
 * to delay, then hides itself and blocks itself for 30 s. Any instance that sees no current hint
 * promotes the first queued, unblocked, living hint. While the panel is visible, its alpha and the
 * text alpha follow a BarBlinking added to the life bar, and the linked minimap marks get their
 * migaet flag set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class Hint : MonoBehaviour
{
    [Serializable]
    public class EventHint : UnityEngine.Events.UnityEvent<Hint>
    {
    }

    public MiniMapMark[] marks;

    public string messageID;

    public EventHint OnShow;
    public EventHint OnHide;

    private Text text;
    /// <summary>
    /// Static, so one queue, one current hint and one timer serve all instances; only the current
    /// hint advances lastTime.
    /// </summary>
    private static List<Hint> listHints = new List<Hint>();
    private static Hint currentHint = null;
    private static float lastTime = 0;
    private bool isBlokingShowing = false;
    private float blockingTime = 0.0f;

    /// <summary>
    /// Number of remaining Show calls that queue this hint: one by default, zero after a manual
    /// hide.
    /// </summary>
    protected int countShowing = 1;

    public float delay = 10f;

    /// <summary>
    /// Acts only when this hint is current, and zeroing countShowing also blocks later Show calls.
    /// </summary>
    public void OnClickBtnHideMessage()
    {
        if (currentHint == this)
        {
            countShowing = 0;
            lastTime = 0;
            text.enabled = false;
            OnHide.Invoke(this);
            SetStateMiniMapsMark(false);
            currentHint = null;
            isBlokingShowing = true;

            imagePanel.enabled = false;
        }
    }

    protected void Awake()
        => text = this.GetComponent<Text>();

    protected Image imagePanel;

    private BarBlinking barBlinking;
    protected void Start()
    {
        text = this.GetComponent<Text>();
        imagePanel = this.transform.parent.GetComponent<Image>();
        // Needs a LifeIndicator in the scene, and each Hint adds its own BarBlinking to it.
        barBlinking = FindObjectOfType<LifeIndicator>().gameObject.AddComponent<BarBlinking>();
        barBlinking.OnChangeColor.AddListener(OnChangeColorBarHealth);
    }

    protected void OnDestroy()
    {
        barBlinking.OnChangeColor.RemoveListener(OnChangeColorBarHealth);
    }

    void OnChangeColorBarHealth(Color barColor)
    {
        // Copies only alpha, so the panel and text keep their own hues.
        if (imagePanel.enabled)
        {
            Color c = imagePanel.color;
            c.a = barColor.a;
            imagePanel.color = c;

            Color t = text.color;
            t.a = barColor.a;
            text.color = t;

        }

    }

    protected void Update()
    {
        // A blocked hint skips its timer and the promotion step until 30 s have passed, though
        // Show can still queue it.
        if (isBlokingShowing)
        {
            blockingTime += Time.deltaTime;
            if (blockingTime >= 30.0f)
            {
                blockingTime = 0.0f;
                isBlokingShowing = false;
            }

            return;
        }

        if (currentHint == this)
        {
            lastTime += Time.deltaTime;

            if (lastTime >= delay)
            {
                lastTime = 0;
                text.enabled = false;
                OnHide.Invoke(this);
                SetStateMiniMapsMark(false);
                currentHint = null;
                isBlokingShowing = true;

                imagePanel.enabled = false;
            }
        }

        // Removing inside the foreach is allowed only because break follows at once. Destroyed
        // entries are skipped but stay in the list.
        if (currentHint == null && listHints.Count > 0)
        {
            foreach (Hint item in listHints)
            {
                if (item)
                {
                    if (item.isBlokingShowing)
                        continue;

                    currentHint = item;
                    currentHint.QueueShow();
                    listHints.Remove(currentHint);
                    break;
                }
            }
        }
    }

    private void QueueShow()
    {
        imagePanel.enabled = true;
        // Looks up the text by messageID when shown, not when queued.
        text.text = XLocalization.Get(messageID);
        text.enabled = true;
        SetStateMiniMapsMark(true);
        OnShow.Invoke(this);
    }

    public void Show()
    {
        if (countShowing > 0)
        {
            countShowing--;
            listHints.Add(this);
        }
    }

    private void SetStateMiniMapsMark(bool state)
    {
        // Needs marks to be assigned; an empty array simply sets no marks.
        foreach (var item in marks)
        {
            item.migaet = state;
        }
    }


}
