/*
 * Replays a particle system on a fixed period until told to stop. Start begins the loop at once,
 * or after startDelayTime when that is non-zero; StopFireWork sets a flag that the loop reads each
 * frame.
 */
using UnityEngine;
using System.Collections;

namespace Etc
{
    public class FireWork : MonoBehaviour
    {
        [SerializeField]
        private float startDelayTime;
        [SerializeField]
        private float loopTime;

        [SerializeField]
        private bool m_isLoop;

        private ParticleSystem mParticle;

        private bool isStop;

        void Start()
        {
            mParticle = GetComponent<ParticleSystem>();
            if (startDelayTime != 0)
            {
                Invoke("EnableParticle", startDelayTime);
            }
            else
            {
                StartCoroutine(ProcessPlay());
            }
        }

        void EnableParticle()
        {
            StartCoroutine(ProcessPlay());
        }

        IEnumerator ProcessPlay()
        {
            bool isEnd = false;
            float deltaTime = 0;

            mParticle.Play();

            while (!isEnd)
            {
                yield return 0;

                deltaTime += Time.deltaTime;

                // Example: loopTime 2 replays at about 2 and 4 seconds; loopTime 0 replays every
                // frame.
                if (deltaTime >= loopTime)
                {
                    deltaTime = 0;
                    mParticle.Play();
                }

                // Checked after the replay, so the system stops within a frame of StopFireWork; a
                // stop during the start delay still plays once and stops a frame later.
                if (isStop)
                {
                    isEnd = true;
                    mParticle.Stop();
                }
            }
        }

        public void StopFireWork()
        {
            isStop = true;
        }
    }
}
