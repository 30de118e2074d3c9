/*
 * Serializable container of star rows spread over 33 arrays named star_<a>_<b>, with a from 1 to 3
 * and b from 0 to 10, giving eleven arrays per value of a. Each array is filled independently, and
 * any array left out of the source data stays as it was deserialized.
 */
using UnityEngine;
using System;

namespace WhiteCity
{
    [Serializable]
    public class StarReadDataArray
    {
		/// <summary>
		/// Each of these arrays holds StarReadDataItem rows carrying a number, position and
		/// rotation as doubles.
		/// </summary>
		public StarReadDataItem[] star_1_0;
		public StarReadDataItem[] star_1_1;
		public StarReadDataItem[] star_1_2;
		public StarReadDataItem[] star_1_3;
		public StarReadDataItem[] star_1_4;
		public StarReadDataItem[] star_1_5;
		public StarReadDataItem[] star_1_6;
		public StarReadDataItem[] star_1_7;
		public StarReadDataItem[] star_1_8;
		public StarReadDataItem[] star_1_9;
		public StarReadDataItem[] star_1_10;
		public StarReadDataItem[] star_2_0;
		public StarReadDataItem[] star_2_1;
		public StarReadDataItem[] star_2_2;
		public StarReadDataItem[] star_2_3;
		public StarReadDataItem[] star_2_4;
		public StarReadDataItem[] star_2_5;
		public StarReadDataItem[] star_2_6;
		public StarReadDataItem[] star_2_7;
		public StarReadDataItem[] star_2_8;
		public StarReadDataItem[] star_2_9;
		public StarReadDataItem[] star_2_10;
		public StarReadDataItem[] star_3_0;
		public StarReadDataItem[] star_3_1;
		public StarReadDataItem[] star_3_2;
		public StarReadDataItem[] star_3_3;
		public StarReadDataItem[] star_3_4;
		public StarReadDataItem[] star_3_5;
		public StarReadDataItem[] star_3_6;
		public StarReadDataItem[] star_3_7;
		public StarReadDataItem[] star_3_8;
		public StarReadDataItem[] star_3_9;
		public StarReadDataItem[] star_3_10;
    }
}
