// Part of the plain stand-in for the Unity engine (Unity is not available here): the Animator and
// the legacy Animation. Nothing is animated: the state played or faded to becomes the current state
// at once, and set triggers are kept until reset.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string m_Name;

		public bool IsName(string name) { return m_Name == name; }

		public int fullPathHash { get { return m_Name == null ? 0 : m_Name.GetHashCode(); } }

		public float length { get; internal set; }

		public bool loop { get; internal set; }
	}

	public class Animator : Behaviour
	{
		private readonly HashSet<string> m_Triggers = new HashSet<string>();
		private string m_State = "";

		public void Play(string stateName) { m_State = stateName; }

		public void CrossFade(string stateName, float transitionDuration) { m_State = stateName; }

		public void SetTrigger(string name) { m_Triggers.Add(name); }

		public void ResetTrigger(string name) { m_Triggers.Remove(name); }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { m_Name = m_State }; }

		/// <summary>Back to the default state with no triggers set.</summary>
		public void Rebind()
		{
			m_Triggers.Clear();
			m_State = "";
		}
	}

	/// <summary>The legacy Animation component. Plain: no clip plays.</summary>
	public class Animation : Behaviour
	{
		public bool Play(string animation) { return true; }

		public void Stop(string name) { }
	}
}
