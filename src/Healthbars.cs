/*
 * Pools health bar objects and keeps each one over its target character. Every frame, Update moves
 * each pooled bar to its target's position plus an offset. It uses deltaDead when the target's
 * RagdollHelper reports ragdolled and deltaAlive otherwise, and it deactivates bars whose target
 * is destroyed or inactive. Every 0.1 seconds it walks CharLife.charlifes and calls SetTarget_NPS
 * for each one except CharParameters_Kostil.inst.clf. SetTarget_NPS first reuses a bar already
 * bound to that target, then a bar whose target is gone or inactive, and only then instantiates a
 * new one from goPrefab.
 */
using System.Collections.Generic;
using UnityEngine;

public class Healthbars : MonoBehaviour {

    /// <summary>
    /// Set in Awake; the last Healthbars to wake becomes the shared instance.
    /// </summary>
    public static Healthbars instance;

    public GameObject goPrefab;

    [SerializeField] private Vector3 deltaAlive;
    [SerializeField] private Vector3 deltaDead;

    private float _nextUpdate;
    private float _intervalOfHealthbarsUpdate = 0.1f;

    private List<Data> listData = new List<Data>();
    private class Data
    {
        public Transform trTarget;
        public Transform trHealthBar;

        public GameObject goTarget;
        public GameObject goHealthBar;

        public HealthbarA healthbarA;



        public Data(Transform trTarget,Transform trHealthBar)
        {
            this.trTarget = trTarget;
            this.trHealthBar = trHealthBar;
            this.goTarget = trTarget.gameObject;
            this.goHealthBar = trHealthBar.gameObject;
            this.healthbarA = goHealthBar.GetComponent<HealthbarA>();
        }

        public void UpdatePosition(Vector3 delta)
        {
            trHealthBar.position = trTarget.position + delta;
        }
    }

    private void Awake()
	{
        instance = this;
    }

    void Update()
    {
        for (int i = 0; i < listData.Count; i++)
        {
            // Also true once the target is destroyed, since destroyed Unity objects compare equal
            // to null.
            if (listData[i].trTarget == null)
            {
                if (listData[i].goHealthBar.activeSelf)
                    listData[i].goHealthBar.SetActive(false);

                continue;
            }

            if (!listData[i].goTarget.activeSelf)
            {
                if (listData[i].goHealthBar.activeSelf)
                    listData[i].goHealthBar.SetActive(false);
                continue;
            }
            // смотрит на характеристики NPS, берёт его координаты
            // и меняет координаты хелсбара

            if (listData[i].goTarget.GetComponent<RagdollHelper>() && listData[i].goTarget.GetComponent<RagdollHelper>().ragdolled)
            {
                listData[i].UpdatePosition(deltaDead);
            }
            else
            {
                listData[i].UpdatePosition(deltaAlive);
            }
        }

        // The target scan runs at most every 0.1 s: at Time.time 5.03, the next scan is due after
        // 5.13.
        if (_nextUpdate < Time.time)
        {
            _nextUpdate = Time.time + _intervalOfHealthbarsUpdate;

            for (int i = 0; i < CharLife.charlifes.Count; i++)
            {
                if (CharLife.charlifes[i])
                {
                    if (!CharLife.charlifes[i].Equals(CharParameters_Kostil.inst.clf))
                        SetTarget_NPS(CharLife.charlifes[i].transform);
                }

            }
        }
    }

    public void SetTarget_NPS(Transform newNPS)
    {
        for (int i = 0; i < listData.Count; i++)
        {
            if (listData[i].trTarget == newNPS)
            {
                if (!listData[i].goHealthBar.activeSelf)
                {
                    // dObj is set before activation so that HealthbarA.OnEnable subscribes to this
                    // character.
                    listData[i].healthbarA.dObj = newNPS.GetComponent<CharLife>();
                    listData[i].goHealthBar.SetActive(true);
                }
                return;
            }
        }
        for (int i = 0; i < listData.Count; i++)
        {
            // A bar whose target is gone or inactive is rebound instead of creating another.
            if (listData[i].goTarget == null || !listData[i].goTarget.activeSelf)
            {
                listData[i].trTarget = newNPS;
                listData[i].goTarget = newNPS.gameObject;
                listData[i].healthbarA.dObj = newNPS.GetComponent<CharLife>();
                listData[i].goHealthBar.SetActive(true);
                return;
            }
        }

        GameObject goNew = Instantiate(goPrefab);
        goNew.transform.SetParent(transform);
        // The new HealthbarA's Start then subscribes to this dObj.
        goNew.GetComponent<HealthbarA>().dObj = newNPS.GetComponent<CharLife>();
        goNew.gameObject.SetActive(true);
        listData.Add(new Data(newNPS, goNew.transform));
    }
}
