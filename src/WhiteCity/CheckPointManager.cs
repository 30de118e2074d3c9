/*
 * Turns four JSON text assets into in-memory lookup tables of checkpoints, sign arrows, candies
 * and stars, split into drive, flight and ready groups. Each public Load method parses one asset
 * with JsonUtility into a read-data wrapper. It then passes each of the wrapper's fixed-name
 * arrays through the matching private Convert method and stores the result under a zero-based key,
 * so a field ending in _1 lands at key 0. Converted records copy integer fields directly and run
 * coordinates through Convert.ToSingle into position and angle components. The Load methods share
 * no state and can run in any order, but each may run only once, because Dictionary.Add throws
 * when a key already exists.
 */
using System.Collections.Generic;
using UnityEngine;
using WhiteCity;

namespace WhiteCity
{
	/// <summary>
	/// A MonoBehaviour so the four TextAssets can be assigned in the Inspector; every table stays
	/// empty until its Load method is called.
	/// </summary>
	public class CheckPointManager : MonoBehaviour
	{
		#region Serializable

		/// <summary>
		/// Parsed by LoadCheckPointData; its text is read directly, so it must be assigned before
		/// that call.
		/// </summary>
		[SerializeField] TextAsset m_CheckPointTextAsset;
		/// <summary>
		/// Parsed by LoadSignArrowData; must be assigned before that call.
		/// </summary>
		[SerializeField] TextAsset m_SignArrowTextAsset;
		/// <summary>
		/// Parsed by LoadCandyData; must be assigned before that call.
		/// </summary>
		[SerializeField] TextAsset m_CandyTextAsset;
		/// <summary>
		/// Parsed by LoadStarData; must be assigned before that call.
		/// </summary>
		[SerializeField] TextAsset m_StarTextAsset;

		#endregion

		#region Private

		#endregion

		#region Public

		/// <summary>
		/// Checkpoint lists keyed 0–2, filled from drive_checkpoint_1..3; each list keeps the order
		/// of its JSON array.
		/// </summary>
		public Dictionary<int, List<CheckPointInfo>> driveCheckPointInfo = new Dictionary<int, List<CheckPointInfo>>();
		/// <summary>
		/// Same layout as driveCheckPointInfo, filled from flight_checkpoint_1..3.
		/// </summary>
		public Dictionary<int, List<CheckPointInfo>> flightCheckPointInfo = new Dictionary<int, List<CheckPointInfo>>();

		/// <summary>
		/// Sign-arrow lists keyed 0–2, filled from drive_signarrow_1..3.
		/// </summary>
		public Dictionary<int, List<SignArrowInfo>> driveSignArrowData = new Dictionary<int, List<SignArrowInfo>>();
		/// <summary>
		/// Sign-arrow lists keyed 0–2, filled from ready_signarrow_1..3.
		/// </summary>
		public Dictionary<int, List<SignArrowInfo>> readySignArrowData = new Dictionary<int, List<SignArrowInfo>>();

		/// <summary>
		/// Two-level table: the outer key 0–2 picks drive_checkpoint_1..3, the inner key 0–2 picks
		/// the candy column (the _1, _2 or _3 fields of each row), and the list holds one candy per
		/// JSON row. Example: course_3, num_3, candy_3 and x3..z3 of the fifth row of
		/// drive_checkpoint_2 end up at driveCandyInfo[1][2][4].
		/// </summary>
		public Dictionary<int, Dictionary<int, List<CandyInfo>>> driveCandyInfo = new Dictionary<int, Dictionary<int, List<CandyInfo>>>();
		/// <summary>
		/// Same layout as driveCandyInfo, filled from flight_checkpoint_1..3.
		/// </summary>
		public Dictionary<int, Dictionary<int, List<CandyInfo>>> flightCandyInfo = new Dictionary<int, Dictionary<int, List<CandyInfo>>>();

		/// <summary>
		/// The outer key 0–2 is the first number in star_N_M minus one; the inner key 0–10 is the
		/// second number unchanged. For example, star_2_7 is stored at starInfo[1][7].
		/// </summary>
		public Dictionary<int, Dictionary<int, List<StarInfo>>> starInfo = new Dictionary<int, Dictionary<int, List<StarInfo>>>(); 

		#endregion

		#region Function

		/// <summary>
		/// The three drive entries are added before the three flight entries, so if a conversion
		/// throws partway, driveCandyInfo may already hold keys while flightCandyInfo is still
		/// empty.
		/// </summary>
		public void LoadCandyData()
		{
            // The whole asset is parsed once; the wrapper's six named arrays are then converted
            // one by one.
            CandyReadDataArray tempArray = (CandyReadDataArray)JsonUtility.FromJson(m_CandyTextAsset.text, typeof(CandyReadDataArray));

			driveCandyInfo.Add(0, ConvertCandyInfoList(tempArray.drive_checkpoint_1));
			driveCandyInfo.Add(1, ConvertCandyInfoList(tempArray.drive_checkpoint_2));
			driveCandyInfo.Add(2, ConvertCandyInfoList(tempArray.drive_checkpoint_3));

			flightCandyInfo.Add(0, ConvertCandyInfoList(tempArray.flight_checkpoint_1));
			flightCandyInfo.Add(1, ConvertCandyInfoList(tempArray.flight_checkpoint_2));
			flightCandyInfo.Add(2, ConvertCandyInfoList(tempArray.flight_checkpoint_3));
		}

		/// <summary>
		/// Uses the same key scheme as the candy tables, with one list per checkpoint array.
		/// </summary>
		public void LoadCheckPointData()
		{
			CheckPointReadDataArray tempArray = (CheckPointReadDataArray)JsonUtility.FromJson(m_CheckPointTextAsset.text, typeof(CheckPointReadDataArray));

			driveCheckPointInfo.Add(0, ConvertCheckPointInfoList(tempArray.drive_checkpoint_1));
			driveCheckPointInfo.Add(1, ConvertCheckPointInfoList(tempArray.drive_checkpoint_2));
			driveCheckPointInfo.Add(2, ConvertCheckPointInfoList(tempArray.drive_checkpoint_3));

			flightCheckPointInfo.Add(0, ConvertCheckPointInfoList(tempArray.flight_checkpoint_1));
			flightCheckPointInfo.Add(1, ConvertCheckPointInfoList(tempArray.flight_checkpoint_2));
			flightCheckPointInfo.Add(2, ConvertCheckPointInfoList(tempArray.flight_checkpoint_3));
		}

		/// <summary>
		/// Follows the same pattern for sign arrows; a second call throws on Add because keys 0–2
		/// already exist.
		/// </summary>
		public void LoadSignArrowData()
		{
			SignArrowReadDataArray tempArray = (SignArrowReadDataArray)JsonUtility.FromJson(m_SignArrowTextAsset.text, typeof(SignArrowReadDataArray));

			driveSignArrowData.Add(0, ConvertSignArrowInfoList(tempArray.drive_signarrow_1));
			driveSignArrowData.Add(1, ConvertSignArrowInfoList(tempArray.drive_signarrow_2));
			driveSignArrowData.Add(2, ConvertSignArrowInfoList(tempArray.drive_signarrow_3));
			readySignArrowData.Add(0, ConvertSignArrowInfoList(tempArray.ready_signarrow_1));
			readySignArrowData.Add(1, ConvertSignArrowInfoList(tempArray.ready_signarrow_2));
			readySignArrowData.Add(2, ConvertSignArrowInfoList(tempArray.ready_signarrow_3));
		}

		/// <summary>
		/// Builds one inner dictionary for each of the star_1_*, star_2_* and star_3_* families,
		/// each with eleven lists keyed 0–10, then adds the three to starInfo.
		/// </summary>
		public void LoadStarData()
		{
			StarReadDataArray tempArray = (StarReadDataArray)JsonUtility.FromJson(m_StarTextAsset.text, typeof(StarReadDataArray));

			// The inner tables are built fully before any is added, so starInfo gains keys 0–2
			// only after all 33 conversions succeed.
			Dictionary<int, List<StarInfo>> drive1 = new Dictionary<int, List<StarInfo>>();
			Dictionary<int, List<StarInfo>> drive2 = new Dictionary<int, List<StarInfo>>();
			Dictionary<int, List<StarInfo>> drive3 = new Dictionary<int, List<StarInfo>>();

			drive1.Add(0, ConvertStarInfoList(tempArray.star_1_0));
			drive1.Add(1, ConvertStarInfoList(tempArray.star_1_1));
			drive1.Add(2, ConvertStarInfoList(tempArray.star_1_2));
			drive1.Add(3, ConvertStarInfoList(tempArray.star_1_3));
			drive1.Add(4, ConvertStarInfoList(tempArray.star_1_4));
			drive1.Add(5, ConvertStarInfoList(tempArray.star_1_5));
			drive1.Add(6, ConvertStarInfoList(tempArray.star_1_6));
			drive1.Add(7, ConvertStarInfoList(tempArray.star_1_7));
			drive1.Add(8, ConvertStarInfoList(tempArray.star_1_8));
			drive1.Add(9, ConvertStarInfoList(tempArray.star_1_9));
			drive1.Add(10, ConvertStarInfoList(tempArray.star_1_10));

			drive2.Add(0, ConvertStarInfoList(tempArray.star_2_0));
			drive2.Add(1, ConvertStarInfoList(tempArray.star_2_1));
			drive2.Add(2, ConvertStarInfoList(tempArray.star_2_2));
			drive2.Add(3, ConvertStarInfoList(tempArray.star_2_3));
			drive2.Add(4, ConvertStarInfoList(tempArray.star_2_4));
			drive2.Add(5, ConvertStarInfoList(tempArray.star_2_5));
			drive2.Add(6, ConvertStarInfoList(tempArray.star_2_6));
			drive2.Add(7, ConvertStarInfoList(tempArray.star_2_7));
			drive2.Add(8, ConvertStarInfoList(tempArray.star_2_8));
			drive2.Add(9, ConvertStarInfoList(tempArray.star_2_9));
			drive2.Add(10, ConvertStarInfoList(tempArray.star_2_10));

			drive3.Add(0, ConvertStarInfoList(tempArray.star_3_0));
			drive3.Add(1, ConvertStarInfoList(tempArray.star_3_1));
			drive3.Add(2, ConvertStarInfoList(tempArray.star_3_2));
			drive3.Add(3, ConvertStarInfoList(tempArray.star_3_3));
			drive3.Add(4, ConvertStarInfoList(tempArray.star_3_4));
			drive3.Add(5, ConvertStarInfoList(tempArray.star_3_5));
			drive3.Add(6, ConvertStarInfoList(tempArray.star_3_6));
			drive3.Add(7, ConvertStarInfoList(tempArray.star_3_7));
			drive3.Add(8, ConvertStarInfoList(tempArray.star_3_8));
			drive3.Add(9, ConvertStarInfoList(tempArray.star_3_9));
			drive3.Add(10, ConvertStarInfoList(tempArray.star_3_10));

			starInfo.Add(0, drive1);
			starInfo.Add(1, drive2);
			starInfo.Add(2, drive3);
		}

		#endregion

		#region Private Function

		/// <summary>
		/// Splits each row into three CandyInfo records by its _1, _2 and _3 field groups and
		/// returns them as three parallel lists keyed 0, 1 and 2. Each list therefore has
		/// _data.Length entries, and index i in each list comes from row i. An empty array yields
		/// three empty lists, but all three keys are still present.
		/// </summary>
		Dictionary<int, List<CandyInfo>> ConvertCandyInfoList(CandyReadDataItem[] _data)
		{
			Dictionary<int, List<CandyInfo>> tempList = new Dictionary<int, List<CandyInfo>>();
			int i = 0;

			// Filled in row order, so the three candies taken from one row share the same index
			// across the lists.
			List<CandyInfo> first = new List<CandyInfo>();
			List<CandyInfo> second = new List<CandyInfo>();
			List<CandyInfo> third = new List<CandyInfo>();

			for (i = 0; i < _data.Length; i++)
			{
				CandyInfo firstCandy = new CandyInfo();
				CandyInfo secondCandy = new CandyInfo();
				CandyInfo thirdCandy = new CandyInfo();

				firstCandy.courseNum = _data[i].course_1;
				firstCandy.num = _data[i].num_1;
				firstCandy.candyNum = _data[i].candy_1;
				firstCandy.position.x = System.Convert.ToSingle(_data[i].x1);
				firstCandy.position.y = System.Convert.ToSingle(_data[i].y1);
				firstCandy.position.z = System.Convert.ToSingle(_data[i].z1);
				first.Add(firstCandy);

				secondCandy.courseNum = _data[i].course_2;
				secondCandy.num = _data[i].num_2;
				secondCandy.candyNum = _data[i].candy_2;
				secondCandy.position.x = System.Convert.ToSingle(_data[i].x2);
				secondCandy.position.y = System.Convert.ToSingle(_data[i].y2);
				secondCandy.position.z = System.Convert.ToSingle(_data[i].z2);
				second.Add(secondCandy);

				thirdCandy.courseNum = _data[i].course_3;
				thirdCandy.num = _data[i].num_3;
				thirdCandy.candyNum = _data[i].candy_3;
				thirdCandy.position.x = System.Convert.ToSingle(_data[i].x3);
				thirdCandy.position.y = System.Convert.ToSingle(_data[i].y3);
				thirdCandy.position.z = System.Convert.ToSingle(_data[i].z3);
				third.Add(thirdCandy);
			}

			// Keys are added even when the lists are empty, so callers can index 0–2 without
			// checking ContainsKey.
			tempList.Add(0, first);
			tempList.Add(1, second);
			tempList.Add(2, third);

			return tempList;
		}

		/// <summary>
		/// Converts each row to a CheckPointInfo in array order. Position comes from posX..posZ and
		/// Euler angles from rotX..rotZ, converted to single precision; an empty array gives an
		/// empty list.
		/// </summary>
		List<CheckPointInfo> ConvertCheckPointInfoList(CheckPointReadDataItem[] _item)
		{
			List<CheckPointInfo> tempList = new List<CheckPointInfo>();

			for (int i = 0; i < _item.Length; i++)
			{
                CheckPointInfo len = new CheckPointInfo();

				len.num = _item[i].num;
				len.position.x = System.Convert.ToSingle(_item[i].posX);
				len.position.y = System.Convert.ToSingle(_item[i].posY);
				len.position.z = System.Convert.ToSingle(_item[i].posZ);
				len.eulerAngle.x = System.Convert.ToSingle(_item[i].rotX);
				len.eulerAngle.y = System.Convert.ToSingle(_item[i].rotY);
				len.eulerAngle.z = System.Convert.ToSingle(_item[i].rotZ);
				len.timeLimit = _item[i].time;

				tempList.Add(len);
			}

			return tempList;
		}

		/// <summary>
		/// Builds one SignArrowInfo per row. The grid coordinates in lineX and lineY follow the
		/// same fixed pattern for every row; only num and the 36 eulerAngleY values come from the
		/// data. lineX, lineY and eulerAngleY are written by index up to 35, so each must already
		/// hold at least 36 entries when constructed.
		/// </summary>
		List<SignArrowInfo> ConvertSignArrowInfoList(SignArrowReadDataItem[] _item)
		{
			List<SignArrowInfo> tempList = new List<SignArrowInfo>();

			for (int i = 0; i < _item.Length; i++)
			{
				SignArrowInfo len = new SignArrowInfo();

				len.num = _item[i].num;

				// j steps by one and k by six across six blocks, so the 36 slots form a 6-by-6
				// grid in row-major order: lineX[n] = 2*(n % 6) + 1 and lineY[n] = 2*(n / 6) + 1.
				// Example: slot 14 gets lineX 5 (14 % 6 = 2) and lineY 5 (14 / 6 = 2); slot 8 gets
				// lineX 5 and lineY 3.
				int j = 0;
				int k = 0;

				// The first column (slots 0, 6, …, 30) gets x 1, and the first row (slots 0–5)
				// gets y 1.
				len.lineX[j] = len.lineX[j+6] = len.lineX[j+12] = len.lineX[j+18] = len.lineX[j+24] = len.lineX[j+30] = 1;
				len.lineY[k] = len.lineY[k+1] = len.lineY[k+2] = len.lineY[k+3] = len.lineY[k+4] = len.lineY[k+5] = 1;
				j += 1;
				k += 6;

				len.lineX[j] = len.lineX[j+6] = len.lineX[j+12] = len.lineX[j+18] = len.lineX[j+24] = len.lineX[j+30] = 3;
				len.lineY[k] = len.lineY[k+1] = len.lineY[k+2] = len.lineY[k+3] = len.lineY[k+4] = len.lineY[k+5] = 3;
				j += 1;
				k += 6;

                len.lineX[j] = len.lineX[j+6] = len.lineX[j+12] = len.lineX[j+18] = len.lineX[j+24] = len.lineX[j+30] = 5;
                len.lineY[k] = len.lineY[k+1] = len.lineY[k+2] = len.lineY[k+3] = len.lineY[k+4] = len.lineY[k+5] = 5;
				j += 1;
				k += 6;

                len.lineX[j] = len.lineX[j+6] = len.lineX[j+12] = len.lineX[j+18] = len.lineX[j+24] = len.lineX[j+30] = 7;
                len.lineY[k] = len.lineY[k+1] = len.lineY[k+2] = len.lineY[k+3] = len.lineY[k+4] = len.lineY[k+5] = 7;
				j += 1;
				k += 6;

                len.lineX[j] = len.lineX[j+6] = len.lineX[j+12] = len.lineX[j+18] = len.lineX[j+24] = len.lineX[j+30] = 9;
                len.lineY[k] = len.lineY[k+1] = len.lineY[k+2] = len.lineY[k+3] = len.lineY[k+4] = len.lineY[k+5] = 9;
				j += 1;
				k += 6;

                // In the last block, column slots 5, 11, …, 35 and row slots 30–35 get 11, so j
                // and k need no further step.
                len.lineX[j] = len.lineX[j+6] = len.lineX[j+12] = len.lineX[j+18] = len.lineX[j+24] = len.lineX[j+30] = 11;
                len.lineY[k] = len.lineY[k+1] = len.lineY[k+2] = len.lineY[k+3] = len.lineY[k+4] = len.lineY[k+5] = 11;

				// Field y1 maps to slot 0 and y36 to slot 35, so eulerAngleY[n] pairs with grid
				// cell (lineX[n], lineY[n]) set above.
				len.eulerAngleY[0] = System.Convert.ToSingle(_item[i].y1);
                len.eulerAngleY[1] = System.Convert.ToSingle(_item[i].y2);
                len.eulerAngleY[2] = System.Convert.ToSingle(_item[i].y3);
                len.eulerAngleY[3] = System.Convert.ToSingle(_item[i].y4);
                len.eulerAngleY[4] = System.Convert.ToSingle(_item[i].y5);
                len.eulerAngleY[5] = System.Convert.ToSingle(_item[i].y6);
                len.eulerAngleY[6] = System.Convert.ToSingle(_item[i].y7);
                len.eulerAngleY[7] = System.Convert.ToSingle(_item[i].y8);
                len.eulerAngleY[8] = System.Convert.ToSingle(_item[i].y9);
                len.eulerAngleY[9] = System.Convert.ToSingle(_item[i].y10);
                len.eulerAngleY[10] = System.Convert.ToSingle(_item[i].y11);
                len.eulerAngleY[11] = System.Convert.ToSingle(_item[i].y12);
                len.eulerAngleY[12] = System.Convert.ToSingle(_item[i].y13);
                len.eulerAngleY[13] = System.Convert.ToSingle(_item[i].y14);
                len.eulerAngleY[14] = System.Convert.ToSingle(_item[i].y15);
                len.eulerAngleY[15] = System.Convert.ToSingle(_item[i].y16);
                len.eulerAngleY[16] = System.Convert.ToSingle(_item[i].y17);
                len.eulerAngleY[17] = System.Convert.ToSingle(_item[i].y18);
                len.eulerAngleY[18] = System.Convert.ToSingle(_item[i].y19);
                len.eulerAngleY[19] = System.Convert.ToSingle(_item[i].y20);
                len.eulerAngleY[20] = System.Convert.ToSingle(_item[i].y21);
                len.eulerAngleY[21] = System.Convert.ToSingle(_item[i].y22);
                len.eulerAngleY[22] = System.Convert.ToSingle(_item[i].y23);
                len.eulerAngleY[23] = System.Convert.ToSingle(_item[i].y24);
                len.eulerAngleY[24] = System.Convert.ToSingle(_item[i].y25);
                len.eulerAngleY[25] = System.Convert.ToSingle(_item[i].y26);
                len.eulerAngleY[26] = System.Convert.ToSingle(_item[i].y27);
                len.eulerAngleY[27] = System.Convert.ToSingle(_item[i].y28);
                len.eulerAngleY[28] = System.Convert.ToSingle(_item[i].y29);
                len.eulerAngleY[29] = System.Convert.ToSingle(_item[i].y30);
                len.eulerAngleY[30] = System.Convert.ToSingle(_item[i].y31);
                len.eulerAngleY[31] = System.Convert.ToSingle(_item[i].y32);
                len.eulerAngleY[32] = System.Convert.ToSingle(_item[i].y33);
                len.eulerAngleY[33] = System.Convert.ToSingle(_item[i].y34);
                len.eulerAngleY[34] = System.Convert.ToSingle(_item[i].y35);
                len.eulerAngleY[35] = System.Convert.ToSingle(_item[i].y36);

				tempList.Add(len);
			}

			return tempList;
		}

		/// <summary>
		/// Converts each row to a StarInfo with num, position and Euler angles, keeping array
		/// order; an empty array gives an empty list.
		/// </summary>
		List<StarInfo> ConvertStarInfoList(StarReadDataItem[] _item)
		{
			List<StarInfo> tempList = new List<StarInfo>();

			for (int i = 0; i < _item.Length; i++)
			{
				StarInfo len = new StarInfo();

				len.num = _item[i].num;
				len.position.x = System.Convert.ToSingle(_item[i].posX);
				len.position.y = System.Convert.ToSingle(_item[i].posY);
				len.position.z = System.Convert.ToSingle(_item[i].posZ);
				len.eulerAngle.x = System.Convert.ToSingle(_item[i].rotX);
				len.eulerAngle.y = System.Convert.ToSingle(_item[i].rotY);
				len.eulerAngle.z = System.Convert.ToSingle(_item[i].rotZ);

				tempList.Add(len);
			}

			return tempList;
		}

		#endregion
	}
}
