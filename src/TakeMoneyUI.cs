/*
 * Animates a gold counter whenever AchievementsManager reports a change. A panel slides to x =
 * -120 and the number counts from the shown value to the current gold over 2 seconds. Once the
 * count reaches the target, the panel slides back to x = 185 after a 1 second delay.
 */
using UnityEngine;
using UnityEngine.UI;

public class TakeMoneyUI : MonoBehaviour
{
	[SerializeField]
	private GameObject _takedMoneyPanel;
	[SerializeField]
	private Text _moneyText;
	private bool _showPanel;
	private int _currentMoney;
	private int _targetMoney;
	private LTDescr _ltdescr;

	private void Awake()
	{
		AchievementsManager.onGoldChanged += OnGoldChangeEvent;
	}

	private void Start()
	{
		_currentMoney = AchievementsManager.CurrentGold;
		_targetMoney = _currentMoney;
		_moneyText.text = string.Empty + _targetMoney;
	}

	private void OnGoldChangeEvent()
	{
		TakeNewMoney();
	}

	private void TakeNewMoney()
	{
		_targetMoney = AchievementsManager.CurrentGold;
		if (_ltdescr != null)
		{
			_ltdescr.reset();
		}

		// While the panel is already showing, only _targetMoney changes here. The running count
		// finishes, and its onComplete, ShowTakedMoney, chains another tween toward the new
		// target.
		if(_currentMoney != _targetMoney && !_showPanel && _takedMoneyPanel != null)
		{
			_ltdescr = null;
			_showPanel = true;
			LeanTween.moveX(_takedMoneyPanel.GetComponent<RectTransform>(), -120f, 0.3f);
			ShowTakedMoney();
		}
	}

	private void UpdateValueMoney(float updateValueMoney)
	{
		_currentMoney = (int)updateValueMoney;
		_moneyText.text = _currentMoney.ToString();
        if (_currentMoney == _targetMoney && _takedMoneyPanel != null)
		{			
			 _ltdescr = LeanTween.moveX(_takedMoneyPanel.GetComponent<RectTransform>(), 185f, 0.3f);
			_ltdescr.setDelay(1f);
			_showPanel = false;
		}
    }

	private void ShowTakedMoney()
	{
		if (_currentMoney != _targetMoney)
		{
			LeanTween.value(gameObject, UpdateValueMoney, _currentMoney, _targetMoney, 2f).onComplete = ShowTakedMoney;	
		}
	}
}
