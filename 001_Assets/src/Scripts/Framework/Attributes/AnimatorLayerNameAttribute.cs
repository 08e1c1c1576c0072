using System;
using UnityEngine;

namespace Renvefen.Framework
{
	////////////////////////////////////////////////////////////////////////////////////////

	// Type a layer name in an Animator.  Create with [AnimatorLayerName] on string values.
	//
	////////////////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// Gives an editable string a dropdown populated with available layers in an attached Animator.
	/// </summary>
	public sealed class AnimatorLayerNameAttribute : PropertyAttribute
	{
		/// <summary>
		/// Takes no arguments, so the attribute only tags the string field for the drawer that
		/// reads it.
		/// </summary>
		public AnimatorLayerNameAttribute() 
		{ }
	}
}
