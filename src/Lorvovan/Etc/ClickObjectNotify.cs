/*
 * Relays click and press events on this object to another component through SendMessage. A click
 * sends the object's name, and a press sends the pressed state.
 */
using UnityEngine;

namespace Lorvovan.Etc
{
	public class ClickObjectNotify : MonoBehaviour 
	{
		#region Public Variables

		public Component otherComponent;
		public string clickMethod;
		public string pressMethod;

		#endregion //Public Variables
	
		void OnClick()
		{
			otherComponent.SendMessage( clickMethod, gameObject.name );
		}

		void OnPress( bool pressed )
		{
			if( pressMethod != null )
			{
				otherComponent.SendMessage( pressMethod, pressed );
			}
		}
	}
}
