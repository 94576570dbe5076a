/*
 * Holds the leaderboard row colours as a shared asset. Instance loads the MultiplayerSettings
 * asset from a Resources folder on first access and caches it in _instance. Each colour property
 * reads and writes a serialized field, so the values are edited and stored with that asset.
 */
using UnityEngine;

public class MultiplayerSettings : ScriptableObject
{
	private const string _multiplayerSettingsAssetPath      = "Resources";
	private const string _multiplayerSettingsAssetName      = "MultiplayerSettings";
	private const string _multiplayerSettingsAssetExtension = ".asset";

	public static MultiplayerSettings Instance
	{
		get
		{
			if( _instance == null )
			{
				_instance = Resources.Load<MultiplayerSettings>( _multiplayerSettingsAssetName );

				// With no asset found, a fresh in-memory instance is cached instead, so every
				// colour is default(Color), fully transparent black, until set.
				if (_instance == null) {
					_instance = CreateInstance<MultiplayerSettings>();
				}
			}
			return _instance;
		}
	}
	private static MultiplayerSettings _instance;

	public UnityEngine.Color TitleColor {
		set{ _titleColor = value; }
		get { return _titleColor; }
	}
	[SerializeField]
	private UnityEngine.Color _titleColor;
	public UnityEngine.Color FirstPlace {
		set{ _firstPlace = value; }
		get { return _firstPlace; }
	}
	[SerializeField]
	private UnityEngine.Color _firstPlace;
	public UnityEngine.Color SecondPlace {
		set{ _secondPlace = value; }
		get { return _secondPlace; }
	}
	[SerializeField]
	private UnityEngine.Color _secondPlace;
	public UnityEngine.Color OtherPlace {
		set{ _otherPlace = value; }
		get { return _otherPlace; }
	}
	[SerializeField]
	private UnityEngine.Color _otherPlace;
	public UnityEngine.Color PlayerPlace {
		set{ _playerPlace = value; }
		get { return _playerPlace; }
	}
	[SerializeField]
	private UnityEngine.Color _playerPlace;
}
