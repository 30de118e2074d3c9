/*
 * Forwards this object's collision and trigger events to another component through SendMessage.
 * Each message carries this object's name and tag and the other collider's name and tag. An event
 * is sent only when its configured method name is non-empty.
 */
using UnityEngine;

namespace Etc
{
	public class ColliderObjectNotify : MonoBehaviour 
	{
		#region Public Variables

		public Component otherComponent;
		public string collisionEnterMethod;
		public string collisionExitMethod;
		public string triggerEnterMethod;

		#endregion //Public Variables

		#region Private Variables
		/// <summary>
		/// One array is reused for every message, so a receiver that keeps the reference sees it
		/// overwritten by the next event. The slots hold own name, own tag, other name and other
		/// tag.
		/// </summary>
		private string[] sendValues = new string[4];
		#endregion //Private Variables
	
		void OnCollisionEnter( Collision other )
		{
			if( 0 < collisionEnterMethod.Length )
			{
				sendValues[0] = gameObject.name;
				sendValues[1] = gameObject.tag;
				sendValues[2] = other.collider.name;
				sendValues[3] = other.collider.tag;
				otherComponent.SendMessage( collisionEnterMethod, sendValues );
			}
		}

		void OnCollisionExit( Collision other )
		{
			if( 0 < collisionExitMethod.Length )
			{
				sendValues[0] = gameObject.name;
				sendValues[1] = gameObject.tag;
				sendValues[2] = other.collider.name;
				sendValues[3] = other.collider.tag;
				otherComponent.SendMessage( collisionExitMethod, sendValues );
			}
		}

		void OnTriggerEnter( Collider other )
		{
			if( 0 < triggerEnterMethod.Length )
			{
				sendValues[0] = gameObject.name;
				sendValues[1] = gameObject.tag;
				sendValues[2] = other.name;
				sendValues[3] = other.tag;
				otherComponent.SendMessage( triggerEnterMethod, sendValues );
			}
		}
	}
}
