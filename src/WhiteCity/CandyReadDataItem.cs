/*
 * Serializable row holding three candy entries; each entry has a course, a number, a candy value
 * and an x, y, z position as doubles.
 */
using UnityEngine;
using System;
namespace WhiteCity
{
	[Serializable]
	public class CandyReadDataItem
	{
        public int course_1, num_1;
        public int candy_1;
        public double x1, y1, z1;
        public int course_2,num_2;
        public int candy_2;
        public double x2, y2, z2;
        public int course_3,num_3;
        public int candy_3;
        public double x3, y3, z3;
    }
}
