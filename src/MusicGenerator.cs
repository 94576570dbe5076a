/*
 * Crossfades two mixer volumes between a calm track and an action track. Both start at -80 dB.
 * Each frame the active side is raised first, and only then is the other side lowered, at 8 dB per
 * second.
 */
using UnityEngine;
using UnityEngine.Audio;

	public class MusicGenerator : MonoBehaviour
	{
		
		public AudioMixerGroup action;
		public AudioMixerGroup no_action;
		
		float cur_temp;
		float target_temp;
		float speed_change = 0.1f;
		
		void Start ()
		{
			action.audioMixer.SetFloat("ActionVolume",-80f);
			action.audioMixer.SetFloat("NoActionVolume",-80f);
		}
		
		void Update ()
		{
			float a,b;
			// Below 0.2 counts as calm. Going from -80 to 0 dB, a full fade takes 80 / (80 × 0.1)
			// = 10 seconds.
			if(cur_temp < 0.2f)
			{
				action.audioMixer.GetFloat("ActionVolume", out a);
				action.audioMixer.GetFloat("NoActionVolume", out b);
				
				if(b<0f)
				{
					action.audioMixer.SetFloat("NoActionVolume", b + 80f*Time.deltaTime*speed_change);
				}else
				{
					if(a>-80f)
						action.audioMixer.SetFloat("ActionVolume", a - 80f*Time.deltaTime*speed_change);
				}
			}else
			{
				action.audioMixer.GetFloat("NoActionVolume", out a);
				action.audioMixer.GetFloat("ActionVolume", out b);
				
				if(b<0f)
				{
					action.audioMixer.SetFloat("ActionVolume", b + 80f*Time.deltaTime*speed_change);
				}else
				{
					if(a>-80f)
						action.audioMixer.SetFloat("NoActionVolume", a - 80f*Time.deltaTime*speed_change);
				}
			}
			
			if(Input.GetKeyDown(KeyCode.Space))
			{
				// Space toggles the mode between 0 and 1; any other value goes to 0.
				if(cur_temp == 0f) 
					cur_temp = 1f;
				else cur_temp = 0f;
			}
		} 
		
		public void Set(float temp)
		{
			target_temp = temp;
			cur_temp = target_temp;
		}
	}
