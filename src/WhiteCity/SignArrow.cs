/*
 * Animates a group of arrow renderers on a four-second loop, switching them one at a time to
 * changeMat and then resetting all of them to defaultMat. A random start phase keeps separate
 * arrows from pulsing together. The public methods toggle the object or set only the height or Y
 * rotation of its local transform.
 */
using UnityEngine;

namespace WhiteCity
{
	public class SignArrow : MonoBehaviour
	{
		#region Serializable

		[SerializeField] Renderer[] m_ArrowRenderer;

		[SerializeField] Material defaultMat;
		[SerializeField] Material changeMat;

		[SerializeField] int lineX;
		[SerializeField] int lineY;
		
		#endregion

		#region Private

		Transform m_Body;

		float deltaTime = 0.0f;

		/// <summary>
		/// One flag per threshold, so each material swap happens once per cycle. The reset loop
		/// clears these flags by renderer index, so it assumes no more than three renderers.
		/// </summary>
		bool[] isChangeColor = new bool[3];

		#endregion

		#region Public

		#endregion

		#region Initialization

		void Awake()
		{
			m_Body = transform;

			deltaTime = Random.Range(0.0f, 3.5f);
		}


		#endregion

		#region Function

		#endregion

		#region Private Function
		/// <summary>
		/// Only one branch runs per frame, and the highest threshold is tested first. Renderer 2
		/// changes at 1 s, renderer 1 at 2 s, renderer 0 at 3 s, and all reset at 4 s. Example:
		/// with a phase of 2.5 s from Awake, renderer 1 changes on the first frame and renderer 2
		/// on the next.
		/// </summary>
		void Update()
		{
			deltaTime += Time.deltaTime;

			if (deltaTime >= 4.0f)
			{
				for (int i = 0; i < m_ArrowRenderer.Length; i++)
				{
					isChangeColor[i] = false;
					m_ArrowRenderer[i].material = defaultMat;
				}
				deltaTime = 0.0f;
			}
			else if(!isChangeColor[2] && deltaTime >= 3.0f)
			{
				isChangeColor[2] = true;
				m_ArrowRenderer[0].material = changeMat;
			}
			else if (!isChangeColor[1] && deltaTime >= 2.0f)
			{
				isChangeColor[1] = true;
				m_ArrowRenderer[1].material = changeMat;
			}
			else if (!isChangeColor[0] && deltaTime >= 1.0f)
			{
				isChangeColor[0] = true;
				m_ArrowRenderer[2].material = changeMat;
			}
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

		/// <summary>
		/// Only y changes; the x and z of the local position are kept.
		/// </summary>
		public void SetHeight(float height)
		{
			Vector3 tempHeight = m_Body.localPosition;
			tempHeight.y = height;
			m_Body.localPosition = tempHeight;
		}

        public void SetRotation(float rotY)
        {
			Vector3 tempRot = m_Body.localEulerAngles;
			tempRot.y = rotY;
			m_Body.localEulerAngles = tempRot;
        }

		#endregion

		#region Other Function

		#endregion
	}
}
