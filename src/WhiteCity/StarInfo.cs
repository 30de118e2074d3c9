/*
 * Runtime star record with a number, position and Euler rotation, both vectors zeroed by the
 * constructor.
 */
using UnityEngine;

namespace WhiteCity
{
    public class StarInfo
    {
        public int num;
        public Vector3 position;
        public Vector3 eulerAngle;

        public StarInfo()
        {
            position = new Vector3();
            eulerAngle = new Vector3();
        }
    }
}
