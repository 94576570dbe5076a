/*
 * Card tile in the collection grid that shows one CollectionItem's state and reacts to taps. Setup
 * binds the item, recalculates its state and redraws. ClickCard either shows an alert through
 * AlertWindow or, for a completed card whose predecessor is open, marks it Open and redraws.
 * Drawing picks sprite, slider and button settings by state, using the shared close sprite until
 * the card is opened.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


public class CollectionItemButton : MonoBehaviour
{
    
    private CollectionItem item;

    public Image card;
    public Image cross;
    public UnityEngine.UI.Slider slider;
    public Button openItem;


    public void Setup(CollectionItem item)
    {
        this.item = item;
        card.sprite = item.openSprite;
        slider.value = 0;
        gameObject.SetActive(true);
        // State is recomputed before drawing so the tile matches the stored fragment count even if
        // it changed elsewhere.
        item.CalculateState();
        ChangeState();
    }

    void ChangeState()
    {
        Text textSlider = slider.GetComponentInChildren<Text>();       // слайдер, верхняя надпись
        // The float casts avoid integer division, which would give 0 for any partial count; 3 of 5
        // fragments gives 0.6.
        slider.value = (float)item.CurrentCount / (float)item.countFragments;
        switch (item.CurrentItemState)
        {
            // Unstarted cards hide the slider and keep the close sprite, though the count text is
            // still filled in.
            case CollectionItemState.Close:
                textSlider.text = string.Format("{0}/{1}", item.CurrentCount, item.countFragments);
                slider.gameObject.SetActive(false);
                card.sprite = Collection.Instance.CloseSpite; 
                openItem.enabled = false;
                break;
            case CollectionItemState.Progress:
                slider.gameObject.SetActive(true);
                textSlider.text = string.Format("{0}/{1}", item.CurrentCount, item.countFragments);
                card.sprite = Collection.Instance.CloseSpite;
                openItem.enabled = false;
                break;
            // Completed but unopened cards still show the close sprite. The slider is labelled
            // with the localized open text, and the open button is enabled.
            case CollectionItemState.Success:
                card.sprite = Collection.Instance.CloseSpite;
                slider.gameObject.SetActive(true);

                textSlider.text = XLocalization.Get("open");
                cross.enabled = false;
                openItem.enabled = true;
                break;
            // Only this state shows the item's own sprite; the open button's enabled flag is left
            // as it was.
            case CollectionItemState.Open:
                card.sprite = item.openSprite;

                slider.gameObject.SetActive(false);
                cross.enabled = false;
                break;
        }
    }

    public void OpenCard()
    {
        // Persisted through PlayerPrefs, and CalculateState never overrides Open afterwards.
        item.CurrentItemState = CollectionItemState.Open;
        ChangeState();


    }



    public void ClickCard()
    {
        switch (item.CurrentItemState)
        {
            case CollectionItemState.Close:
                AlertWindow.Show(XLocalization.Get("search_all_fragments"));
                break;
            case CollectionItemState.Progress:

                // Shows the remaining fragments, e.g. 5 needed and 2 found shows 3 after the
                // localized text.
                AlertWindow.Show(XLocalization.Get("left_to_find") + " " + (item.countFragments - item.CurrentCount));
                break;
            case CollectionItemState.Success:
                // Cards open in list order: CollectionUI allows this one only if it is first or
                // the card before it is Open. CollectionUI.Instance must already be set at this
                // point.
                if (CollectionUI.Instance.isAccessOpen(item.id))
                    OpenCard();
                else
                    AlertWindow.Show(XLocalization.Get("open_all_previous_card"));
                break;
            case CollectionItemState.Open:
                
                break;
        }
    }

    public void ShowShop()
    {
        ShopUI.Show();
    }


}
