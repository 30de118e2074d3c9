// Part of the plain stand-in for the Unity engine (Unity is not available here): VideoPlayer.
// Nothing is decoded or shown: a clip of `length` seconds plays on scaled game time.
namespace UnityEngine.Video
{
	public sealed class VideoPlayer : Behaviour
	{
		private float m_StartTime = -1f;

		public bool isPrepared { get; private set; }

		/// <summary>Seconds the clip lasts.</summary>
		public double length { get; set; }

		public Texture texture { get; } = new Texture2D(0, 0);

		public bool isPlaying { get { return m_StartTime >= 0f && Time.time - m_StartTime < length; } }

		public void Play()
		{
			isPrepared = true;
			m_StartTime = Time.time;
		}

		public void Stop() { m_StartTime = -1f; }
	}
}
