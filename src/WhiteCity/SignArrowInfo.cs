/*
 * Runtime sign-arrow data with 36 x/y grid points and a Y angle per point; length matches the
 * 36-slot arrays.
 */
using UnityEngine;

namespace WhiteCity
{
    public class SignArrowInfo
    {
        public int num;

        public int[] lineX= new int[36];
        public int[] lineY= new int[36];

        public int length = 36;

        public float[] eulerAngleY = new float[36];
    }
}
