/*
 * Swaps the player object for the prefab of the selected main character whenever StaticParams
 * reports a change, and once on enable. The ID counts only mainCharacter entries in NpcAsset. The
 * old player's position, yaw, health and stamina are carried over, and AI characters attacking it
 * are retargeted to the new one. Health and stamina are written back by a delayed SetParams call,
 * which reads the values OnIDChange stored in the shared fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterReplacer : MonoBehaviour
{ 
	[SerializeField]
	private int _defaultCharacterID = -1;

	/// <summary>
	/// -1 marks that nothing has been saved yet; SetParams restores values only after a health
	/// value has been recorded.
	/// </summary>
	private float _rememberedHealth = -1;
	private float _rememberedStamin = -1;

	void OnEnable()
	{
		// A stored ID takes priority; the inspector default is applied only when none is set and
		// the default is non-negative.
		if (MainCharacter.StaticParams.GetCharID() < 0 && _defaultCharacterID >= 0)
			MainCharacter.StaticParams.SetCharID(_defaultCharacterID);
		
		MainCharacter.StaticParams.onCharChanged += OnIDChange;
		OnIDChange();
	}

	void OnDisable()
	{
		MainCharacter.StaticParams.onCharChanged -= OnIDChange;
	}

	void OnIDChange()
	{
		int charID = MainCharacter.StaticParams.GetCharID();
		if (charID < 0)
			return;

		Transform oldCharacter = null;
		Transform newCharacter = null;

		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if (player != null)
			oldCharacter = player.transform;

		//поиск текущего персонажа в asset
		int numberMainChar = 0;
		foreach (NpcItem npc in NpcAsset.Instance.Npcs)
		{
			if (npc.npcType != NpcTypes.NpcType.mainCharacter)
				continue;
			
			// Example: with entries [mainCharacter, car, mainCharacter], charID 1 selects the
			// third entry, because entries of other types are not counted.
			if (numberMainChar == charID)
			{
				newCharacter = npc.npcPrefab;
				break;
			}

			numberMainChar ++;

		}
	
		if (oldCharacter == null || newCharacter == null)
			return;

		//сохраним критические параметры
		if (oldCharacter.GetComponent<CharLife>())
		{
			_rememberedHealth = oldCharacter.GetComponent<CharLife>().CurrentHealth;
			_rememberedStamin = oldCharacter.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>().staminaParam;
		}

		Vector3 pos = oldCharacter.position;
		Vector3 angl = oldCharacter.eulerAngles;
		// Only yaw is kept, so the new character spawns upright even if the old one was tilted.
		angl.x = 0;
		angl.z = 0;

		//поиск агрессоров
		List<AICharacter> curAggresors = new List<AICharacter>();
		AICharacter[] ai_chars = GameObject.FindObjectsOfType<AICharacter>();
		foreach (AICharacter c in ai_chars)
		{
			if (c.AttackTarget == null)
			{
				continue;
			}
			if (c.AttackTarget == oldCharacter)
				curAggresors.Add(c);
		}

		//удаляем старого
		Destroy(oldCharacter.gameObject);
		//спавним нового
		Transform newHero = Instantiate(newCharacter, pos, Quaternion.Euler(angl));

		//переделываем агрессоров на новую цель
		foreach (AICharacter c in curAggresors)
			c.Attack(newHero);

		// The delay lets the old object's deferred Destroy finish, so the tag lookup in SetParams
		// finds the new hero.
		Invoke("SetParams", 0.2f);
	}

	void SetParams()
	{
		Transform newCharacter = null;
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if (player != null)
			newCharacter = player.transform;
		if (newCharacter == null)
			return;

		//восстановим критические параметры
		if (newCharacter.GetComponent<CharLife>() && _rememberedHealth >= 0)
		{
			newCharacter.GetComponent<CharLife>().currentHealth = _rememberedHealth;
			newCharacter.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>().staminaParam = _rememberedStamin;
		}
	}
}
