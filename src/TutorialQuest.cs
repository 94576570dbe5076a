/*
 * Steps the player through a sequence of tutorial points, showing one at a time and advancing when
 * callers push the stage progress to 1. Awake creates the tutorial UI, removes child points not
 * listed in _tutorialPoints, and stops pedestrian spawning by setting the generator limit to -10
 * after saving the old limit. After the last stage, the final message is shown and Complete, after
 * _completeDelay, finishes the parent quest and restores the limit.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialQuest : MonoBehaviour {

	public enum TutorialStageType
	{
		other,
		lookAround,
		walkAround,
		takeGun,
		shoot,
		jump
	}

	[SerializeField]
	List<TutorialPoint> _tutorialPoints = new List<TutorialPoint>();
	[SerializeField]
	string _finalMessage = string.Empty;

	[SerializeField]
	GameObject _TutorialUI;

	GameObject _TutorialUIInstance;

	int _currentStage;
	float _progress;
	[SerializeField]
	float _stageDelay;
	[SerializeField]
	float _completeDelay;
	int _passangersCount;

	// Use this for initialization
	void Awake () {
		_TutorialUIInstance = Instantiate( _TutorialUI );
		TutorialPoint[] allTutorialPoints = GetComponentsInChildren<TutorialPoint>();
		// Child points missing from the list are destroyed, so only listed points can ever be
		// shown.
		foreach ( TutorialPoint tutorialPoint in allTutorialPoints )
			if ( !_tutorialPoints.Contains( tutorialPoint ) )
				Destroy( tutorialPoint.gameObject );

		for ( int i = 0; i < _tutorialPoints.Count; i++ )
			if ( i == 0 )
				_tutorialPoints[ i ].gameObject.SetActive( true );
			else
				_tutorialPoints[ i ].gameObject.SetActive( false );

		_passangersCount = FindObjectOfType<FootPassangersGenerator>().limit;
		// The generator's spawn count becomes -11 minus the character count plus the quality
		// level, which stays at or below zero up to quality level 11, so no passengers spawn.
		FindObjectOfType<FootPassangersGenerator>().limit = -10;
	}

	void GoNext() {
		if ( _currentStage < _tutorialPoints.Count - 1 ) {
			_progress = 0;
			TutorialUI.Instance.SetProgress( _progress );
			// The current point may already have been destroyed, so it is checked before being
			// hidden.
			if( _tutorialPoints[ _currentStage ] )
				_tutorialPoints[ _currentStage ].gameObject.SetActive( false );
			_tutorialPoints[ _currentStage + 1 ].gameObject.SetActive( true );
			_currentStage++;
		}
		else {
			TutorialUI.Instance.SetMessage( _finalMessage );
			Invoke( "Complete", _completeDelay );
		}
	}

	public void AddProgress( float amount ) {
		_progress += amount;
		TutorialUI.Instance.SetProgress( _progress );
		// IsInvoking prevents GoNext from being queued twice when more progress arrives during
		// _stageDelay; GoNext is where progress is reset.
		if ( _progress >= 1 && !IsInvoking( "GoNext" ) )
			Invoke( "GoNext", _stageDelay );
	}

	void Complete () {
		GetComponentInParent<BaseQuest>().Completed( true );
		FindObjectOfType<FootPassangersGenerator>().limit = _passangersCount;
	}

	private void OnDestroy() {
		if ( _TutorialUIInstance )
			Destroy( _TutorialUIInstance );
	}
}
