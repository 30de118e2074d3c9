/*
 * Flies the tutorial drone from four lever values passed to Move. Move turns them into throttle,
 * yaw, pitch and roll, tilts the body toward a target, clamps tilt to 20 degrees and adds one
 * relative acceleration to the Rigidbody. Centred right levers level the body, raise drag and,
 * once horizontal speed drops, push against the last recorded velocity for three seconds; outside
 * tutorial control a random drift and a vertical bob are added. TakeOff and Landing only toggle
 * the flag that lets Move run, and below step 4 ProccesTutorialControlLevelOne zeroes the levers a
 * step does not teach.
 */
using UnityEngine;

namespace Tutorial
{
	public class TutorialDrone : MonoBehaviour {
		
		/// <summary>
		/// Horizontal speed, checked per axis, below which the counter-push after releasing the
		/// levers begins.
		/// </summary>
		private float stopVelocity = 0.3f;
		/// <summary>
		/// Scale applied to the last recorded local velocity for the counter-push, which lasts
		/// duringReactionTime seconds.
		/// </summary>
		private float reactionForce = 0.1f;
		private float duringReactionTime = 3.0f;
		
		private Transform mTransform;
		private	Transform mPropTransform1;
		private	Transform mPropTransform2;
		private	Transform mPropTransform3;
		private	Transform mPropTransform4;
		private	Tutorial.TutorialManager mTutorialManager;
		private Rigidbody mBodyRigidbody;
		
		public GameObject Prop1;
		public GameObject Prop2;
		public GameObject Prop3;
		public GameObject Prop4;
		public GameObject m_PropGuard;
		
		public float m_fStopY;
		
		/// <summary>
		/// Rigidbody velocity at the end of the previous Move; PropellerVolumeControl compares
		/// against it to measure the change per call.
		/// </summary>
		private	Vector3 prevVelocity;
		/// <summary>
		/// Local-space velocity taken on each tilting call; the value from the last one before
		/// release drives the counter-push.
		/// </summary>
		private	Vector3 lastVelocity;
		/// <summary>
		/// Random acceleration added on top of the control force; prevShakeVelocity keeps the last
		/// shake so the vertical bob can alternate direction.
		/// </summary>
		private Vector3 shakeVelocity;
		private Vector3 prevShakeVelocity;
		
		private	float throttleValue = 0.0f;
		private	float yawValue = 0.0f;
		private	float rollValue = 0.0f;
		private	float pitchValue = 0.0f;
		private	float pitchForce = 0.0f;
		private	float rollForce = 0.0f;
		private	float pitchRotate = 0.0f;
		private	float rollRotate = 0.0f;
		private	float addPitchAngle = 0.0f;
		private	float addRollAngle = 0.0f;
		private	float shakeTime = 0.0f;
		private float shakeCheckTime = 0.0f;
		private	float upDownTime = 0.0f;
		private	float upDownCheckTime = 0.0f;
			
		private float leftLeverX;
		private	float leftLeverY;
		private	float rightLeverX;
		private	float rightLeverY;
		
		private float startReactionTime;
	
		/// <summary>
		/// State 0 waits for the drone to slow, 1 applies the counter-push, and 2 is finished until
		/// the next lever release sets it back to 0.
		/// </summary>
		private	int reactionState = 0;
		
		private bool isAbsolute = false;
	
		private bool isFlight = false;
		public bool IsFlight { get { return isFlight;} }
		
		private bool isWaitUpDownVelocity = false;
		
		void Awake()
		{
			mTutorialManager = GameObject.Find("Tutorial Manager").GetComponent<TutorialManager>();
		}
	
		// Use this for initialization
		void Start () 
		{
			isFlight = false;
			shakeTime = 1.0f;
			
			mTransform = transform;
			mBodyRigidbody = GetComponent<Rigidbody>();
		
			prevVelocity = mBodyRigidbody.velocity;
			
			mPropTransform1 = Prop1.transform;
			mPropTransform2 = Prop2.transform;
			mPropTransform3 = Prop3.transform;
			mPropTransform4 = Prop4.transform;
			
			PropellerVolumeOff();
		}
		
		public void Move(float lx, float ly, float rx, float ry)
		{
			// On the ground, input is ignored and no force is added; the sound is muted on every
			// such call.
			if (isFlight == false)
			{
				PropellerVolumeOff();
				
				return;
			}
			
			leftLeverX = lx;
			leftLeverY = ly;
			rightLeverX = rx;
			rightLeverY = ry;

			// All-zero input is treated as left lever Y of 40, lifting throttle from (128 + 0) *
			// 0.183 = 23.424 to (128 + 36) * 0.183 = 30.012. The check runs before the tutorial
			// restrictions, so a step that zeroes leftLeverY afterwards still ends at 23.424.
			if(leftLeverX == 0 && leftLeverY == 0 && rightLeverX == 0 && rightLeverY == 0)
			{
				leftLeverY = 40;
			}
			
			if(mTutorialManager.TutorialControl == true && mTutorialManager.TutorialStep < 4)
			{
				ProccesTutorialControlLevelOne();
			}
			
		//	move	
			throttleValue = (128 + leftLeverY * 0.9f ) * 0.183f;
			yawValue = leftLeverX * 0.01f;
			pitchValue = rightLeverY * 128 * 0.01f;
			rollValue = rightLeverX * 128 * 0.01f;
			
			PropellerVolumeControl();
			
			float fAngle = 45 + leftLeverY * 128 * 0.01f  * 0.16f;
			mPropTransform1.Rotate(Vector3.up, fAngle);
			mPropTransform2.Rotate(Vector3.up, -fAngle);
			mPropTransform3.Rotate(Vector3.up, -fAngle);
			mPropTransform4.Rotate(Vector3.up, fAngle);
		
			// With right lever Y of 10, pitchValue is 12.8, the forward acceleration is 0.64 and
			// the target tilt is 12.8 * 0.2222 = 2.84 degrees; roll uses the opposite sign for its
			// tilt.
			pitchForce = pitchValue * 0.05f;
			rollForce = rollValue * 0.05f;
			
			pitchRotate = rightLeverY * 128 * 0.01f * 0.2222f;
			rollRotate = rightLeverX * 128 * 0.01f * -0.2222f;
			
			
			float droneAngle = 0.0f;
			droneAngle = -mTransform.eulerAngles.y;
			
			// Yaw is applied directly as rotation: left lever X of 10 turns the drone 0.3 degrees
			// per call.
			if(yawValue != 0.0)
				mTransform.Rotate(Vector3.up, yawValue * 3);
			
			Vector3 originEularAngle = mTransform.rotation.eulerAngles;
			
			if(pitchValue == 0 && rollValue == 0)
			{
				
				// Euler angles come back in 0 to 360, so values above 180 are negative tilts. Each
				// call rotates back by 17 percent of the remaining tilt; x = 350 gives a step of
				// +1.7 degrees.
				if(originEularAngle.x < -0.001f || originEularAngle.x > 0.001f)
				{
					pitchRotate = (originEularAngle.x > 180.0f) ? (360.0f - originEularAngle.x) : -originEularAngle.x;
					pitchRotate *= 0.17f;
				}
				
				if(originEularAngle.z < -0.001f || originEularAngle.z > 0.001f)
				{
					rollRotate = (originEularAngle.z > 180.0f) ? (360.0f - originEularAngle.z) : -originEularAngle.z;
					rollRotate *= 0.17f;
				}
				
				
				addPitchAngle = 0;
				addRollAngle = 0;
				
			//	auto horizon	
				if(mBodyRigidbody.drag == 0.8f)
				{
					mBodyRigidbody.drag = 1.6f;
					shakeTime = 3.0f;
					shakeCheckTime = Time.time;
					reactionState = 0;
				}
				else
				{
					if(reactionState == 0)
					{
						// World velocity is tested here, while the push itself uses the local
						// lastVelocity.
						if(Mathf.Abs(GetComponent<Rigidbody>().velocity.x) < stopVelocity
							&& Mathf.Abs(mBodyRigidbody.velocity.z) < stopVelocity)
						{
							reactionState = 1;
							startReactionTime = Time.time;
						}
					}
					else if(reactionState == 1)
					{
						// A lastVelocity.z of 2 subtracts 0.2 from the pitch force on each call
						// until 3 seconds pass; state 2 then stops the push.
						rollForce += -(lastVelocity.x * reactionForce);
						pitchForce += -(lastVelocity.z * reactionForce);
						
						if(Time.time - startReactionTime > duringReactionTime)
						{
							reactionState = 2;
								
						}
					}
				}
				
				mTransform.Rotate(new Vector3(pitchRotate, 0, rollRotate));
			}
			else
			{
				// The accumulated angle steps 30 degrees per second toward the target, which is
				// 0.5 degrees per step at 60 frames per second. Once within 0.4 degrees on both
				// axes, the target is set exactly.
				addPitchAngle += ( pitchRotate - addPitchAngle > 0.0f ) ? 30 * Time.deltaTime : -30 * Time.deltaTime;
				addRollAngle += ( rollRotate - addRollAngle > 0.0f ) ? 30 * Time.deltaTime : -30 * Time.deltaTime;
				
				if(Mathf.Abs(pitchRotate - addPitchAngle) > 0.4f || Mathf.Abs(rollRotate - addRollAngle)  > 0.4f)
				{
					mTransform.eulerAngles = new Vector3(addPitchAngle, originEularAngle.y, addRollAngle );
				}
				else
				{
					mTransform.eulerAngles = new Vector3(pitchRotate, originEularAngle.y, rollRotate );
				}
				
				if(mBodyRigidbody.drag != 0.8f)
				{
					mBodyRigidbody.drag = 0.8f;
				}
				
				lastVelocity = mTransform.InverseTransformDirection(GetComponent<Rigidbody>().velocity);
			}
			
			originEularAngle = mTransform.eulerAngles;
			
			// Tilt magnitude lies in 0 to 180, so x = 345 gives 15. Beyond 20, the angle is
			// clamped to 20 or 340 on the side it leans, so x = 330 becomes 340.
			float fPitch = (originEularAngle.x > 180.0f) ? (360.0f - originEularAngle.x) : originEularAngle.x;
			float fRoll = (originEularAngle.z > 180.0f) ? (360.0f - originEularAngle.z) : originEularAngle.z;

			if(fPitch > 20.0f)
			{
				fPitch = 20;
				originEularAngle.x = (originEularAngle.x > 180.0f) ? 340.0f : 20;
			}
			
			if(fRoll > 20.0f)
			{
				fRoll = 20.0f;
				originEularAngle.z = (originEularAngle.z > 180.0f) ? 340.0f : 20;
			}
			
			mTransform.eulerAngles = originEularAngle;
			
			float dragOffset = 0.0f;
			float pitchForceOffset = 0.0f;
			float rollForceOffset = 0.0f;	
		
			// While sinking faster than 0.1, extra lift grows with tilt at 0.12 per degree, up to
			// 2.4 per axis; a 10-degree pitch adds 1.2.
			if(mBodyRigidbody.velocity.y < -0.1f)
			{
				dragOffset = (fPitch == 20.0f) ? 2.4f : fPitch * 4.8f / 40.0f;
				pitchForceOffset = (fRoll == 20.0f) ? 2.4f : fRoll * 4.8f / 40.0f;
			}
			
			
			if(pitchValue != 0 || rollValue != 0 || fPitch > 5.0f || fRoll > 5.0f)
			{
				// Any input, or tilt over 5 degrees, clears the random forces, including the
				// remembered vertical value, so the next bob pulse starts downward.
				shakeVelocity = new Vector3(0,0,0);
				prevShakeVelocity = shakeVelocity;
			}
			else
			{
		//	흔들거림
				if((Time.time - shakeCheckTime > shakeTime) && (mTutorialManager.TutorialControl == false))
				{
					// Drift and bob run only when the manager's TutorialControl is false and their
					// intervals have passed.
					ShakeDrone();
				}
			
			//	위 아래 흔들거림
				if((Time.time - upDownCheckTime > upDownTime) && (mTutorialManager.TutorialControl == false))
				{
					UpDownDrone();
				}
			}
			
			mBodyRigidbody.AddRelativeForce(new Vector3(rollForce + shakeVelocity.x, throttleValue + dragOffset + pitchForceOffset + shakeVelocity.y, pitchForce + shakeVelocity.z), ForceMode.Acceleration);
		
			prevVelocity = mBodyRigidbody.velocity;
		}
		
		void OnCollisionEnter(Collision collision)
		{
		}
		
	//	tutorial lv1	
		private void ProccesTutorialControlLevelOne()
		{
			// Each detailed step keeps one lever: leftLeverY for 1, 4 to 7, 10, 11, 13 and 17;
			// rightLeverY for 2, 9, 14 and 16; rightLeverX for 3 and 8; leftLeverX for 15. Step 12
			// and steps without a case leave input free.
			switch(mTutorialManager.TutorialDetailedStep)
			{
			case 1:
				rollValue = 0.0f;
				pitchValue = 0.0f;
				yawValue = 0.0f;
				
				leftLeverX = 0;
				rightLeverY = 0;
				rightLeverX = 0;
				break;
			case 2:
				rollValue = 0.0f;
				yawValue = 0.0f;
				throttleValue = 0.0f;
				
				leftLeverY = 0;
				leftLeverX = 0;
				rightLeverX = 0;
				break;
			
			case 3:
				pitchValue = 0.0f;
				yawValue = 0.0f;
				throttleValue = 0.0f;
				
				leftLeverY = 0;
				leftLeverX = 0;
				rightLeverY = 0;
				break;
			case 4:
				rollValue = 0.0f;
				pitchValue = 0.0f;
				yawValue = 0.0f;
				
				leftLeverX = 0;
				rightLeverY = 0;
				rightLeverX = 0;
				break;	
			case 5:
				rollValue = 0.0f;
				pitchValue = 0.0f;
				yawValue = 0.0f;
				
				leftLeverX = 0;
				rightLeverY = 0;
				rightLeverX = 0;
				break;
				
			case 6:
				rollValue = 0.0f;
				pitchValue = 0.0f;
				yawValue = 0.0f;
				
				leftLeverX = 0;
				rightLeverY = 0;
				rightLeverX = 0;
				break;
				
			case 7:
				rollValue = 0.0f;
				pitchValue = 0.0f;
				yawValue = 0.0f;
				
				leftLeverX = 0;
				rightLeverY = 0;
				rightLeverX = 0;
				break;
				
			case 8:
				pitchValue = 0.0f;
				yawValue = 0.0f;
				throttleValue = 0.0f;
				leftLeverY = 0;
				leftLeverX = 0;
				leftLeverY = 0;
				rightLeverY = 0;
				break;
				
			case 9:
				rollValue = 0.0f;
				yawValue = 0.0f;
				throttleValue = 0.0f;
				
				leftLeverY = 0;
				leftLeverX = 0;
				rightLeverX = 0;
				break;
			
			case 10:
				rollValue = 0.0f;
				pitchValue = 0.0f;
				yawValue = 0.0f;
				
				leftLeverX = 0;
				rightLeverY = 0;
				rightLeverX = 0;
				break;
			
			case 11:
				rollValue = 0.0f;
				pitchValue = 0.0f;
				yawValue = 0.0f;
				
				leftLeverX = 0;
				rightLeverY = 0;
				rightLeverX = 0;
				break;
				
			case 13:
				rollValue = 0.0f;
				pitchValue = 0.0f;
				yawValue = 0.0f;
				
				leftLeverX = 0;
				rightLeverY = 0;
				rightLeverX = 0;
				break;
			
			case 14:
				rollValue = 0.0f;
				yawValue = 0.0f;
				throttleValue = 0.0f;
				
				leftLeverY = 0;
				leftLeverX = 0;
				rightLeverX = 0;
				break;
				
			case 15:
				rollValue = 0.0f;
				pitchValue = 0.0f;
				throttleValue = 0.0f;
				
				leftLeverY = 0;
				rightLeverY = 0;
				rightLeverX = 0;
				break;
			
			case 16:
				rollValue = 0.0f;
				yawValue = 0.0f;
				throttleValue = 0.0f;
				
				leftLeverY = 0;
				leftLeverX = 0;
				rightLeverX = 0;
				break;
			
			case 17:
				rollValue = 0.0f;
				pitchValue = 0.0f;
				yawValue = 0.0f;
				
				leftLeverX = 0;
				rightLeverY = 0;
				rightLeverX = 0;
				break;
			}
		}
		
		private void PropellerVolumeControl()
		{
			// Base pitch is 1 plus about 0.0015 per unit of left lever Y, so 100 gives about 1.15;
			// the right-lever terms add their absolute values on top.
			float propellerVolume = 1 + leftLeverY * 0.9f * 0.00167f;
			float propellerVolume2 = rightLeverY * 0.9f * 0.0022f;
			float propellerVolume3 = rightLeverX * 0.9f * 0.0022f;
			
			propellerVolume = propellerVolume > 3.0f ? 3.0f : 
							propellerVolume < -3.0f ? 3.0f : propellerVolume;
			
			propellerVolume2 = propellerVolume2 > 3.0f ? 3.0f : 
								propellerVolume2 < -3.0f ? 3.0f : propellerVolume2;
			
			propellerVolume3 = propellerVolume3 > 3.0f ? 3.0f : 
								propellerVolume3 < -3.0f ? 3.0f : propellerVolume3;
			
			propellerVolume2 = Mathf.Abs(propellerVolume2);
			propellerVolume3 = Mathf.Abs(propellerVolume3);
			
			if(Prop1.GetComponent<AudioSource>().volume == 0)
			{
				Prop1.GetComponent<AudioSource>().volume = 1;
				Prop2.GetComponent<AudioSource>().volume = 1;
				Prop3.GetComponent<AudioSource>().volume = 1;
				Prop4.GetComponent<AudioSource>().volume = 1;
			}
			
			
			// A velocity change of more than 1.2 on X, or else on Z, overrides the lever-based
			// pitch with 1 - (|change| - 1.2) * 0.3, so a jump of 2.2 gives 0.7.
			Vector3 velo = GetComponent<Rigidbody>().velocity - prevVelocity;
			if(velo.x > 1.2f || velo.x < -1.2f)
			{
				float diff = Mathf.Abs(velo.x);
				diff = diff - 1.2f;
				diff *= 0.3f;
				propellerVolume3 = 1 - diff;
				Prop1.GetComponent<AudioSource>().pitch = propellerVolume3;
				Prop2.GetComponent<AudioSource>().pitch = propellerVolume3;
				Prop3.GetComponent<AudioSource>().pitch = propellerVolume3;
				Prop4.GetComponent<AudioSource>().pitch = propellerVolume3;
			}
			else if(velo.z > 1.2f || velo.z < -1.2f)
			{
				float diff = Mathf.Abs(velo.z);
				diff = diff - 1.2f;
				diff *= 0.3f;
				propellerVolume2 = 1 - diff;
				Prop1.GetComponent<AudioSource>().pitch = propellerVolume2;
				Prop2.GetComponent<AudioSource>().pitch = propellerVolume2;
				Prop3.GetComponent<AudioSource>().pitch = propellerVolume2;
				Prop4.GetComponent<AudioSource>().pitch = propellerVolume2;
			}
			else
			{
				Prop1.GetComponent<AudioSource>().pitch = propellerVolume;
				Prop2.GetComponent<AudioSource>().pitch = propellerVolume;
				Prop3.GetComponent<AudioSource>().pitch = propellerVolume;
				Prop4.GetComponent<AudioSource>().pitch = propellerVolume;
				
				Prop1.GetComponent<AudioSource>().pitch += propellerVolume2;
				Prop2.GetComponent<AudioSource>().pitch += propellerVolume2;
				Prop3.GetComponent<AudioSource>().pitch += propellerVolume2;
				Prop4.GetComponent<AudioSource>().pitch += propellerVolume2;
				
				Prop1.GetComponent<AudioSource>().pitch += propellerVolume3;
				Prop2.GetComponent<AudioSource>().pitch += propellerVolume3;
				Prop3.GetComponent<AudioSource>().pitch += propellerVolume3;
				Prop4.GetComponent<AudioSource>().pitch += propellerVolume3;
			}
		}
		
		private void PropellerVolumeOff()
		{
			Prop1.GetComponent<AudioSource>().volume = 0;
			Prop2.GetComponent<AudioSource>().volume = 0;
			Prop3.GetComponent<AudioSource>().volume = 0;
			Prop4.GetComponent<AudioSource>().volume = 0;
		}
	
		/// <summary>
		/// Picks a new horizontal drift of -0.12 to 0.12 per axis, and the next change time 3 to 5
		/// seconds later.
		/// </summary>
		private void ShakeDrone()
		{
			float x = Random.value * 2 - 1;
			float z = Random.value * 2 - 1;
		
			shakeVelocity.x = x * 0.12f;
			shakeVelocity.z = z * 0.12f;
			shakeCheckTime = Time.time;
		
			shakeTime = Random.Range(3.0f, 5.0f);
			
			prevShakeVelocity.x = shakeVelocity.x;
			prevShakeVelocity.z = shakeVelocity.z;
		}
		
		
		public void TakeOff()
		{
			isFlight = true;
		}
		
		
		public void Landing()
		{
			isFlight = false;
		}
		
	
	
		/// <summary>
		/// Alternates a pulse and a rest. A pulse lasts 1 to 1.7 seconds, going up 0.14 to 0.22 if
		/// the last pulse went down and otherwise down 0.05 to 0.1; the following call zeroes it
		/// for 2.5 to 3 seconds. The first pulse goes down because prevShakeVelocity.y starts at 0.
		/// </summary>
		private void UpDownDrone()
		{	
			upDownCheckTime = Time.time;
		
			if(isWaitUpDownVelocity == true)
			{
				isWaitUpDownVelocity = false;
				shakeVelocity.y= 0;
				upDownTime = Random.Range(2.5f,3);
				return;
			}
		
			upDownTime = Random.Range(1,1.7f);
		
			if(prevShakeVelocity.y < 0)
			{
				shakeVelocity.y = Random.Range(0.14f, 0.22f);
			}
			else
			{
				shakeVelocity.y = Random.Range(-0.05f, -0.1f);
			}
			
			isWaitUpDownVelocity = true;
			prevShakeVelocity.y = shakeVelocity.y;
		}
	}
}
