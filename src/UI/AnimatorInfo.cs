/*
 * Wraps an Animator passed in through SetAnimator, which has to be called first because every
 * other method goes through mAnimator. It works on layer 0 only. SetTrigger skips a trigger equal
 * to the last one fired. When the state being left does not loop, CheckPlaying clears that memory
 * once the next state has played through.
 */
using UnityEngine;
using System.Collections;


namespace UI
{
    public class AnimatorInfo : MonoBehaviour
    {
        Animator mAnimator;
        AnimatorStateInfo mAnimatorStateInfo;
        /// <summary>
        /// The last trigger fired. It returns to empty only when CheckPlaying finishes.
        /// </summary>
        string currentTrigger = string.Empty;

        public void CrossFade(string sStateName, float time)
        {
            mAnimator.CrossFade(sStateName, time);
        }

        public bool IsStateName(string sStateName)
        {
            mAnimatorStateInfo = mAnimator.GetCurrentAnimatorStateInfo(0);

            return mAnimatorStateInfo.IsName(sStateName);
        }

        public void Play(string sStateName)
        {
            mAnimator.Play(sStateName);
        }

        /// <summary>
        /// Leaves currentTrigger unchanged, so a repeat SetTrigger with the same name is still
        /// skipped.
        /// </summary>
        public void ResetTrigger(string sTrigger)
        {
            mAnimator.ResetTrigger(sTrigger);
        }

        public void SetAnimator(Animator ani)
        {
            mAnimator = ani;
        }

        public void SetTrigger(string sTrigger)
        {
            if (currentTrigger.Equals(sTrigger))
            {
                return;
            }

            // Read before the trigger fires, so loop describes the state being left. For example,
            // from a looping Idle, SetTrigger("Open") starts no watcher, and a second
            // SetTrigger("Open") is skipped until a different trigger is set.
            mAnimatorStateInfo = mAnimator.GetCurrentAnimatorStateInfo(0);
            currentTrigger = sTrigger;
            mAnimator.SetTrigger(sTrigger);

            if (!mAnimatorStateInfo.loop)
            {
                StartCoroutine(CheckPlaying());
            }
        }

        /// <summary>
        /// Waits for the state to change, taking that as the new state having started, then waits
        /// out its length.
        /// </summary>
        IEnumerator CheckPlaying()
        {
            bool isEnd = false;
            bool isPlay = false;
            float checkTime = 0;
            float lastPlayTime = 0;
            int lastState = 0;

            mAnimatorStateInfo = mAnimator.GetCurrentAnimatorStateInfo(0);
            lastPlayTime = mAnimatorStateInfo.length;
            lastState = mAnimatorStateInfo.fullPathHash;

            while (!isEnd)
            {
                yield return null;

                if (isPlay)
                {
                    // Scaled deltaTime is summed against the new state's length in seconds; a 0.5
                    // s state ends the wait after about 30 frames at 60 fps.
                    checkTime += Time.deltaTime;

                    if (checkTime >= lastPlayTime)
                    {
                        isEnd = true;
                    }
                }
                else
                {
                    mAnimatorStateInfo = mAnimator.GetCurrentAnimatorStateInfo(0);

                    if (lastState != mAnimatorStateInfo.fullPathHash)
                    {
                        isPlay = true;
                        lastPlayTime = mAnimatorStateInfo.length;
                    }
                }
            }

            currentTrigger = string.Empty;
        }
    }
}
