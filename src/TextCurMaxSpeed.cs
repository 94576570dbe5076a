/*
 * Shows maximum speed scaled by ten and truncated, so 3.27 reads 32. It refreshes on the change
 * event only between OnEnable and OnDisable.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TextCurMaxSpeed : MonoBehaviour 
{
	private void OnEnable()
	{
		CharParameters_Kostil.inst.onChangeMax_speed.AddListener(OnChangeMaxSpeed);
		GetComponent<Text>().text = ((int)(CharParameters_Kostil.inst.Max_speed * 10)).ToString();
	}

	private void OnDisable()
	{
		CharParameters_Kostil.inst.onChangeMax_speed.RemoveListener(OnChangeMaxSpeed);
	}

	private void OnChangeMaxSpeed(float newMaxSpeed)
	{
		GetComponent<Text>().text = ((int)(newMaxSpeed * 10)).ToString();
	}
}
