/*
 * A trigger-volume checkpoint. It links to a WhiteCityManager, found by name under a named root
 * object, and when something enters it, it adds its configured time to that manager and reports
 * its number through a callback. InitData supplies the number, time and callback; one overload
 * also places and rotates the checkpoint. Once the inherited isInitScene flag is false, Update
 * scrolls the renderer's main texture vertically in a loop.
 */
using System;
using UnityEngine;

namespace WhiteCity
{
	public class RaceCheckPoint : SceneWithAsset
	{
		#region Serializable

		[SerializeField] string m_RootObjectName;
		[SerializeField] string m_TimeManagerName;
		WhiteCityManager mTimeManager;

		[SerializeField] Renderer m_Renderer;
		[SerializeField] Vector2 m_LimitOffset = new Vector2(0.0f, 0.0f);
		[SerializeField] Vector2 m_MaxOffset = new Vector2(0.0f, 0.0f);
		Vector2 tilingOffset = new Vector2(0.0f, 0.0f);
		
		#endregion

		#region Private

		/// <summary>
		/// Set by InitData and invoked with pointNum on every trigger entry; it may be null.
		/// </summary>
		Action<int> passCheckPointAction;
		Transform m_Body;

		/// <summary>
		/// Running scroll amount: it grows by 0.5 per second and wraps to zero once it passes
		/// m_LimitOffset.y.
		/// </summary>
		float deltaTtiling;

		int checkPointTime;
		int pointNum;

		#endregion

		#region Public

		public int CheckPointNum { get { return pointNum; } }

		#endregion

		#region Initialization

		void Awake()
		{
			TestScene tempScene = GameObject.Find("Test Scene").GetComponent<TestScene>();
			
			// When the Test Scene object's m_Test flag is set, the stored names have "(Clone)"
			// removed before LinkObject uses them.
			if (tempScene.m_Test)
			{
				ChangeObjectName();
			}

			m_Body = transform;

			StartCoroutine(WaitLoading(true));
		}


		#endregion

		#region Function

		#endregion

		#region Private Function

		void Update()
		{
			if (isInitScene || m_Renderer == null)
			{
				return;
			}

			// Example: with m_LimitOffset.y and m_MaxOffset.y both 1, the offset slides from 1
			// down to 0 over two seconds, then jumps back to 1.
			deltaTtiling += Time.deltaTime * 0.5f;
			if (deltaTtiling > m_LimitOffset.y)
			{
				deltaTtiling = 0.0f;
			}
			tilingOffset.y = m_MaxOffset.y - deltaTtiling;
			m_Renderer.material.SetTextureOffset("_MainTex", tilingOffset);
		}

		protected override void ChangeObjectName()
		{
			m_RootObjectName = m_RootObjectName.Replace("(Clone)", string.Empty);
			m_TimeManagerName = m_TimeManagerName.Replace("(Clone)", string.Empty);
		}

		#endregion

		#region Public Function

		public void DisableObject()
		{
			gameObject.SetActive(false);
		}

		public void EnableObject()
		{
			gameObject.SetActive(true);
		}

		public void InitData(int num, int time, Action<int> _action)
		{
			pointNum = num;
			checkPointTime = time;
			passCheckPointAction = _action;
		}

		/// <summary>
		/// Uses m_Body, which Awake sets, so this must be called after Awake.
		/// </summary>
		public void InitData(int num, int time, Vector3 position, Vector3 eulerAngle, Action<int> _action)
		{
			pointNum = num;
			checkPointTime = time;
			passCheckPointAction = _action;

			m_Body.localPosition = position;
			m_Body.localEulerAngles = eulerAngle;
		}

		#endregion

		#region Other Function

		protected override void InitScene()
		{
			isInitScene = false;
		}

		protected override void LinkObject()
		{
		    Transform previewTransform = GameObject.Find(m_RootObjectName).transform;

			mTimeManager = FindChild(previewTransform, previewTransform.childCount, m_TimeManagerName).GetComponent<WhiteCityManager>();

			Global.GlobalInstance.Instance.CurrentLinkObjectCount++;
		}

		#endregion

		#region Event

		void OnTriggerEnter(Collider other)
		{
            // A negative point number adds no time, but the callback below still fires with that
            // number.
            if(pointNum >= 0)
			mTimeManager.AddTime(checkPointTime);

			if (passCheckPointAction != null)
			{
				passCheckPointAction(pointNum);
			}
		}

		#endregion
	}
}
