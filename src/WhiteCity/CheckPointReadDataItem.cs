/*
 * Serializable checkpoint row: number, position, rotation, path string, line ratio and time, with
 * coordinates as doubles.
 */
using UnityEngine;
using System;

namespace WhiteCity
{
    [Serializable]
    public class CheckPointReadDataItem
    {
        public int num;
        public double posX, posY, posZ;
        public double rotX, rotY, rotZ;
        public string path;
        public double lineRatio;
        public int time;
    }
}
