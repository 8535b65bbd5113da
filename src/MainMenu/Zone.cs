using System.Collections.Generic;
using UnityEngine;

namespace MainMenu
{
	public class Zone : MonoBehaviour
	{
		public int levelRequired;

		public int zoneId;
		public enum ZoneID { SummerBonus = 8, HalloweenBonus = 9 } // bonus zones after the main zones 1-7; christmas is zone 10

		/// <summary>
		/// Separate positions for 16:9 and 4:3 screen ratios, with an extra offset for 4:3.
		/// </summary>
		public Vector3 sixteenNine;

		public Vector3 fourThree;

		public Vector3 fourThreeOffset;

		public AudioClip ambientSound;

		public List<Zone> connectedZones;
	}
}
