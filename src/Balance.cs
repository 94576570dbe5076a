using System;
using UnityEngine;
using UnityEngine.UI;

public class Balance : MonoBehaviour
{
	//all money
	public static int balance = 1000;

	private Text txt;

	// Use this for initialization
	void Start () {
		//load balance
		balance = PlayerPrefs.GetInt ("balance", balance);
		txt = GetComponent<Text> ();
		InvokeRepeating ("Work", 0f, 0.5f);
	}
	
	/// <summary>
	/// Saves every 0.5 s; changes made in between are lost if the app is killed.
	/// </summary>
	void Work () {
		txt.text = String.Empty + balance;
		//sava balance
		PlayerPrefs.SetInt ("balance", balance);
	}
}
