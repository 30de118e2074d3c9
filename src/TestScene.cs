/*
 * Carries one flag that RippleEffect.Awake reads from an object named "Test Scene".
 */
using UnityEngine;

public class TestScene : MonoBehaviour 
{
	#region Public Variables

	public bool	m_Test;

	#endregion Public Variables
}
