/*
 * Assigns each main quest in an array its type, localisation keys and gold and experience rewards,
 * numbering the quests that are not tutorials from a start index. AutoConfigMainQuestePrefubs
 * first sets the type through CalculateQuestType, which inspects attached or child components. It
 * then skips tutorial quests, so the index advances only for quests it configures. The reward
 * helpers scale a type-based difficulty by the quest's index and truncate the result to a whole
 * multiple of 100.
 */
using UnityEngine;

public class ConfiguaratorBaseQuest {
	/// <summary>
	/// Returns the next unused number so a later call can continue the numbering; three
	/// non-tutorial quests starting at 1 return 4.
	/// </summary>
	public static int AutoConfigMainQuestePrefubs( BaseQuest[] questes, int startIndex = 1 ) {
		int questStartIndex = startIndex;

		for ( int i = 0; i < questes.Length; i++ ) {

			questes[ i ].questType = CalculateQuestType( questes[ i ] );

			// Tutorial quests keep their type but get no keys or rewards and do not consume a
			// number.
			if ( questes[ i ].GetComponent<TutorialQuest>() != null ) {
				continue;
			}

			// D2 pads the index to two digits: index 3 gives quest_main_03_name, and index 12
			// gives quest_main_12_name.
			questes[ i ].name = "quest_main_" + questStartIndex.ToString( "D2" ) + "_name";

			questes[ i ].begin_text = "quest_main_" + questStartIndex.ToString( "D2" ) + "_opening";
			questes[ i ].descr = "quest_main_" + questStartIndex.ToString( "D2" ) + "_description";
			questes[ i ].ending_text = "quest_main_" + questStartIndex.ToString( "D2" ) + "_ending";

			questes[ i ].gold = CalculateQuestGold( questes[ i ], questStartIndex );
			questes[ i ].xp = CalculateQuestExp( questes[ i ], questStartIndex );

			questStartIndex++;
		}

		return questStartIndex;
	}

	/// <summary>
	/// kill_man and racing give 3, save_from_fire and bomb_demining give 2, and every other type
	/// gives 1; the index argument is not read.
	/// </summary>
	static float CalculateQuestDifficult( BaseQuest quest, int indexInMainQuests ) {
		float difficult = 1f;
		switch ( quest.questType ) {

			case BaseQuest.QuestType.kill_man:
				difficult = 3f;
				break;

			case BaseQuest.QuestType.save_from_fire:
				difficult = 2f;
				break;

			case BaseQuest.QuestType.bomb_demining:
				difficult = 2f;
				break;

			case BaseQuest.QuestType.racing:
				difficult = 3f;
				break;
		}
		return difficult;
	}

	static int CalculateQuestGold( BaseQuest quest, int indexInMainQuests ) {
		// Index 1 gives multiplier 1; index 3 gives 1.8, and for a kill_man quest (int)(1.8*3) is
		// 5, so the reward is 500.
		float multiplayer = 1 + ( indexInMainQuests - 1 ) * 0.4f;

		float difficult = CalculateQuestDifficult( quest, indexInMainQuests );


		return 100 * (int)( multiplayer * difficult );
	}

	static int CalculateQuestExp( BaseQuest quest, int indexInMainQuests ) {
		// Same formula as the gold reward, so a quest's xp equals its gold.
		float multiplayer = 1f+ ( indexInMainQuests - 1 ) * 0.4f;

		float difficult = CalculateQuestDifficult( quest, indexInMainQuests );

		return 100 * (int)( multiplayer * difficult );
	}

	static BaseQuest.QuestType CalculateQuestType( BaseQuest quest ) {
		// The checks run in order and the first match wins, so a quest holding both a
		// KillEnemiesJob and a FindItemJob is typed kill_man; a quest with none of these
		// components gets none.
		if ( quest.GetComponent<TutorialQuest>() != null )
			return BaseQuest.QuestType.tutroial;

		if ( quest.GetComponentInChildren<KillEnemiesJob>() != null ) {
			return BaseQuest.QuestType.kill_man;
		}

		if ( quest.GetComponentInChildren<FindItemJob>() != null ) {
			return BaseQuest.QuestType.find_item;
		}

		if ( quest.GetComponentInChildren<TalkingWithNPC>() != null ) {
			return BaseQuest.QuestType.talking;
		}

		if ( quest.GetComponentInChildren<FireStartPoint>() != null ) {
			return BaseQuest.QuestType.save_from_fire;
		}

		if ( quest.GetComponentInChildren<EateryJob>() != null ) {
			return BaseQuest.QuestType.goto_eatery;
		}

		if ( quest.GetComponentInChildren<CinimaJob>() != null ) {
			return BaseQuest.QuestType.goto_cinema;
		}

		if ( quest.GetComponentInChildren<BombDemining>() != null ) {
			return BaseQuest.QuestType.bomb_demining;
		}

		if ( quest.GetComponentInChildren<Quest.Racing.RaceGame>() != null ) {
			return BaseQuest.QuestType.racing;
		}

		if ( quest.GetComponentInChildren<TaxiJob>() != null ) {
			return BaseQuest.QuestType.taxi;
		}

		if ( quest.GetComponentInChildren<HoldThePos>() != null ) {
			return BaseQuest.QuestType.hold_position;
		}


		return BaseQuest.QuestType.none;
	}

}
