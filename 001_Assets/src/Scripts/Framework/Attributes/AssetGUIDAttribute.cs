using System;
using UnityEngine;

namespace Renvefen.Framework
{
	////////////////////////////////////////////////////////////////////////////////////////

	// a text box with an "open file dialog" button to find an asset
	// click to choose file as normal, or drag & drop from project
	//
	////////////////////////////////////////////////////////////////////////////////////////
	
	public sealed class AssetGUIDAttribute : PropertyAttribute
	{
		/// <summary>
		/// Stored as given, null included; the private setter keeps it fixed after construction.
		/// </summary>
		public AssetGUIDAttribute( Type assetType )
		{
			this.assetType = assetType;
		}

		public Type assetType { get; private set; }
	}
}
