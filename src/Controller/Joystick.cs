/*
 * Turns one tracked finger into a two-axis lever reading for an on-screen joystick. A touch pad
 * calls SetUICamera, and SetCanvas where the camera is perspective. It then calls OnLeverDrag to
 * bind a finger id and move the whole stick under the touch. From then on, Update calls ProcLever
 * each frame; it follows that finger, keeps the knob within m_MaxDistance of where it started and
 * writes LeverX and LeverY in the range -100 to 100. Lifting the finger, losing every touch, or a
 * release through OnLeverDrag or Disable puts both transforms back at the rest positions captured
 * in Start and zeroes the outputs.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Controller
{
    public class Joystick : MonoBehaviour
    {
        public Action<int> m_VibrateAlramAction;

        /// <summary>
        /// ProcLever reads this to pick its conversion branch, so SetUICamera must be called before
        /// the first drag is processed.
        /// </summary>
        private Camera mUICamera;
        /// <summary>
        /// Used only by ProcLever's perspective branch; set through SetCanvas.
        /// </summary>
        private Canvas mCanvas;
        private Transform mCanvasTransform;

        [SerializeField]
        private RectTransform m_AnalogLever;
        [SerializeField]
        private Image m_LeverBG;
        [SerializeField]
        private Image m_LeverFG;

        [SerializeField]
        private float m_MaxDistance;

        /// <summary>
        /// The stick's own RectTransform; it is moved under the touch on drag and put back to
        /// defaultPosition on every reset.
        /// </summary>
        RectTransform mRootTransform;

        /// <summary>
        /// This and the next field are the rest anchored positions of the whole stick and of the
        /// knob, captured in Start and restored by every reset path.
        /// </summary>
        Vector2 defaultPosition;
        Vector2 analogLeverPosition;

        /// <summary>
        /// Knob local position when the drag began; ProcLever measures the finger's offset from
        /// here.
        /// </summary>
        Vector3 mDragStartPostion;

        /// <summary> 수평 이동 값. </summary>
        float m_bLeverX;
        /// <summary> 수직 이동 값. </summary>
        float m_bLeverY;

        /// <summary>
        /// Scale from knob offset to output, chosen so an offset of exactly m_MaxDistance reads
        /// 100.
        /// </summary>
        float distanceRatio;
        
        /// <summary>
        /// -1 means no finger is bound.
        /// </summary>
        int m_nFingerId;
        /// <summary>
        /// 1 for a stick tagged LeftLever, 2 for any other tag; only reported through GetLeverType.
        /// </summary>
        int m_nLeverType;

        bool m_isDrag;
        /// <summary>
        /// Set once a reset has run, so Update's idle branch does not reset again every frame.
        /// </summary>
        bool m_isDisabled;

        #region Property
        public float LeverX
        {
            get { return m_bLeverX; }
        }
        public float LeverY
        {
            get { return m_bLeverY; }
        }

        public Image LeverBG
        {
            get { return m_LeverBG; }
            set { m_LeverBG = value; }
        }
        public Image LeverFG
        {
            get { return m_LeverFG; }
            set { m_LeverFG = value; }
        }
        #endregion

        void Awake()
        {
            mRootTransform = GetComponent<RectTransform>();
        }

        void Start()
        {
            analogLeverPosition = m_AnalogLever.anchoredPosition;
            defaultPosition = mRootTransform.anchoredPosition;

            m_nFingerId = -1;

            // Example: m_MaxDistance 50 gives 2, so a 25-unit offset reads 50; m_MaxDistance has
            // to be above zero.
            distanceRatio = 100 / m_MaxDistance;

            // 초기 상황 Disable 상황으로 설정
            m_isDisabled = true;

            m_nLeverType = gameObject.tag.Equals("LeftLever") ? 1 : 2;
        }

        void Update()
        {
            // While dragging, losing every touch counts as a release; otherwise the bound finger
            // is tracked.
            if (m_isDrag)
            {
                if (Input.touchCount <= 0)
                {
                    Disable();
                }
                else
                {
                    ProcLever();
                }
            }
            else
            {
                // Catches a drag ended inside ProcLever, which clears m_isDrag but not
                // m_isDisabled, and resets exactly once.
                if (!m_isDisabled)
                {
                    Disable();
                }
            }
        }

        public void Disable()
        {
            m_nFingerId = -1;
            m_isDrag = false;
            m_isDisabled = true;

            mRootTransform.anchoredPosition = defaultPosition;
            m_AnalogLever.anchoredPosition = analogLeverPosition;

            m_bLeverX = 0;
            m_bLeverY = 0;
        }

        public int GetFingerID()
        {
            return m_nFingerId;
        }
        public int GetLeverType()
        {
            return m_nLeverType;
        }

        public bool IsDrag()
        {
            return m_isDrag;
        }

        private float LeverAngle(Vector3 target)
        {
            // The angle is taken in this stick's local space, clockwise from +Y: a point straight
            // right gives 90, straight left gives -90, which becomes 270, so results fall in 0 to
            // 360.
            Vector3 relative = transform.InverseTransformPoint(target);

            float angle = Mathf.Atan2(relative.x, relative.y) * Mathf.Rad2Deg;
            if (angle < 0)
            {
                angle = 360 + angle;
            }
            return angle;
        }
        public void OnLeverDrag(int fingerId, bool isDrag, Vector3 pos)
        {
            // The finger id is stored even on release; the shown callers pass -1 then.
            m_nFingerId = fingerId;
            m_isDrag = isDrag;

            // 가장 상위에 두기 위해 월드 포지션을 100으로 설정
            pos.z = 100;

            if (isDrag)
            {
                m_isDisabled = false;

                // Centres the stick under the touch, then records where the knob sits so later
                // offsets start from zero.
                mRootTransform.position = pos;
                mDragStartPostion = m_AnalogLever.localPosition;
            }
            else
            {
                m_isDisabled = true;

                mRootTransform.anchoredPosition = defaultPosition;
                m_AnalogLever.anchoredPosition = analogLeverPosition;
                
                // 드래그 손 뗄시 파라메터를 0으로.
                m_bLeverX = 0;
                m_bLeverY = 0;
            }
        }

        void ProcLever()
        {
            float tmpX = 0;
            float tmpY = 0;

            Touch tmpTouch = new Touch();

            // Looks up the bound finger among the current touches; if none matches, tmpTouch keeps
            // its default value.
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                if (touch.fingerId == m_nFingerId)
                {
                    tmpTouch = touch;
                    break;
                }
            }

            // Only the Ended phase releases here; tmpX and tmpY stay 0, so the outputs written
            // below also become 0.
            if (tmpTouch.phase == TouchPhase.Ended)
            {
                m_isDrag = false;

                m_nFingerId = -1;

                m_bLeverX = 0;
                m_bLeverY = 0;

                m_AnalogLever.anchoredPosition = analogLeverPosition;
                mRootTransform.anchoredPosition = defaultPosition;
            }
            else
            {
                Vector3 touchVector = new Vector3(0, 0, 0);

                // 직교 투영 면, 원근 투영 다를수 잇으니..
                if (mUICamera.orthographic)
                {
                    // The depth is then forced to 100 to match the depth OnLeverDrag gives the
                    // stick.
                    touchVector = mUICamera.ScreenToWorldPoint(new Vector3(tmpTouch.position.x, tmpTouch.position.y, 0));
                    touchVector.z = 100;
                }
                else
                {
                    // 스크린 좌표를 캔버스 로컬 좌표로 바꾼다
                    Vector2 localPoint;
                    // This branch needs SetCanvas to have been called, since it reads mCanvas and
                    // mCanvasTransform.
                    RectTransformUtility.ScreenPointToLocalPointInRectangle(mCanvasTransform as RectTransform, tmpTouch.position, mCanvas.worldCamera, out localPoint);
                    touchVector = mCanvasTransform.TransformPoint(localPoint);
                }
            
                
                // The knob first jumps exactly under the finger; its offset is then read back in
                // local space.
                m_AnalogLever.position = touchVector;

                tmpX = (m_AnalogLever.localPosition.x - mDragStartPostion.x);
                tmpY = (m_AnalogLever.localPosition.y - mDragStartPostion.y);

                /*
                 * 실제 조이스틱
                 */
                float distance = Mathf.Sqrt(tmpX * tmpX + tmpY * tmpY);
                // The finger's direction is taken, each axis is clamped, then the knob is pinned to
                // the circle of radius m_MaxDistance in that direction. tmpX and tmpY keep their
                // clamped values, so a diagonal can report more than the circle: at 45 degrees with
                // max 100, both stay near 100.
                if (distance > m_MaxDistance)
                {
                    // Direction of the offset in radians, counter-clockwise from +X, used below to
                    // put the knob on the circle.
                    float t = Mathf.Atan2(tmpY, tmpX);

                    if (tmpX > m_MaxDistance)
                        tmpX = m_MaxDistance;
                    else if (tmpX < -m_MaxDistance)
                        tmpX = -m_MaxDistance;

                    if (tmpY > m_MaxDistance)
                        tmpY = m_MaxDistance;
                    else if (tmpY < -m_MaxDistance)
                        tmpY = -m_MaxDistance;

                    // Example: start (0,0), max 50, finger at (60,80): distance 100, the knob goes
                    // to (30,40), while tmpX and tmpY clamp to 50 and 50.
                    float conversionX = mDragStartPostion.x + m_MaxDistance * Mathf.Cos(t);
                    float conversionY = mDragStartPostion.y + m_MaxDistance * Mathf.Sin(t);

                    m_AnalogLever.localPosition = new Vector3(conversionX, conversionY, 0);
                }
            }

            // The sbyte cast truncates toward zero; both axes are already within plus or minus
            // m_MaxDistance, so the results stay within -100 to 100 (12.7 times 2 gives 25).
            m_bLeverX = (sbyte)(tmpX * distanceRatio);
            m_bLeverY = (sbyte)(tmpY * distanceRatio);
        }

        public void InitPosition()
        {
            // Skipped mid-drag so the stick is not pulled away from an active finger.
            if (!m_isDrag)
            {
                mRootTransform.anchoredPosition = defaultPosition;
                m_AnalogLever.anchoredPosition = analogLeverPosition;
            }
        }

        public void SetCanvas(Canvas _canvas)
        {
            mCanvas = _canvas;
            mCanvasTransform = _canvas.transform;
        }

        /// <summary>
        /// Changes only the background image's sprite.
        /// </summary>
        public void SetSpriteName(Sprite spr)
        {
            m_LeverBG.sprite = spr;
        }

        public void SetUICamera(Camera _camera)
        {
            mUICamera = _camera;
        }
    }
}
