using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class MolotovBottle : MonoBehaviour
{
    public GameObject firePrefab;

    AudioSource audioSource;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    void Update()
    {

    }

    /// <summary>
    /// Any collision spawns fire; the impact sound plays at the bottle's position.
    /// </summary>
    void OnCollisionEnter(Collision other)
    {
        Instantiate(firePrefab, transform.position, Quaternion.identity);
        if (audioSource != null && audioSource.clip != null)
            AudioSource.PlayClipAtPoint(audioSource.clip, transform.position, audioSource.volume);
        Destroy(gameObject);
    }
}
