/*
 * Serializable star row: number, position and rotation as doubles.
 */
using UnityEngine;
using System;

namespace WhiteCity
{
    [Serializable]
    public class StarReadDataItem
    {
        public int num;
        public double posX, posY, posZ;
        public double rotX, rotY, rotZ;
    }
}
