/*
 * Registers quest lists in a static table keyed by their prefix so that other code can look up a
 * list or draw a random quest from it.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestList : MonoBehaviour {

	public const string PrefStringMain = "mainQuestes_";
	public const string PrefStringSub1 = "subQuestesGroup1_";

	[SerializeField]
	BaseQuest[] _questes;
	public BaseQuest[] Questes { get { return _questes; } }
	[SerializeField]
	string _prefix = PrefStringSub1;

	/// <summary>
	/// Shared by all instances and holding one list per prefix; the last list to run Start for a
	/// prefix is the one kept.
	/// </summary>
	static Dictionary<string, QuestList> _allQuestListes = new Dictionary<string, QuestList>();
	// Use this for initialization
	void Start () {
		// Removing first lets a list that starts later replace an existing entry for the same
		// prefix.
		_allQuestListes.Remove( _prefix );
		if( !_allQuestListes.ContainsKey( _prefix ) )
			_allQuestListes.Add( _prefix, this );
	}

	public static BaseQuest GetRandomQuest( string prefix = PrefStringSub1 ) {
		QuestList list = null;
		
		// An empty Questes array gives no quest.
		if( _allQuestListes.TryGetValue( prefix, out list ) && list.Questes.Length > 0 )
			return list.Questes[ Random.Range( 0, list.Questes.Length ) ];

		return null;
	}

	public static QuestList GetQuestList( string prefix = PrefStringSub1 ) {
		QuestList list = null;

		// Returns null when no list with this prefix has run Start.
		if ( _allQuestListes.TryGetValue( prefix, out list ) )
			return list ;

		return null;
	}


	public void QuestCompleted( bool result ) {
		GTAQuestSystem.inst.QuestCompletedInter( result, false);
	}
}
