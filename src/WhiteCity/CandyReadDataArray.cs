/*
 * Serializable container of candy rows, with one array for each of three drive and three flight
 * checkpoint sets.
 */
using UnityEngine;
using System;
namespace WhiteCity
{
	[Serializable]
	public class CandyReadDataArray
	{
		public CandyReadDataItem[] drive_checkpoint_1;
		public CandyReadDataItem[] drive_checkpoint_2;
		public CandyReadDataItem[] drive_checkpoint_3;
		public CandyReadDataItem[] flight_checkpoint_1;
		public CandyReadDataItem[] flight_checkpoint_2;
		public CandyReadDataItem[] flight_checkpoint_3;
	}
}
