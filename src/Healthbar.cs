/*
 * Shows a health bar driven by CharLife health changes. Each change sets the fill to current over
 * max HP, makes every child image opaque, holds it for showTime and then fades it out over
 * disappearingTime. Because the coroutine restarts on every change, each hit resets the timer.
 * When inWorld is set, the bar turns toward the main camera every physics step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Healthbar : MonoBehaviour 
{
    public Image healthbar;
    public bool inWorld;
    public float showTime;
    public float disappearingTime;

    private CharLife dObj;
    IEnumerator coroutine;

    Image[] healthImages;

    void Awake()
    {
        healthImages = GetComponentsInChildren<Image>();
        // CharLife is searched for anywhere under this object's root, so the bar need not sit on
        // the CharLife object itself.
        if (dObj == null) dObj = transform.root.GetComponentInChildren<CharLife>();
    }

    void Start() 
    {
        
        // OnEnable has already subscribed by now, so the handler is removed first to keep a single
        // subscription.
        if (dObj != null)    // если dObj был найден
        {
            dObj.OnHealthChanged -= UpdateHealthBar;
            dObj.OnHealthChanged += UpdateHealthBar; // то получаем событие при каждом изменении здоровья
        }

        foreach (var image in healthImages)
        {
            // The images start fully transparent and stay hidden until the first health change.
            image.color = new Color(image.color.r, image.color.g, image.color.b, 0);
        }
    }

    void FixedUpdate() 
    {
        if (inWorld) transform.LookAt(Camera.main.transform.position);
    }
    
    void OnEnable()
    {
        if (dObj != null) dObj.OnHealthChanged += UpdateHealthBar;
    }

    void OnDisable()
    {
        if (dObj != null) dObj.OnHealthChanged -= UpdateHealthBar;
    }

    void OnDestroy()
    {
        if (dObj != null) dObj.OnHealthChanged -= UpdateHealthBar;
    }

    public void UpdateHealthBar(float currentHP, float maxHP)
    {
        // For example, 30 of 120 HP gives a fill of 0.25; a maxHP of zero gives infinity or NaN.
        var prosent = currentHP / maxHP;

        healthbar.fillAmount = prosent;
        
        if(coroutine != null)
            StopCoroutine(coroutine);
        coroutine = HealthDisappearer();
        StartCoroutine(coroutine);
    }

    public IEnumerator HealthDisappearer()
    {   
        foreach (var image in healthImages)
        {
            image.color = new Color(image.color.r, image.color.g, image.color.b, 1);
        }

        yield return new WaitForSeconds(showTime);

        float t = 0;
        while (t < disappearingTime)
        {
            foreach (var image in healthImages)
            {
                // Alpha falls linearly, so halfway through disappearingTime it is 0.5.
                image.color = new Color(image.color.r, image.color.g, image.color.b, Mathf.Lerp(1, 0, t / disappearingTime));
            }

            yield return new WaitForSeconds(Time.deltaTime);

            t += Time.deltaTime;
        }
        
    }

}
