/*
 * Checks every frame whether its parent's parent is gone, and from then on schedules destruction
 * after m_PersistTime. The loop keeps scheduling each frame until the object is destroyed.
 */
using UnityEngine;
using System.Collections;


namespace UnityStandardAssets.Vehicles.Car
{
    public class SkidTrail : MonoBehaviour
    {
        [SerializeField]
        private float m_PersistTime;
        IEnumerator Start()
        {
            while (true)
            {
                yield return null;

                if (transform.parent.parent == null)
                {
                    Destroy( this.gameObject, m_PersistTime );
                }
            }
        }
    }
}
