/*
 * Base for scene controllers that tracks screen size, re-lays out every MUIComponent when it
 * changes, and draws a bottom banner when the application has one. Per-frame work and Escape-key
 * presses are routed to virtual hooks that subclasses override.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class MScene : MonoBehaviour
{
    public GameObject back;
    Vector2 screenSize;

    protected virtual void Start()
    {
        screenSize = new Vector2();

        // Size is recorded first so the next OnGUI sees no change, and InitGui runs before
        // resizeGUI so components it creates are positioned too.
        resizeBase();
        InitGui();
        resizeGUI();
    }

    protected virtual void InitGui()
    {

    }


    void OnGUI()
    {
        if (screenSize.x != Screen.width || screenSize.y != Screen.height)
            resize();

        if (MApplication.instance.hasBanner)
            GUI.DrawTexture(new Rect(0, Screen.height - MBanner.height, Screen.width, MBanner.height), MAssets.getTexture("banner/banner"));

    }

    protected virtual void OnResize() { }

    protected virtual void OnUpdate() { }

    protected virtual void OnBackClick() { }


    void Update()
    {
        OnUpdate();

        // On Android the back button also arrives as KeyCode.Escape.
        if (Input.GetKeyDown(KeyCode.Escape))
            OnBackClick();
    }

    void resize()
    {
        resizeBase();
        resizeGUI();
        OnResize();
    }


    void resizeBase() => screenSize.Set(Screen.width, Screen.height);


    void resizeGUI()
    {
        MUIComponent[] guis = FindObjectsOfType<MUIComponent>();
        foreach (MUIComponent ctrl in guis)
            ctrl.OnResize();
    }


    /// <summary>
    /// Each helper throws NullReferenceException when no active object has that name.
    /// </summary>
    public MButton getButton(string name)    => GameObject.Find(name).GetComponent<MButton>();
    public MLabel  getLabel( string name)    => GameObject.Find(name).GetComponent<MLabel>();
    public MSprite getSprite(string name)    => GameObject.Find(name).GetComponent<MSprite>();
    public MSound  getSound( string name)    => GameObject.Find(name).GetComponent<MSound>();
    public MSlider getSlider(string name)    => GameObject.Find(name).GetComponent<MSlider>();

}
