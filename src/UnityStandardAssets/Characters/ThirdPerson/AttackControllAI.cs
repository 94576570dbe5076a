using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
	public class AttackControllAI : MonoBehaviour
	{

		private Animator anim;                          // Reference to the animator component.
		GTAThirdPersonCharacter linkThirdPersonCharacter;

		// Use this for initialization
		void Awake ()
		{
			linkThirdPersonCharacter = GetComponent<GTAThirdPersonCharacter> ();
			anim = GetComponent<Animator> ();
		}

		// Update is called once per frame
		void Update ()
		{
			// Sets the flag every frame, keeping the animator in machine-gun mode whatever else
			// changes it.
			anim.SetBool ("MachineGunMode", true);
		}


		void Start(){

		}

	}
}
