// Part of the plain stand-in for the Unity engine (Unity is not available here): audio. Nothing
// is played.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get; internal set; }

		public AudioDataLoadState loadState { get; internal set; }
	}

	/// <summary>Plain: Play and Stop only set isPlaying.</summary>
	public class AudioSource : Behaviour
	{
		private bool m_Paused;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public float time { get; set; }
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public float dopplerLevel { get; set; } = 1f;

		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }

		public void Stop() { isPlaying = m_Paused = false; }

		public void Pause()
		{
			m_Paused = isPlaying;
			isPlaying = false;
		}

		public void UnPause()
		{
			isPlaying |= m_Paused;
			m_Paused = false;
		}

		public void PlayOneShot(AudioClip clip) { }
	}

	public sealed class AudioListener : Behaviour
	{
	}

	public enum AudioDataLoadState
	{
		Unloaded,
		Loading,
		Loaded,
		Failed
	}
}
