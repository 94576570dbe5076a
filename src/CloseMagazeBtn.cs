/*
 * Button handler that hides the assigned magaz object.
 */
using UnityEngine;

public class CloseMagazeBtn : MonoBehaviour 
{
		public Transform magaz;
    void Start () 
	{
        
	}
	
	public void ClickBtn () 
	{
        magaz.gameObject.SetActive(false);
		
	}
}
