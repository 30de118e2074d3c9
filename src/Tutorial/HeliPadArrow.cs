using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Tutorial
{
    public class HeliPadArrow : MonoBehaviour
    {
        private Vector3 vPos;
        private float fUpY;
        private float fDownY;
        private float fAngle;

        private bool isUp;

        // Use this for initialization
        void Start()
        {
            // Bobs 0.05 above and below the start height by 0.0005 per physics step.
            isUp = false;
            vPos = transform.localPosition;
            fUpY = vPos.y + 0.05f;
            fDownY = vPos.y - 0.05f;

            // Picks a random spin direction: values 11 to 19 spin positive, 1 to 10 negative.
            int iValue = Random.Range(1, 20);
            fAngle = (iValue > 10) ? 1.5f : -1.5f;
        }

        void FixedUpdate()
        {
            if (isUp)
            {
                if (vPos.y >= fUpY)
                {
                    isUp = false;
                }
                else
                {
                    vPos.y += 0.0005f;
                }
            }
            else
            {
                if (vPos.y <= fDownY)
                {
                    isUp = true;
                }
                else
                {
                    vPos.y -= 0.0005f;
                }
            }
            transform.localPosition = vPos;
            transform.Rotate(Vector3.right, fAngle, Space.World);
        }

        /// <summary>
        /// Resets the bob center only; the up and down limits stay at those computed in Start.
        /// </summary>
        public void SetPosition(Vector3 tVec)
        {
            vPos = tVec;
            transform.localPosition = tVec;
        }
    }
}
