/*
 * Serializable sign-arrow row: a number plus 36 Y values, y1 to y36, one for each slot of
 * SignArrowInfo's 36-entry arrays.
 */
using UnityEngine;
using System;

namespace WhiteCity
{
    [Serializable]
    public class SignArrowReadDataItem
    {
        public int num;
        public double y1, y2, y3, y4, y5, y6, y7, y8, y9, y10;
        public double y11, y12, y13, y14, y15, y16, y17, y18, y19, y20;
        public double y21, y22, y23, y24, y25, y26, y27, y28, y29, y30;
        public double y31, y32, y33, y34, y35, y36;
    }
}
