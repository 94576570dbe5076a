/*
 * ScriptableObject catalogue of collectible cards, loaded lazily from a Resources asset named
 * Collection, or created empty when that asset is missing. Static wrappers forward to the shared
 * instance. The instance methods find items by id or by first unfinished state, and pass fragment
 * or purchase changes to CollectionItem, which keeps progress in PlayerPrefs. Fragment additions
 * raise the static OnAddFragment event with the changed item.
 */
using UnityEngine;
using System;

using System.Collections.Generic;
using UnityEngine.Serialization;

public class Collection : ScriptableObject {
    private const string CollectionPath = "Resources";
    private const string CollectionAssetName = "Collection";
    private const string CollectionAssetExtension = ".asset";

    public List<CollectionItem> items = new List<CollectionItem>();

    private static Collection instance;

    /// <summary>
    /// Load is tried only while the cached field is null. The fallback instance is not saved as an
    /// asset, so its item list starts empty.
    /// </summary>
    public static Collection Instance {
        get {
            if (instance == null) {
                instance = Resources.Load<Collection>(CollectionAssetName);
                if (instance == null)
                    instance = CreateInstance<Collection>();
            }
            return instance;
        }
    }

    public Sprite CloseSpite;

    /// <summary>
    /// Raised after AddFragmentNextCard or AddFragment with the item that received fragments;
    /// BuyItem does not raise it.
    /// </summary>
    public static event Action<CollectionItem> OnAddFragment;

    public static void AddFragmentNextCardStatic(int countFragment = 1)
    {
        if (Instance != null)
            Instance.AddFragmentNextCard(countFragment);
    }
    public static void AddFragmentStatic(string id, int countFragment = 1)
    {
        if (Instance != null)
            Instance.AddFragment(id, countFragment);

    }

    public static CollectionItem GetItemByIDStatic(string id)
    {
        if (Instance != null)
            return Instance.GetItemByID(id);
        return null;
    }

    public static CollectionItem GetNextItemNoSuccessStatic()
    {
        if (Instance != null)
            return Instance.GetNextItemNoSuccess();
        return null;
    }

    public static CollectionItem GetNextOnlyBuyItemNoSuccessStatic()
    {
        if (Instance != null)
            return Instance.GetNextOnlyBuyItemNoSuccess();
        return null;
    }

    public static void BuyItemStatic(string id)
    {
        if (Instance != null)
            Instance.BuyItem(id);
    }

    public void AddFragmentNextCard(int countFragment = 1)
    {
        // There must be an unfinished item here, since the lookup result is used without a null
        // check.
        CollectionItem item = GetNextItemNoSuccess();
        item.AddProgress(countFragment);
        if (OnAddFragment != null)
        {
            OnAddFragment(item);
        }
    }

    public void AddFragment(string id, int countFragment = 1)
    {
        // The id must exist, because the GetItemByID result is used directly. The item is looked
        // up a second time for the event argument.
        GetItemByID(id).AddProgress(countFragment);
        if (OnAddFragment != null)
        {
            OnAddFragment(GetItemByID(id));
        }

    }

    public CollectionItem GetItemByID(string id){ 

		// This is a linear search; with duplicate ids, the first match in list order wins.
		CollectionItem item = items.Find(x => x.id == id);

		if (item == null)
			Debug.LogWarningFormat("[Collection] Collection item with the given id : [{0}] not found", id);
		return item;
	}

    /// <summary>
    /// Close and Progress items both qualify, so this returns the first not-yet-completed card in
    /// list order, or null once all are Success or Open.
    /// </summary>
    public CollectionItem GetNextItemNoSuccess() {
        foreach (CollectionItem item in items) {
            if (item.CurrentItemState != CollectionItemState.Success && item.CurrentItemState != CollectionItemState.Open)
                return item;
        }
        return null;
    }

    /// <summary>
    /// Same scan as GetNextItemNoSuccess, limited to items flagged onlyBuy.
    /// </summary>
    public CollectionItem GetNextOnlyBuyItemNoSuccess()
    {
        foreach (CollectionItem item in items)
        {
            if (item.CurrentItemState != CollectionItemState.Success && item.CurrentItemState != CollectionItemState.Open && item.onlyBuy)
                return item;
        }
        return null;
    }

    public void BuyItem(string id)
    {
        // The id search is repeated here rather than calling GetItemByID, so the method can return
        // right after the warning.
        CollectionItem item = items.Find(x => x.id == id);

        if (item == null)
        {
            Debug.LogWarningFormat("[Collection] Collection item with the given id : [{0}] not found", id);
            return;
        }
        // Items not marked onlyBuy are left unchanged, with no warning.
        if (item.onlyBuy)
            item.BuyItem();


    }
}
