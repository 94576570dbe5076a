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
    /// Any collision spawns fire; sound is started on an object destroyed the same frame.
    /// </summary>
    void OnCollisionEnter(Collision other)
    {
        Instantiate(firePrefab, transform.position, Quaternion.identity);
        audioSource.Play();
        Destroy(gameObject);
    }
}
