/*
 * Pickup that the drone collects. InitData must run first, because it sets the 0-based candy
 * index, the drone transform and the body transforms taken from the colliders. When the collision
 * handler runs, it disables the candy's collider, turns the effect off and starts a coroutine. The
 * coroutine pulls that body toward the drone each frame until the gap is under 3 units. It then
 * invokes the callback with the 1-based number, hides the renderer, shows the effect and
 * deactivates the object.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

namespace WhiteCity
{
	public class CandyItem : MonoBehaviour 
	{
		public Action<int> getItemAction;
		[SerializeField] private GameObject m_Effect;
		[SerializeField] GameObject[] m_Candy;
		[SerializeField] BoxCollider[] m_Collider;
		[SerializeField] Renderer[] m_Renderer;

		/// <summary>
		/// Exactly three slots, filled from m_Collider[0..2], so m_Collider needs at least three
		/// entries.
		/// </summary>
		Transform[] mBody = new Transform[3];
		Transform mDroneBody;

		int candyNum;

		private void DisableObject()
		{
			this.gameObject.SetActive (false);
		}

		public void EnableObject()
		{
			m_Candy[candyNum].SetActive (true);
		}

		IEnumerator FollowDrone()
		{
			bool isEnd = false;
			Vector3 direction = new Vector3 (0.0f, 0.0f, 0.0f);
			float distance = Vector3.Distance (mBody[candyNum].position, mDroneBody.position);
			// Scale follows distance × scale0 / distScale. Starting at distance 10 gives distScale
			// 7, so the scale begins at 10/7 of the original and ends near 3/7 of it when the loop
			// stops.
			float distScale = (distance > 3.0f) ? distance - 3.0f : distance;
			Vector3 scaleRatio = mBody[candyNum].localScale / distScale;

			float accelaration = 10.0f;
			float velocity = 0.0f;

			while (!isEnd) 
			{
				yield return null;
				direction = (mDroneBody.position - mBody[candyNum].position).normalized;
				// Velocity grows by 10 per second, and each frame the body moves velocity units
				// along the current direction.
				velocity += accelaration * Time.deltaTime;
				distance = Vector3.Distance (mDroneBody.position, mBody[candyNum].position);
				mBody[candyNum].position += new Vector3 (direction.x * velocity, direction.y * velocity, direction.z * velocity);
				mBody[candyNum].localScale = scaleRatio * distance;
				if(distance < 3.0f)
				{
					isEnd = true;
				}
			}

			if (getItemAction != null) 
			{
				getItemAction (candyNum + 1);
			}
			m_Renderer [candyNum].enabled = false;
			m_Effect.gameObject.SetActive (true);
			DisableObject ();
		}

		public void InitData(int num, Vector3 pos, Transform trDrone, Action<int> _action)
		{
			transform.localPosition = pos;
			getItemAction = _action;
			mDroneBody = trDrone;
			// The number passed in is 1-based and is stored 0-based to index the arrays;
			// FollowDrone adds 1 back for the callback.
			candyNum = num - 1;
			m_Effect.SetActive (true);

			for (int i = 0; i < mBody.Length; ++i) 
			{
				mBody [i] = m_Collider [i].transform;
			}
		}

		private void OnCollision(string[] other)
		{
			m_Collider [candyNum].enabled = false;
			m_Effect.SetActive (false);
			StartCoroutine (FollowDrone ());
		}
	}
}
