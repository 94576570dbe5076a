using UnityEngine;

/// <summary>
/// Plays short interface and pickup sounds as one-shots on its own AudioSource. The scene's
/// SoundPlayer is used when there is one; otherwise one is made on first use and kept across
/// scene loads.
/// </summary>
public class SoundPlayer : MonoBehaviour
{
    private static SoundPlayer _instance;
    private AudioSource _audioSource;

    public static SoundPlayer Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<SoundPlayer>();
                if (_instance == null)
                {
                    var go = new GameObject("SoundPlayer");
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<SoundPlayer>();
                }
            }
            return _instance;
        }
    }

    void Awake()
    {
        if (_instance == null)
            _instance = this;
        _audioSource = GetComponent<AudioSource>();
        if (_audioSource == null)
            _audioSource = gameObject.AddComponent<AudioSource>();
    }

    /// <summary>
    /// A null clip plays nothing.
    /// </summary>
    public void Play(AudioClip clip)
    {
        if (clip == null)
            return;
        if (_audioSource == null)
            _audioSource = gameObject.AddComponent<AudioSource>();
        _audioSource.PlayOneShot(clip);
    }
}
