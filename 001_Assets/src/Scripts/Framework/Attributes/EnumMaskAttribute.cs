using System;
using UnityEngine;

namespace Renvefen.Framework
{
	////////////////////////////////////////////////////////////////////////////////////////

	// Select an 'enum flags' value by marking [EnumMask]
	//
	// ... custom marker, as unity's native implementation [Flags] allows only 32-bits
	//
	////////////////////////////////////////////////////////////////////////////////////////
	
	public sealed class EnumMaskAttribute : PropertyAttribute
	{
		/// <summary>
		/// A public field, unlike the other attributes' private setters, so it can be reassigned
		/// after construction.
		/// </summary>
		public Type enumType;
		public EnumMaskAttribute( Type type )
		{
			enumType= type;
		}
	}
}
