using UnityEngine;

public class BayPatrons : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}

	/// <summary>
	/// Costs 100 money for 100 ammo; the purchase is refused when the balance is below 100.
	/// </summary>
	public void OnClick () {

		//very small
		
		if(Balance.balance < 100)
			return;
		
		//how much
		Balance.balance -= 100;
		PatronsText.patronsCount += 100;
	}
}
