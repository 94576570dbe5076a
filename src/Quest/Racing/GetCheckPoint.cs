/*
 * Raises a shared static event when a collider enters this checkpoint. Objects with no CarRacing
 * above them always get through, while race cars get through only when this is their next
 * checkpoint in order.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Quest.Racing {
	public class GetCheckPoint : MonoBehaviour
	{
		public class EvenTriggerEnter : UnityEvent<GetCheckPoint, GameObject, MeshRenderer>
		{
		}

		//NOTE: Flag - finish point for this quest
		public bool isFinishPoint;

		public static EvenTriggerEnter OnEvenetTriggerEnter = new EvenTriggerEnter ();
		MeshRenderer m_meshRenderer;

		void Awake ()
		{
			m_meshRenderer = GetComponent <MeshRenderer>();
			if (m_meshRenderer == null)
				m_meshRenderer = GetComponentInChildren <MeshRenderer>();
		}

		void OnEnable () {
			// The finish point is the parent's last child: with 5 children, sibling index 4 gives
			// 4 + 1 == 5.
			isFinishPoint = transform.parent.childCount == transform.GetSiblingIndex () + 1;
		}

		void OnTriggerEnter (Collider other)
		{
			var carRacing = other.GetComponentInParent <CarRacing> ();

			if (carRacing == null || (carRacing && carRacing.AccessTryInEnterToPoint (transform)))
				OnEvenetTriggerEnter.Invoke (this, other.transform.root.gameObject, m_meshRenderer);
		}
	}
}
