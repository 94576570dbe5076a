using UnityEngine;

/// <summary>
/// Sound object of the old sprite UI, kept like MMusic: one shared static volume (1, nothing
/// changes it) that every sound source starts at; weapons also set their shot sound to it.
/// </summary>
public class MSound : MonoBehaviour
{
    static float _volume = 1;

    public static float volume
    {
        get
        {
            return _volume;
        }
    }

    void Awake()
    {
        AudioSource source = GetComponent<AudioSource>();
        if (source != null)
            source.volume = _volume;
    }
}
