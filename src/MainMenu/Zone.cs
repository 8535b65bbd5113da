using System.Collections.Generic;
using UnityEngine;

namespace MainMenu
{
	public class Zone : MonoBehaviour
	{
		public int levelRequired;

		public int zoneId;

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
