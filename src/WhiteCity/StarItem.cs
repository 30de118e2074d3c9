/*
 * A collectible star that spins while enabled. When its trigger is entered, it flies toward the
 * drone transform given in InitData, shrinking as it nears. Once within three units, it fires
 * getItemAction, hides the star, shows an effect and plays a clip on an AudioSource found by name,
 * then hides the effect two seconds later. isRotate is the shared switch that ends the spin
 * coroutine; DisableStarObject and InitData clear it.
 */
using System;
using System.Collections;
using UnityEngine;

namespace WhiteCity
{
	public class StarItem : SceneWithAsset
	{
		#region Serializable

		[SerializeField] Transform m_Star;
		[SerializeField] Transform m_Effect;
		
		[SerializeField] BoxCollider m_Collider;

		[SerializeField] string m_RootEffectSoundName;
		[SerializeField] string m_EffectSoundName;
		[SerializeField] AudioClip m_EffectClip;

		
		#endregion

		#region Private

		Transform mBody;
		Transform mDroneBody;

		AudioSource mEffectSound;

		float rotateSpeed;

		bool isRotate;

		#endregion

		#region Public

		public Action getItemAction;

		#endregion

		#region Initialization

		void Awake()
		{
			TestScene tempScene = GameObject.Find("Test Scene").GetComponent<TestScene>();

			if (tempScene.m_Test)
			{
				ChangeObjectName();
			}

			mBody = transform;

			StartCoroutine(WaitLoading(true));
		}

		#endregion

		#region Function

		#endregion

		#region Private Function

		protected override void ChangeObjectName()
		{
			m_RootEffectSoundName = m_RootEffectSoundName.Replace("(Clone)", string.Empty);
			m_EffectSoundName = m_EffectSoundName.Replace("(Clone)", string.Empty);
		}

		void DisableEffect()
		{
			m_Effect.gameObject.SetActive(false);
		}

		#endregion

		#region Public Function

		public void DisableStarObject()
		{
			isRotate = false;
			m_Collider.enabled = false;
			m_Star.gameObject.SetActive(false);
		}

		public void EnableStarObject()
		{
			m_Collider.enabled = true;
			m_Star.gameObject.SetActive(true);
			// Uses the integer overload of Random.Range, so the speed is 25 to 39 degrees per
			// second; 40 is excluded.
			rotateSpeed = UnityEngine.Random.Range(25, 40);
			StartCoroutine(RotateObject());
		}

		IEnumerator FollowDrone()
		{
			bool isEnd = false;

			Vector3 direction = new Vector3(0, 0, 0);
			float distance = Vector3.Distance(mBody.position, mDroneBody.position);
			// Scale is kept proportional to the remaining distance past the 3-unit stop radius.
			// Example: at distance 5, distScale is 2, so the scale starts at its original size and
			// shrinks to zero as the star closes in.
			float distScale = distance > 3.0f ? distance - 3.0f : distance;
			Vector3 scaleRatio = mBody.localScale / distScale;

			// Velocity rises by 8 per second but is added to the position as a per-frame step;
			// after one second the star moves about 8 units each frame.
			float accelaration = 8f;
			float velocity = 0;
			while (!isEnd)
			{
				yield return null;

				direction = (mDroneBody.position - mBody.position).normalized;
				velocity += (accelaration * Time.deltaTime);
				// Measured before the move below, so the end check uses where the star was at the
				// start of this frame.
				distance = Vector3.Distance(mDroneBody.position, mBody.position);

				mBody.position = new Vector3(mBody.position.x + direction.x * velocity,
											mBody.position.y + direction.y * velocity,
											mBody.position.z + direction.z * velocity);

				mBody.localScale = scaleRatio * Mathf.Max(distance - 3.0f, 0f);

				if (distance < 3.0f)
				{
					isEnd = true;
				}
			}

			if (getItemAction != null)
			{
				getItemAction();
			}

			m_Star.gameObject.SetActive(false);
			m_Effect.gameObject.SetActive(true);
			mEffectSound.clip = m_EffectClip;
			mEffectSound.Play();
			// Invoke calls DisableEffect by its method name, so renaming that method breaks this
			// call without a compile error.
			Invoke("DisableEffect", 2.0f);
		}

		/// <summary>
		/// Clearing isRotate stops a running spin loop on its next frame; this method does not
		/// restart the spin, EnableStarObject does.
		/// </summary>
		public void InitData(int num, Vector3 pos, Vector3 rot, Transform trDrone, Action _action)
		{
			m_Collider.enabled = true;
			transform.localPosition = pos;
			m_Star.localEulerAngles = rot;
			mDroneBody = trDrone;
			getItemAction = _action;
			isRotate = false;
		}

		#endregion

		#region Other Function

		protected override void LinkObject()
		{
			Transform effectRoot = GameObject.Find(m_RootEffectSoundName).transform;

			mEffectSound = FindChild(effectRoot, effectRoot.childCount, m_EffectSoundName).GetComponent<AudioSource>();

			Global.GlobalInstance.Instance.CurrentLinkObjectCount++;
		}

		#endregion

		#region Event

		void OnTriggerEnter(Collider other)
		{
			// Disabled first, so further contacts during the flight cannot start a second
			// FollowDrone.
			m_Collider.enabled = false;

			StartCoroutine(FollowDrone());
		}

		IEnumerator RotateObject()
		{
			isRotate = true;

			// The loop ends on the first frame after isRotate is cleared.
			while (isRotate)
			{
				yield return 0;
				m_Star.Rotate(Vector3.up, Time.deltaTime * rotateSpeed);
			}
		}

		#endregion

	}
}
