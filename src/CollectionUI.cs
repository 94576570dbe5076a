/*
 * Singleton window that lists every Collection item as a CollectionItemButton. ShowStatic and
 * CloseStatic find an instance in the scene or instantiate the CollectionUI prefab from Resources.
 * They then switch between the hidden NOVIS state and MAIN, and entering MAIN rebuilds all buttons
 * from Collection.Instance. UIManager handles front ordering, and Escape closes the window only
 * when it is the top one.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectionUI : MonoBehaviour
{

    private const string PREFAB_NAME = "CollectionUI";
    public RectTransform mainWindow;
    public RectTransform itemsContainer;
    public Text currentGold;
    private static CollectionUI instance;
    public CollectionItemButton collectionItemButtonPrefab;
    public AudioClip success;
    public AudioClip error;
    /// <summary>
    /// Tracks which panel is visible; it changes only through ChangeState.
    /// </summary>
    public CollectionUIState state = CollectionUIState.NOVIS;

    private Canvas canvas;

    public static CollectionUI Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Lazily finds or creates the instance, so this works before any CollectionUI exists in the
    /// scene.
    /// </summary>
    public static void ShowStatic()
    {
        if (Instance == null)
            Init();
        Instance.Show();
    }

    public static void CloseStatic()
    {
        if (Instance == null)
            Init();
        Instance.Close();
    }

    static void Init()
    {
        // An instance already in the scene is used before a new copy of the prefab. Instance stays
        // null until this runs, because Awake does not assign it.
        CollectionUI newSingleton = FindObjectOfType<CollectionUI>();

        if (newSingleton != null)
        {
            instance = newSingleton;
        }
        else
        {
            CollectionUI prf = Resources.Load<CollectionUI>(PREFAB_NAME);
            instance = Instantiate<CollectionUI>(prf);
        }
    }

    void Awake()
    {
        canvas = GetComponent<Canvas>();
    }

    void Start()
    {

    }

    /// <summary>
    /// Brings the canvas to the front, rebuilds the items and sets the app pause flag; Close does
    /// not clear that flag.
    /// </summary>
    public void Show()
    {
        UIManager.SetToFront(canvas);
        ChangeState(CollectionUIState.MAIN);
        AppInfo.Instance.Pause = true;
    }

    public void Close()
    {
        UIManager.Remove(canvas);                
        ChangeState(CollectionUIState.NOVIS);
    }

    void UpdateCollectionUI()
    {
        // Destroys the existing tiles and creates one per item in list order. Destroy is deferred
        // to the end of the frame, so old and new tiles coexist briefly.
        CollectionItemButton[] buttons = itemsContainer.GetComponentsInChildren<CollectionItemButton>();

        if (buttons.Length > 0)
        {
            for (int i = 0; i < buttons.Length; i++)
                Destroy(buttons[i].gameObject);
        }
        if (Collection.Instance.items.Count > 0)
        {
            for (int i = 0; i < Collection.Instance.items.Count; i++)
            {
                CollectionItem item = Collection.Instance.items[i];
                CollectionItemButton ciButton = Instantiate<CollectionItemButton>(collectionItemButtonPrefab);
                ciButton.transform.SetParent(itemsContainer);
                // Scale is reset after parenting because SetParent keeps world scale by default,
                // which would distort the tile under a scaled canvas.
                ciButton.transform.localScale = Vector3.one;
                ciButton.Setup(item);
            }
        }
    }

    public bool isAccessOpen(string id)
    {
        // Index 0 is always accessible; otherwise the item just before it must be Open. Unknown
        // ids also map to 0, so they count as accessible.
        int index = GetIndexItem(id);
        if (index == 0)
            return true;
        if (Collection.Instance.items[index - 1].CurrentItemState == CollectionItemState.Open)
            return true;
        return false;

    }

    // влоб, на адекватность либо отказано либо уже нет времени заморачиваться
    private int GetIndexItem(string id)
    {
        for (int i = 0; i < Collection.Instance.items.Count; i++)
            if (Collection.Instance.items[i].id == id)
                return i;
        // A missing id falls back to 0 rather than -1, which isAccessOpen treats as the first
        // item.
        return 0;
    }


    void Update()
    {
        if (UIManager.isTopWindow(canvas))
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Close();
            }
        }
    }

    void ChangeState(CollectionUIState state)
    {
        this.state = state;

        // The main panel is active only in MAIN, so NOVIS hides it while the object stays alive.
        mainWindow.gameObject.SetActive(state == CollectionUIState.MAIN);

        switch (state)
        {
            case CollectionUIState.NOVIS:
                break;

            case CollectionUIState.MAIN:
                UpdateCollectionUI();
                break;

        }
    }

    public enum CollectionUIState
    {
        NOVIS,
        MAIN
    }
}
