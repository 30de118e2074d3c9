/*
 * Holds three object references; Success hides this object, and EffOne, EffTwo and EffThree do
 * nothing.
 */
using UnityEngine;

namespace Tutorial
{
	public class LandingCount : MonoBehaviour {
		
		public GameObject m_One;
		public GameObject m_Two;
		public GameObject m_Three;
		
		public void Success()
		{
			gameObject.SetActive(false);
		}
		
		public void EffOne()
		{
			
		}
		
		public void EffTwo()
		{
			
		}
		
		public void EffThree()
		{
			
		}
	}
}// namespace
