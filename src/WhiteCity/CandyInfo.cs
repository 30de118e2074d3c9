/*
 * Plain holder for one candy's course, number, candy number and position.
 */
using UnityEngine;
namespace WhiteCity
{
	public class CandyInfo
	{
        public int courseNum;
        public int num;
        public int candyNum;
		public Vector3 position = new Vector3();
	}
}
