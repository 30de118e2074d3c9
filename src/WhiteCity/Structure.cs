/*
 * Plain holders that group guide-line GameObjects and StarItem components into arrays.
 */
using UnityEngine;
using WhiteCity;

namespace WhiteCity
{
	public class GuideLine
	{
		public GameObject[] lines;	
	}
	
	public class StarObject
	{
		public StarItem[] items;
	}
}
