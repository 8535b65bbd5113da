using UnityEngine;

namespace Spine.Unity {
	/// <summary>Base Spine slot, skin, and bone reference attributes.</summary>
	[System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	abstract public class SpineAttributeBase : PropertyAttribute {
		/// <summary>
		/// Both options default to off or empty, so an attribute given no named arguments shows the
		/// plain dropdown.
		/// </summary>
		public bool fallbackToTextField = false;
		public string dataField = string.Empty;
		/// <summary>Optional field name to use as a string starts-with filter.</summary>
		public string startsWith = string.Empty;
		/// <summary>Determines whether Spine attributes that can have a string value of "Default" or "None" should show that option in a dropdown.</summary>
		public bool includeNone = true;
	}

	/// <summary>
	/// Adds a dropdown menu in the inspector UI for Spine Atlas Region properties.
	/// </summary>
	public class SpineAtlasRegion : PropertyAttribute {
		/// <summary>Optional field name to use as atlas assset filter.</summary>
		public string atlasAssetField;

		/// <summary>
		/// The default is an empty string rather than null, so this constructor never leaves
		/// atlasAssetField null.
		/// </summary>
		public SpineAtlasRegion (string atlasAssetField = "") {
			this.atlasAssetField = atlasAssetField;
		}
	}
}
