/*
 * Touch pad for regular play. Awake finds the UI camera among the children of a named root object,
 * picks the drive or flight lever pair from the current game mode, and hands both levers the
 * camera and the canvas so either of Joystick's conversion branches can run. The drag handlers
 * bind the first free finger to a lever and place the stick under it in canvas space; the release
 * handlers reset the lever.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Controller
{
    public class WhiteCityTouchPad : TouchPad
    {
        [Header("Camrea")]
        [SerializeField]
        private string m_RootCameraName;

		void Awake()
		{
            // Camera 찾기.
            Transform rootTransform = GameObject.Find(m_RootCameraName).transform;
            // Only direct children are searched; if several share the name the last one wins, and
            // if none does, mUICamera stays null.
            for (int i = 0; i < rootTransform.childCount; i++)
            {
                Transform child = rootTransform.GetChild(i);
                if (child.name.Equals(m_UICameraName))
                {
                    mUICamera = child.GetComponent<Camera>();
                }
            }



            mCanvasTransform = m_Canvas.transform;

            // Joystick 붙이기
            if (Global.GlobalInstance.Instance.CurrentGameMode == Global.GameMode.Game_Drive)
            {
                // Game_Drive uses the drive pair; every other mode uses the flight pair.
                mLeftLever = m_DriveLeftLever;
                mRightLever = m_DriveRightLever;

                mLeftLeverAnimator = m_DriveLeftLeverAnimator;
                mRightLeverAnimator = m_DriveRightLeverAnimator;
            }
            else
            {
                mLeftLever = m_FlightLeftLever;
                mRightLever = m_FlightRightLever;

                mLeftLeverAnimator = m_FlightLeftLeverAnimator;
                mRightLeverAnimator = m_FlightRightLeverAnimator;
            }

            // Alpha Zero Color 만들어서 조이스틱 배경색 지정.
            Color zero = new Color(1.0f, 1.0f, 1.0f, 0.0f);


            mLeftLever.SetUICamera(mUICamera);
            mRightLever.SetUICamera(mUICamera);
            mLeftLever.SetCanvas(m_Canvas);
            mRightLever.SetCanvas(m_Canvas);

            // 시작시 조이스틱 비활성
            mLeftLever.LeverBG.enabled = false;
            // Only the backgrounds are hidden and made transparent here; the foreground knob
            // images keep their scene settings.
            mRightLever.LeverBG.enabled = false;

            mLeftLever.LeverBG.color = zero;
            mRightLever.LeverBG.color = zero;
		}

        protected override void HideLever()
        {
            // ShowLever's delayed call may have turned the animators off.
            LeftLeverAnimator.enabled = true;
            RightLeverAnimator.enabled = true;
            LeftLeverAnimator.SetTrigger("hide");
            RightLeverAnimator.SetTrigger("hide");
        }

        public override void OnLeftLeverDrag()
        {
            // A lever already bound to a finger ignores further presses.
            if (LeftLever.IsDrag())
                return;

            // Binds the first touch not held by the right lever. Its screen position is mapped
            // into the canvas rectangle's local space using the canvas's worldCamera, then into
            // world space, so the stick lands under the finger; Joystick then sets z to 100.
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                if (touch.fingerId != RightLever.GetFingerID())
                {
                    Vector2 localPoint;
                    ///// 스크린 좌표를 캔버스 로컬 좌표로 바꾼다
                    RectTransformUtility.ScreenPointToLocalPointInRectangle(mCanvasTransform as RectTransform, touch.position, m_Canvas.worldCamera, out localPoint);
                    Vector3 touchPos = mCanvasTransform.TransformPoint(localPoint);
                    LeftLever.OnLeverDrag(touch.fingerId, true, touchPos);
                    break;
                }
            }
        }

        public override void OnLeftLeverRelease()
        {
            Vector3 pos = new Vector3(0, 0, 0);
            // Finger -1 and false reset the lever to rest; the position is not used.
            LeftLever.OnLeverDrag(-1, false, pos);
        }

        public override void OnRightLeverDrag()
        {
            if (RightLever.IsDrag())
                return;

            // Mirrors the left handler, skipping the finger the left lever holds.
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                if (touch.fingerId != LeftLever.GetFingerID())
                {
                    Vector2 localPoint;
                    ///// 스크린 좌표를 캔버스 로컬 좌표로 바꾼다
                    RectTransformUtility.ScreenPointToLocalPointInRectangle(mCanvasTransform as RectTransform, touch.position, m_Canvas.worldCamera, out localPoint);
                    Vector3 touchPos = mCanvasTransform.TransformPoint(localPoint);
                    RightLever.OnLeverDrag(touch.fingerId, true, touchPos);
                    break;
                }
            }
        }

        public override void OnRightLeverRelease()
        {
            Vector3 pos = new Vector3(0, 0, 0);
            RightLever.OnLeverDrag(-1, false, pos);
        }
    }
}
