/*
 * Serializable card definition whose fragment count and state live in PlayerPrefs under keys built
 * from its id. Progress therefore survives restarts, and items sharing an id share progress.
 * AddProgress and BuyItem change the count, then CalculateState derives Close, Progress or Success
 * from it. Open is set only from outside and then sticks.
 */
using System;

using UnityEngine;

using UnityEngine.Advertisements;

[Serializable]
public class CollectionItem {

    // Уникальный ИД
    public string id;

    // Имя 
    public string name;


    public string description;

    // Только покупка 
    public bool onlyBuy;

    // Текущий прогресс
    private int currentProgress;



    private bool inapp;

    // Количество фрагментов для сборки карты
    public int countFragments;

    public Sprite openSprite;

    // Открытие ивента карты по цепочке, ID карты от которой зависит открытие
    private int DependedID;

    public int CurrentCount {
        get {
            // Reads default to 0 for an id with nothing stored, and each write goes straight to
            // PlayerPrefs.
            return PlayerPrefs.GetInt("CollectionItemCount_" + id, 0);
        }
        private set {
            PlayerPrefs.SetInt("CollectionItemCount_" + id, value);
        }
    }

    public CollectionItemState CurrentItemState
    {
        get
        {
            // Defaults to Close when no state was ever stored for this id.
            return (CollectionItemState)PlayerPrefs.GetInt("CollectionItemState_" + id, (int)CollectionItemState.Close);
        }
        set
        {
            PlayerPrefs.SetInt("CollectionItemState_" + id, (int)value);
        }

    }

    public void AddProgress(int countFragments = 1)
    {        
        CurrentCount += countFragments;
        // Clamping happens only for positive additions: 3 + 4 with countFragments 5 stores 5. A
        // negative delta is stored unclamped and can go below zero.
        if (countFragments>0)
            CurrentCount = Mathf.Clamp(CurrentCount, 0, this.countFragments);
        CalculateState();
    }

    public void BuyItem()
    {
        CurrentCount= countFragments;
        CalculateState();
    }

	public bool HasMaxCount{get{ return false;}}

    public void CalculateState()
    {
        // Open is final and never recomputed. Otherwise, 5 of 5 gives Success, 0 gives Close, and
        // 2 of 5 gives Progress; a negative count also lands in Progress.
        if (CurrentItemState == CollectionItemState.Open)
            return;
        if (CurrentCount >= countFragments)
        {
            CurrentItemState = CollectionItemState.Success;
            return;
        }
   

        if (CurrentCount == 0)
        {
            CurrentItemState = CollectionItemState.Close;
            return;
        }

        CurrentItemState = CollectionItemState.Progress;
    }



}
