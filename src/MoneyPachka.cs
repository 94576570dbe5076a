/*
 * Money pickup. When the player-controlled character touches its trigger, it adds _money to the
 * shared money total, plays a sound, shows a one-second particle effect and disappears. If it is
 * not collected, it is destroyed after 20 seconds.
 */
using UnityEngine;

public class MoneyPachka : MonoBehaviour
{
    [SerializeField]
    private GameObject _prefabParticles;
    [SerializeField]
    private AudioClip _pickUpSound = null;

    [SerializeField]
    private int _money = 100;

    void Start()
    {

        Destroy(gameObject, 20);
    }

    void OnTriggerEnter(Collider collider)
    {
        // Both the tag and the user-control component are required.
        if (collider.gameObject.CompareTag("Player") && collider.gameObject.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonUserControl>() != null)
        {
            CharParameters_Kostil.inst.Money += _money;

            SoundPlayer.Instance.Play(_pickUpSound);

            if (_prefabParticles != null)
            {
                GameObject particles = Instantiate(_prefabParticles, transform.position, transform.rotation);
                Destroy(particles, 1);
            }
            Destroy(gameObject);
        }
    }

}
