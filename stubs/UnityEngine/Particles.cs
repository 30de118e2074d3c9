// Part of the plain stand-in for the Unity engine (Unity is not available here): particle systems.
// Nothing is simulated: Play and Stop only set isPlaying; settings written can be read back.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }

		public void Stop() { isPlaying = false; }

		private MinMaxCurve m_StartSpeed = new MinMaxCurve(5f);
		private MinMaxCurve m_StartSize = new MinMaxCurve(1f);
		private float m_ForceZMultiplier;

		public MainModule main { get { return new MainModule(this); } }

		public ForceOverLifetimeModule forceOverLifetime { get { return new ForceOverLifetimeModule(this); } }

		/// <summary>A view of the system's settings: writing through a copy changes the system, as in Unity.</summary>
		public struct MainModule
		{
			private readonly ParticleSystem m_System;

			internal MainModule(ParticleSystem system) { m_System = system; }

			public MinMaxCurve startSpeed
			{
				get { return m_System.m_StartSpeed; }
				set { m_System.m_StartSpeed = value; }
			}

			public MinMaxCurve startSize
			{
				get { return m_System.m_StartSize; }
				set { m_System.m_StartSize = value; }
			}
		}

		public struct ForceOverLifetimeModule
		{
			private readonly ParticleSystem m_System;

			internal ForceOverLifetimeModule(ParticleSystem system) { m_System = system; }

			public float zMultiplier
			{
				get { return m_System.m_ForceZMultiplier; }
				set { m_System.m_ForceZMultiplier = value; }
			}
		}

		public struct MinMaxCurve
		{
			public MinMaxCurve(float constant) : this(constant, constant) { }

			public MinMaxCurve(float min, float max)
			{
				constantMin = min;
				constantMax = max;
			}

			public float constantMin { get; set; }
			public float constantMax { get; set; }

			public float constant
			{
				get { return constantMax; }
				set { constantMin = constantMax = value; }
			}
		}
	}
}
