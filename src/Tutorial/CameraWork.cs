using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Tutorial
{
    /// <summary>
    /// Moves the camera toward y 1.6 and z -1.0 after Play, then raises endCameraWorkAction once
    /// and disables itself.
    /// </summary>
    public class CameraWork : MonoBehaviour
    {
        public Action endCameraWorkAction;

        Transform    m_trMainCamera;
        Vector3      m_vMainCameraPos;
        Vector3      m_vMainCameraEuler;

        private float checkReadyTime;
        private bool m_isPlay;

        // Use this for initialization
        void Start()
        {
            m_trMainCamera = this.transform;
            m_vMainCameraPos = new Vector3(0.0f, 1.6f, -1.0f);
            m_vMainCameraEuler = new Vector3(57.88969f, 0.0f, 0.0f);
        }

        // Update is called once per frame
        void Update()
        {
            if (!m_isPlay)
            {
                return;
            }

            // The move waits one second after Play before starting.
            checkReadyTime += Time.deltaTime;
            if (checkReadyTime < 1.0f)
            {
                return;
            }

            // Exact float equality ends the move; either coordinate reaching its target ends it.
            if ((m_trMainCamera.position.y == 1.6f) || (m_trMainCamera.position.z == -1.0f))
            {
                if (endCameraWorkAction != null)
                {
                    endCameraWorkAction();
                }
                m_isPlay = false;
                this.GetComponent<CameraWork>().enabled = false;
                return;
            }

            float smoothTime = 5.0f;

            Vector3 moveCamera = new Vector3(0, 0.07f, -0.04375f);
            Vector3 newPosition = Vector3.zero;
            newPosition.y = Mathf.SmoothDamp(m_trMainCamera.position.y, m_vMainCameraPos.y, ref moveCamera.y, smoothTime);
            newPosition.z = Mathf.SmoothDamp(m_trMainCamera.position.z, m_vMainCameraPos.z, ref moveCamera.z, smoothTime);

            float startCameraEulerX = 0.0f;
            Vector3 newCameraEuler = Vector3.zero;
            // In front of z -0.6 the pitch eases toward 0; behind it, toward the stored angle.
            if (m_trMainCamera.position.z >= -0.6f)
            {
                startCameraEulerX = 0.0f;
                moveCamera = new Vector3(-7.0f, 0, 0f);
                newCameraEuler.x = Mathf.SmoothDamp(m_trMainCamera.eulerAngles.x, startCameraEulerX, ref moveCamera.x, smoothTime);
            }
            else
            {
                startCameraEulerX = m_vMainCameraEuler.x;
                moveCamera = new Vector3(6.8f, 0, 0f);
                newCameraEuler.x = Mathf.SmoothDamp(m_trMainCamera.eulerAngles.x, startCameraEulerX, ref moveCamera.x, smoothTime);
            }

            Vector3 nextCameraEuler = new Vector3(newCameraEuler.x, m_trMainCamera.eulerAngles.y, m_trMainCamera.eulerAngles.z);
            m_trMainCamera.eulerAngles = Vector3.Slerp(m_trMainCamera.eulerAngles, nextCameraEuler, Time.time);

            Vector3 nextCameraPos = new Vector3(m_trMainCamera.position.x, newPosition.y, newPosition.z);
            m_trMainCamera.position = Vector3.Slerp(m_trMainCamera.position, nextCameraPos, Time.time);
        }

        public void Play()
        {
            m_isPlay = true;
            checkReadyTime = 0.0f;
        }
    }
}
