/*
 * Registers itself as the static Instance in Awake and activates the comix object in Start.
 */
using UnityEngine;

public class ComixShower : MonoBehaviour {

    public static ComixShower Instance;
    public GameObject comix;
    private void Awake()
    {
        Instance = this;
    }
    void Start () 
    {
        ShowComix();
	}

    // Update is called once per frame
    void Update () {
		
	}

    void ShowComix()
    {
        comix.SetActive(true);
    }
}
