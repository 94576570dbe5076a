/*
 * Fills a health bar to current over max HP whenever the linked CharLife raises OnHealthChanged.
 * It then shows all its Images at full alpha for showTime seconds and fades them out over
 * disappearingTime. Each health change stops the running fade and starts a new one, so only the
 * latest runs. The Images start hidden, and when inWorld is set the bar turns to face the main
 * camera each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HealthbarA : MonoBehaviour {
    public Image healthbar;
    public bool inWorld;

    public float showTime;
    public float disappearingTime;

    private IEnumerator coroutine;
    private Transform _mainCamera = null;

    public CharLife dObj;

    private Image[] healthImages;

    private void Awake()
    {
        // Images on this object and its active children; they share one alpha for showing and
        // fading.
        healthImages = GetComponentsInChildren<Image>();
    }

    void Start()
    {
        // OnEnable subscribes as well, so the handler is removed first to keep a single subscription.
        if (dObj != null)
        {
            dObj.OnHealthChanged -= UpdateHealthBar;
            dObj.OnHealthChanged += UpdateHealthBar;
        }

        foreach (var item in healthImages)
            item.color = new Color(item.color.r, item.color.g, item.color.b, 0);
    }

    private void Update()
    {
        // Camera.main is looked up once and cached; until a main camera exists the frame does
        // nothing.
        if (_mainCamera == null)
        {
            if (Camera.main)
            {
                _mainCamera = Camera.main.transform;
            }
            else
            {
                return;
            }
        }

        if (_mainCamera == null)
            return;

        if (inWorld)
            transform.LookAt(_mainCamera.position);
	}

    private void OnEnable()
    {
        if (dObj != null)
            dObj.OnHealthChanged += UpdateHealthBar;

        // Hides the Images without deactivating the object, so a bar stays invisible until the
        // first health change.
        SetActive(false);
    }

    private void OnDisable()
    {
        if (dObj != null)
            dObj.OnHealthChanged -= UpdateHealthBar;

        if (coroutine != null)
        {
            StopCoroutine(coroutine);
            coroutine = null;
        }

        SetActive(false);
    }

    public void UpdateHealthBar(float currentHP, float maxHP)
    {
        // For example, 25 of 100 HP fills a quarter of the bar.
        float ratio = currentHP / maxHP;
        healthbar.fillAmount = ratio;

        if (coroutine != null)
        {
            StopCoroutine(coroutine);
            coroutine = null;
        }

        coroutine = HealthDisappearer();

        // Activation runs OnEnable, which hides the Images, and the coroutine then shows them
        // again; Unity cannot start a coroutine on an inactive object.
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);
        StartCoroutine(coroutine);
    }

    void Check()
    {
        if (!gameObject.activeSelf)
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
                coroutine = null;
            }
    }

    public IEnumerator HealthDisappearer()
    {
        Check();
        for (int i = 0; i < healthImages.Length; i++)
        {
            var item = healthImages[i];
            item.color = new Color(item.color.r, item.color.g, item.color.b, 1);
        }

        yield return new WaitForSeconds(showTime);
        Check();
        float counter = 0;
        while (counter < disappearingTime)
        {
            for (int i = 0; i < healthImages.Length; i++)
            {
                var item = healthImages[i];
                // Alpha falls linearly: with disappearingTime 2, a counter of 0.5 gives alpha
                // 0.75.
                item.color = new Color(item.color.r, item.color.g, item.color.b, Mathf.Lerp(1.0f, 0, (counter / disappearingTime)));
            }

            yield return new WaitForSeconds(Time.deltaTime);
            Check();
            counter += Time.deltaTime;
        }
    }

    public void SetActive(bool value)
    {
        if (coroutine != null)
            StopCoroutine(coroutine);
        foreach (var item in healthImages)
            if (value)
                item.color = new Color(item.color.r, item.color.g, item.color.b, 1);
            else
                item.color = new Color(item.color.r, item.color.g, item.color.b, 0);
    }
}
