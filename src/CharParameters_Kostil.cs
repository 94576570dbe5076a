/*
 * Holds the character's upgradeable stats (speed, strength, stamina, health multiplier) and
 * upgrade points, stores them in PlayerPrefs under keys ending in the character name, and reads
 * experience, level and gold from AchievementsManager. Each stat setter pushes the new value into
 * the third-person controller or CharLife, raises its UnityEvent and calls SaveParams. Awake loads
 * the saved values, applies them to the components, listens for level-ups and starts a save loop
 * that runs every second.
 */
using UnityEngine;

public class CharParameters_Kostil : MonoBehaviour {
	/// <summary>
	/// Set in Awake to the latest instance; ShopItem reaches Money through it.
	/// </summary>
	public static CharParameters_Kostil inst;
	public UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter tpc;
	public CharLife clf;


	[System.Serializable]
	public class EventChangeIntValue : UnityEngine.Events.UnityEvent<int> { }
	[System.Serializable]
	public class EventChangeFloatValue : UnityEngine.Events.UnityEvent<float> { }
	[HideInInspector]
	public EventChangeIntValue onChangeExpirence = new EventChangeIntValue();
	[HideInInspector]
	public EventChangeIntValue onChangeMoney = new EventChangeIntValue();
	[HideInInspector]
	public EventChangeFloatValue onChangeMax_speed = new EventChangeFloatValue();
	[HideInInspector]
	public EventChangeFloatValue onChangeMax_strangth = new EventChangeFloatValue();
	[HideInInspector]
	public EventChangeFloatValue onChangeMax_stamina = new EventChangeFloatValue();
	[HideInInspector]
	public EventChangeFloatValue onChangeMax_maxHealth = new EventChangeFloatValue();
	#region Children
	
	/// <summary>
	/// Values last written to PlayerPrefs; SaveParams compares against them and writes only changed
	/// stats. They start at 0, so after LoadParams (floats at least 1) the first SaveParams writes
	/// all four floats.
	/// </summary>
	private int lastUpgragePoints;
	private float last_max_speed;
	private float last_max_strangth;
	private float last_max_stamina;
	private float last_max_health;

    public int Expirence
    {
        get
        {
            return AchievementsManager.CurrentXP;
        }
    }
    private int upgradePoints;
    public int ExpirencePoints
    {
		get
		{
			return upgradePoints;
		}
		set
		{
            upgradePoints = value;
            onChangeExpirence.Invoke(value);
            SaveParams();
        }
    }
    public int Level
    {
        get
        {
            return AchievementsManager.CurrentLvl;
        }
    }
    /// <summary>
    /// The setter turns an absolute amount into a delta for AddGold. For example, setting 150 when
    /// gold is 100 adds 50, and the event then reports the resulting gold.
    /// </summary>
    public int Money
    {
        get
        {
            return AchievementsManager.CurrentGold;
        }
        set
        {
            AchievementsManager.AddGold(value - AchievementsManager.CurrentGold);
            onChangeMoney.Invoke(AchievementsManager.CurrentGold);
            SaveParams();
        }
    }
    private float max_speed=1;
	public float Max_speed
	{
		get
		{
			return max_speed;
		}
		set
		{
			max_speed = value;
            // Maps the stat to an animation speed: 1 gives 1, 3 gives 1 + sqrt(1) = 2, and 5 gives
            // about 2.41, so each gain is smaller as the stat grows.
            tpc.m_AnimSpeedMultiplier = 1 + Mathf.Sqrt((max_speed - 1) / 2);
            onChangeMax_speed.Invoke(max_speed);
            SaveParams();
        }
    }
    private float max_strangth=1;
	public float Max_strangth
	{
		get
		{
			return max_strangth;
		}
		set
		{
			max_strangth = value;
            tpc.strangthParam = max_strangth;
            onChangeMax_strangth.Invoke(value);
            SaveParams();
        }
    }
    private float max_stamina = 1;
	public float Max_stamina
	{
		get
		{
			return max_stamina;
		}
		set
		{
			max_stamina = value;
            tpc.staminaParam = max_stamina;
            tpc.staminaMaxParam = max_stamina;
            onChangeMax_stamina.Invoke(value);
            SaveParams();
        }
    }
    private float max_health = 3;
	public float Max_health
	{
		get
		{
			return max_health;
		}
		set
		{
			max_health = value;
            // Stored as a multiplier of 100 health points, so 3 becomes 300 on CharLife, and then
            // RestoreHealth is called.
            clf.MaxHealth = max_health * 100;
            clf.RestoreHealth();
            onChangeMax_maxHealth.Invoke(value);
            SaveParams();
        }
    }

    private string charName = "WhiteMan";

    #endregion

    private void Awake()
    {
		tpc = gameObject.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>();
		clf = gameObject.GetComponent<CharLife>();

        inst = this;
		// The fields are loaded and then written straight to the components rather than through
		// the setters, so no change events fire and nothing is saved here.
		LoadParams();
		if (tpc)
		{
			tpc.staminaParam = max_stamina;
			tpc.staminaMaxParam = max_stamina;
			tpc.strangthParam = max_strangth;
			tpc.m_AnimSpeedMultiplier = 1 + Mathf.Sqrt((max_speed - 1) / 2);
		}
		if (clf)
		{
			clf.MaxHealth = max_health*100;
			clf.RestoreHealth();
		}
        AchievementsManager.OnLevelUp += AchievementsManager_OnLevelUp;
        // After a 10 second delay SaveParams runs every second; its change checks mean most of
        // these calls write nothing.
        InvokeRepeating("SaveParams", 10, 1);
	}

	private void Update()
    {
        // Pressing O grants 500 XP through AddExp.
        if (Input.GetKeyDown(KeyCode.O))
            AddExp(500);
    }
    public void AddExp(int count)
    {
        AchievementsManager.AddXP(count);
    }
    /// <summary>
    /// PlayerPrefs.Save runs even when SaveParams found no change and skipped its own save.
    /// </summary>
    public void ForceToSave()
    {
        SaveParams();
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Adds two upgrade points per level by changing the field directly, so onChangeExpirence is
    /// not raised; SaveParams then stores the new count.
    /// </summary>
    private void AchievementsManager_OnLevelUp(int level)
    {
        AddExp(0);
        upgradePoints += 2;
        SaveParams();
    }

    void LoadParams()
    {
        upgradePoints = PlayerPrefs.GetInt("expirencePoints" + charName);
        // Missing keys read as 0 and are clamped to each minimum, so a first run starts every stat
        // at 1 (health 100), not at the field defaults.
        max_speed = Mathf.Clamp(PlayerPrefs.GetFloat("max_speed"+ charName), 1, 5);
        max_strangth = Mathf.Clamp(PlayerPrefs.GetFloat("max_strangth"+ charName), 1, 10);
        max_stamina = Mathf.Clamp(PlayerPrefs.GetFloat("max_stamina" + charName), 1, 5);
        max_health = Mathf.Clamp(PlayerPrefs.GetFloat("max_health" + charName), 1, 1000);
    }
	void SaveParams()
	{
        bool needSave = false;
        if (upgradePoints != lastUpgragePoints)
        {
            lastUpgragePoints = upgradePoints;
            PlayerPrefs.SetInt("expirencePoints" + charName, upgradePoints);
            needSave = true;
        }

        if (max_speed != last_max_speed)
        {
            last_max_speed = max_speed;
            PlayerPrefs.SetFloat("max_speed" + charName, max_speed);
            needSave = true;
        }
        if (max_strangth != last_max_strangth)
        {
            last_max_strangth = max_strangth;
            PlayerPrefs.SetFloat("max_strangth" + charName, max_strangth);
            needSave = true;
        }
        if (max_stamina != last_max_stamina)
        {
            last_max_stamina = max_stamina;
            PlayerPrefs.SetFloat("max_stamina" + charName, max_stamina);
            needSave = true;
        }
        if (max_health != last_max_health)
        {
            last_max_health = max_health;
            PlayerPrefs.SetFloat("max_health" + charName, max_health);
            needSave = true;
        }

        if (needSave)
            PlayerPrefs.Save();
	}
}
