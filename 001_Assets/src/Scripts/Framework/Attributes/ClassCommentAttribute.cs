using System;
using UnityEngine;

namespace Renvefen.Framework
{
	////////////////////////////////////////////////////////////////////////////////////////

	// [ClassComment(<string>)]
	//
	// pop open a message box to add in details beefing out your fabulous system
	//
	////////////////////////////////////////////////////////////////////////////////////////
	
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ClassCommentAttribute : Attribute
	{
		/// <summary>
		/// Usage is limited to classes, so the text can't go on fields or methods, and it is
		/// read-only afterwards.
		/// </summary>
		public ClassCommentAttribute( string text )
		{
			this.text = text;
		}

		public string text { get; private set; }
	}

}
