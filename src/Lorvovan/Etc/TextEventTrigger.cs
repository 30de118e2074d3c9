/*
 * Holds normal and pressed colors and defines empty OnPress and OnClick handlers, so those
 * messages reach it without any effect.
 */
using UnityEngine;

namespace Lorvovan.Etc
{
	public class TextEventTrigger : MonoBehaviour 
	{
		#region Public Variables
		
		public Color normalColor;
		public Color pressedColor;
		
		#endregion //Public Variables

		// Use this for initialization
		void Start () 
		{
			
		}

		void OnPress( bool pressed ) { }
		void OnClick() { }
	}
}
