using System;
using UnityEngine;

namespace Renvefen.Framework
{
		////////////////////////////////////////////////////////////////////////////////////////

		// Type an animator state name.  Create with [AnimatorStateName] on string values.
		//
		////////////////////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Gives an editable string a dropdown populated with available animator states (only
		/// those in layers marked "Write Defaults"). If no Animator is found, then falls back
		/// to an advanced popup.
		/// </summary>
	public sealed class AnimatorStateNameAttribute : PropertyAttribute
	{
		/// <summary>
		/// Stores nothing; unlike AssetGUID it takes no type argument, so the attribute itself does
		/// not choose the Animator.
		/// </summary>
		public AnimatorStateNameAttribute() 
		{ }
	}
}
