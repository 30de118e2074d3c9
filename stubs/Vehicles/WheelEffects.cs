// Stands for WheelEffects, a Standard Assets vehicle class (Unity's Standard Assets package, which
// no registry serves), written from its callers (Control/CarControl.cs, WhiteCityCarControl.cs): a
// wheel's skid sound, tyre smoke and skid trail. Plain: nothing is played or drawn; whether the skid
// sound plays can be read back.
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
	public class WheelEffects : MonoBehaviour
	{
		public bool PlayingAudio { get; private set; }

		/// <summary>Plain: no smoke is drawn.</summary>
		public void EmitTyreSmoke() { }

		public void PlayAudio() { PlayingAudio = true; }

		public void StopAudio() { PlayingAudio = false; }

		/// <summary>Plain: no trail is drawn, so none is ended.</summary>
		public void EndSkidTrail() { }
	}
}
