/*
 * Serializable container of checkpoint rows, split into arrays for three drive and three flight
 * checkpoint sets, the same split as CandyReadDataArray.
 */
using UnityEngine;
using System;

namespace WhiteCity
{
    [Serializable]
    public class CheckPointReadDataArray
    {
		public CheckPointReadDataItem[] drive_checkpoint_1;
		public CheckPointReadDataItem[] drive_checkpoint_2;
		public CheckPointReadDataItem[] drive_checkpoint_3;
		public CheckPointReadDataItem[] flight_checkpoint_1;
		public CheckPointReadDataItem[] flight_checkpoint_2;
		public CheckPointReadDataItem[] flight_checkpoint_3;
    }
}
