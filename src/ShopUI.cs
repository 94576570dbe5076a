/*
 * Shows the shop as a single window. Show finds an existing ShopUI in the scene or instantiates
 * the prefab from Resources, brings its canvas to the front, rebuilds the item buttons and pauses
 * the app. Start renames the first two Shop items and sets their buy counts, then builds buttons
 * from Shop.Instance.items, keeping only items whose payment type Shop has enabled. Purchases and
 * restores go through Shop, and its callbacks play a sound, rebuild the list and show a small top
 * notification. Close, or Escape while this canvas is topmost, removes the canvas and destroys the
 * window, and both Close and OnDisable clear the pause.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ShopUI : MonoBehaviour {
    private const string PREFAB_NAME = "ShopUI";
    public RectTransform itemsContainer;
    public Text currentGold;
    public Button restoreButton;
    /// <summary>
    /// Set lazily by Show. Unity's null check treats a destroyed window as null, so Show searches
    /// or instantiates again after Close.
    /// </summary>
    private static ShopUI instance;
    public ShopItemButton shopItemButtonPrefab;
    public AudioClip success, error;
    private Canvas canvas;

    public static ShopUI Instance {
        get { 
            return instance;
        }
    }

    void Awake () {
        canvas = GetComponent<Canvas>();
    }
    // Use this for initialization
    void Start () {
        restoreButton.gameObject.SetActive(Shop.Instance.useInApps);
        SetShopItem();
        UpdateShopUI();
    }

    void SetShopItem() {
        // Only indices 0 and 1 are changed: item 0 becomes 100 with buyCount 100, and item 1
        // becomes 500 with buyCount 500. Other items keep their values.
        for (int i = 0; i < Shop.Instance.items.Count; ++i) {
            var shopItem = Shop.Instance.items[i];
            if (i == 0)
            {
                shopItem.name = "100金币";
                shopItem.buyCount = 100;
            }
            else if (i == 1)
            {
                shopItem.name = "500金币";
                shopItem.buyCount = 500;
            }
        }
    }

    void OnEnable () {
        // This subscription is paired with removals in OnDisable and OnDestroy, so a hidden or
        // destroyed window gets no restore callbacks.
        Shop.Instance.RestoreItemComplete += RestoreComplete;
    }

    void OnDisable () {
        Shop.Instance.RestoreItemComplete -= RestoreComplete;
        AppInfo.Instance.Pause = false;
    }

    void OnDestroy () {
        Shop.Instance.RestoreItemComplete -= RestoreComplete;
    }

    public void RestorePurchases () {
    }

    private void RestoreComplete (ShopItem _item) {
        SoundPlayer.Instance.Play(success);
        UpdateShopUI();

        UINotificationParameters parameters = UINotificationParameters.TopSmall;

        UINotification.ShowNotification(_item.icon, XLocalization.Get("Restore complete") + "\n" + XLocalization.Get(_item.name), 0, true, null, parameters);
    }

    public static void Show () {
        if (instance == null) {
            ShopUI shopUI = UnityEngine.Object.FindObjectOfType<ShopUI>();
            if (shopUI != null) instance = shopUI;
            else {
                shopUI = Resources.Load<ShopUI>(PREFAB_NAME);
                instance = Instantiate(shopUI);
            }
        }
        UIManager.SetToFront(instance.canvas);
        instance.UpdateShopUI();
        AppInfo.Instance.Pause = true;
    }

    public void Close () {
        UIManager.Remove(canvas);
        Destroy(gameObject);
        AppInfo.Instance.Pause = false;
    }

    public void BuyItem (ShopItem item) {
        Shop.Instance.BuyItem(item, BuyItemComplete, BuyItemFailure);
    }

    private void BuyItemComplete (ShopItem item) {
        SoundPlayer.Instance.Play(success);
        UpdateShopUI();
        UINotificationParameters parameters = UINotificationParameters.TopSmall;
        UINotification.ShowNotification(item.icon, XLocalization.Get("The item was bought") + "\n"+ XLocalization.Get(item.name), 0, true, null, parameters);
    }

    private void BuyItemFailure () {
        SoundPlayer.Instance.Play(error);
    }

        private void UpdateShopUI () {
        currentGold.text = AchievementsManager.CurrentGold.ToString();

        // Old buttons are removed before new ones are made. Destroy takes effect at frame end, so
        // old and new buttons share the container until then.
        ShopItemButton[] itemButtons = itemsContainer.GetComponentsInChildren<ShopItemButton>();
        if(itemButtons.Length > 0) {
            for( int i = 0; i < itemButtons.Length; i++)
                Destroy(itemButtons[i].gameObject);
        }

        if (Shop.Instance.items.Count > 0) {
            for (int i = 0; i < Shop.Instance.items.Count; ++i) {
                ShopItem item = Shop.Instance.items[i];
                if (CheckUseItem(item)) {
                    ShopItemButton shopItem = Instantiate(shopItemButtonPrefab);
                    shopItem.transform.SetParent(itemsContainer);
                    // SetParent keeps world position by default, which can alter the scale, so the
                    // local scale is reset to one.
                    shopItem.transform.localScale = Vector3.one;
                    shopItem.Setup(item);
                }
            }
        }
    }

    void Update() {
        if (UIManager.isTopWindow(canvas) && Input.GetKeyDown(KeyCode.Escape)) Close();
    }

    private bool CheckUseItem(ShopItem item) {
        // NONE and any other type not listed hide the item. For example, a GOLD item shows only
        // while Shop.Instance.useGold is true.
        if (item.paymentType == ShopItemPaymentType.NONE) return false;
        if (item.paymentType == ShopItemPaymentType.GOLD) return Shop.Instance.useGold;
        if (item.paymentType == ShopItemPaymentType.SHARING) return Shop.Instance.useSharing;
        if (item.paymentType == ShopItemPaymentType.VIDEOADS) return Shop.Instance.useAds;
        return false;
    }
}
