/*
 * Logs the tag of any collider this object starts or stops touching. A tag check for "GuardRail"
 * is done on both events.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Control
{
	public class CarCollider : MonoBehaviour {
		// value
		[SerializeField] private UnityEvent m_CollisionEnterEvent;
		[SerializeField] private UnityEvent m_CollisionExitEvent;

		void OnCollisionEnter(Collision other) {
			Debug.Log ("collision name: " + other.collider.tag);
			if (other.collider.tag.Equals("GuardRail")) {
			}
		}

		void OnCollisionExit(Collision other) {
			Debug.Log ("collision name: " + other.collider.tag);
			if (other.collider.tag.Equals ("GuardRail")) {
			}
		}
	}
}
