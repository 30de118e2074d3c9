// Part of the plain stand-in for the Unity engine (Unity is not available here): event types the
// scripts hold as serialized fields.
namespace UnityEngine
{
	public sealed class UnityEventQueueSystem
	{
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>Listeners added are called in order by Invoke.</summary>
	public class UnityEvent
	{
		private UnityAction m_Calls;

		public void AddListener(UnityAction call) { m_Calls += call; }

		public void Invoke() { m_Calls?.Invoke(); }
	}

	public abstract class UnityEvent<T0>
	{
		private UnityAction<T0> m_Calls;

		public void AddListener(UnityAction<T0> call) { m_Calls += call; }

		public void Invoke(T0 arg0) { m_Calls?.Invoke(arg0); }
	}
}
