/*
 * Plays a car's engine as two looping clips whose pitch and volume follow the Revs value of the
 * WhiteCityCarControl on the same object. Start creates both sources, already playing at zero
 * volume, and then turns on the per-frame update. StopSound and StartSound gate that update.
 * MuteSound and ResumeSound only hold the volumes at zero while the pitch keeps tracking.
 */
using System;
using UnityEngine;
using Control;

namespace Control
{
	/// <summary>
	/// Start fetches this component with GetComponent, and this attribute makes sure it is there.
	/// </summary>
	[RequireComponent (typeof (WhiteCityCarControl))]
	public class CarAudio : MonoBehaviour
	{
		public enum EngineAudioOptions
		{
			Simple,                                               
			FourChannel                                           
		}

		public EngineAudioOptions engineSoundStyle = EngineAudioOptions.FourChannel;
		public AudioClip lowAccelClip;                          
		public AudioClip highAccelClip;                         
		public float pitchMultiplier = 1f;                      
		public float lowPitchMin = 1f;                          
		public float lowPitchMax = 5f;                          
		public float highPitchMultiplier = 0.3f;               
		public float maxRolloffDistance = 500;                  
		public float dopplerLevel = 1;                          
		public bool useDoppler = true;                          


		private AudioSource m_LowAccel;                         
		private AudioSource m_HighAccel;                       
		private bool m_StartedSound;                            
		WhiteCityCarControl m_CarControl;                        

		private bool isMute = false;

		// Use this for initialization
		private void Start ()
		{
			m_CarControl = GetComponent<WhiteCityCarControl> ();

			// Each clip must be assigned, because SetUpEngineAudioSource reads clip.length.
			m_HighAccel = SetUpEngineAudioSource (highAccelClip);
			m_LowAccel = SetUpEngineAudioSource (lowAccelClip);
			m_LowAccel.dopplerLevel = useDoppler ? dopplerLevel : 0;
			m_HighAccel.dopplerLevel = useDoppler ? dopplerLevel : 0;

			m_StartedSound = true;
		}


		// Update is called once per frame
		private void Update ()
		{
			if(m_StartedSound)
			{
				// Calculate pitch for the audio sources
				float lowPitchRange = ULerp (lowPitchMin, lowPitchMax, m_CarControl.Revs);
				float highPitchRange = Mathf.Min (lowPitchMax + m_CarControl.NitroGears, lowPitchRange);
				float highfXFadeRange = Mathf.Abs(m_CarControl.Revs);

				// assign Engine pitch
				float rpmStretch = Mathf.InverseLerp (0.4f, 0.8f, m_CarControl.Revs);
				float rpmCrossfade = 1 - rpmStretch;

				m_LowAccel.pitch = lowPitchRange * pitchMultiplier + 0.4f;
				m_HighAccel.pitch = highPitchRange * highPitchMultiplier * pitchMultiplier + 0.4f;
				// Each fade gets an ease-out curve, 1-(1-x)². Example: Revs 0.5 gives a stretch of
				// 0.25 and a crossfade of 0.75, which ease to 0.4375 and 0.9375. The Revs fade
				// eases to 0.75, so the volumes become low 0.70 and high 0.33.
				rpmCrossfade = 1 - (1 - rpmCrossfade) * (1 - rpmCrossfade);
				rpmStretch = 1 - (1 - rpmStretch) * (1 - rpmStretch);
				highfXFadeRange = 1 - (1 - highfXFadeRange) * (1 - highfXFadeRange);
				// Volume Fade
				if (!isMute) {
					// While muted, these writes are skipped, so the zero volumes set by MuteSound
					// stay in place.
					m_LowAccel.volume = rpmCrossfade * highfXFadeRange;
					m_HighAccel.volume = rpmStretch * highfXFadeRange;
				}
			}
		}

		public void MuteSound() {
			isMute = true;
			m_LowAccel.volume = 0f;
			m_HighAccel.volume = 0f;
		}

		/// <summary>
		/// Only clears the flag, so the volumes come back on the next Update and only if the sound
		/// is started.
		/// </summary>
		public void ResumeSound() {
			isMute = false;
		}

		private AudioSource SetUpEngineAudioSource(AudioClip clip)
		{
			AudioSource source = gameObject.AddComponent<AudioSource> ();

			source.clip = clip;
			source.volume = 0;
			source.loop = true;

			// Each loop starts at a random point in its clip, so the two sources are not in phase.
			source.time = UnityEngine.Random.Range (0f, clip.length);

			source.Play ();

			source.minDistance = 5;
			source.maxDistance = maxRolloffDistance;
			// The Doppler level is zeroed here, and Start then sets both sources to dopplerLevel
			// when useDoppler is on.
			source.dopplerLevel = 0;
			return source;
		}
			
		public void StartSound()
		{
			m_StartedSound = true;
		}


		public void StopSound()
		{
			// Update stops touching the sources, so the volumes stay at zero until StartSound is
			// called.
			m_StartedSound = false;
			m_LowAccel.volume = 0.0f;
			m_HighAccel.volume = 0.0f;
		}

		private static float ULerp(float from, float to, float value)
		{
			return (1.0f - value)*from + value*to;
		}
	}
}
