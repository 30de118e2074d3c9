// Part of the plain stand-in for the Unity engine (Unity is not available here): animation curves.
// Evaluate is the curve's value (cubic Hermite between keys, clamped at both ends), as in Unity.
namespace UnityEngine
{
	public struct Keyframe
	{
		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}

		public float time { get; set; }
		public float value { get; set; }
		public float inTangent { get; set; }
		public float outTangent { get; set; }
	}

	public class AnimationCurve
	{
		private readonly Keyframe[] m_Keys;

		public AnimationCurve(params Keyframe[] keys) { m_Keys = keys ?? new Keyframe[0]; }

		public float Evaluate(float time)
		{
			if (m_Keys.Length == 0)
				return 0f;
			if (time <= m_Keys[0].time)
				return m_Keys[0].value;
			for (int i = 1; i < m_Keys.Length; i++)
			{
				Keyframe a = m_Keys[i - 1], b = m_Keys[i];
				if (time > b.time)
					continue;
				float dt = b.time - a.time;
				float u = dt > 0f ? (time - a.time) / dt : 0f, u2 = u * u, u3 = u2 * u;
				return (2f * u3 - 3f * u2 + 1f) * a.value + (u3 - 2f * u2 + u) * a.outTangent * dt
					+ (-2f * u3 + 3f * u2) * b.value + (u3 - u2) * b.inTangent * dt;
			}
			return m_Keys[m_Keys.Length - 1].value;
		}
	}
}
