using UnityEngine;
using UnityEngine.EventSystems;

public class EventSystemChecker : MonoBehaviour
{
	//---Methods---
	private void Awake()
	{
		EventSystem eventSystem = FindObjectOfType<EventSystem>();
		// Builds one only when the scene has none, so UI still gets input.
		if (!eventSystem)
		{
			//Put on a new EventSystem gameObject with input manager
			GameObject eventSystemObj = new GameObject("EventSystem");
			eventSystemObj.AddComponent<EventSystem>();
			StandaloneInputModule inputModule = eventSystemObj.AddComponent<StandaloneInputModule>();
			// Keeps the module processing input without waiting for it to decide it should
			// activate.
			inputModule.forceModuleActive = true;
		}
	}
}
