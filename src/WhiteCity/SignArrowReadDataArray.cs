/*
 * Serializable container of sign-arrow rows, with arrays for three drive sets and three ready sets
 * of arrows.
 */
using UnityEngine;
using System;

namespace WhiteCity
{
    [Serializable]
    public class SignArrowReadDataArray
    {
		public SignArrowReadDataItem[] drive_signarrow_1;
		public SignArrowReadDataItem[] drive_signarrow_2;
		public SignArrowReadDataItem[] drive_signarrow_3;
		public SignArrowReadDataItem[] ready_signarrow_1;
		public SignArrowReadDataItem[] ready_signarrow_2;
		public SignArrowReadDataItem[] ready_signarrow_3;
    }
}
