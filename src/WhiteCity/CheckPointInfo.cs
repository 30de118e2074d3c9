/*
 * Runtime checkpoint with a number, position, Euler rotation and time limit; the constructor sets
 * both vectors to zero.
 */
using UnityEngine;

namespace WhiteCity
{
    public class CheckPointInfo {
        public int num;
        public Vector3 position;
        public Vector3 eulerAngle;
        public int timeLimit;

        public CheckPointInfo()
        {
            position = new Vector3 ();
            eulerAngle = new Vector3 ();
		}
	}
}
