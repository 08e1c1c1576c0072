using UnityEngine;

namespace Renvefen.Framework
{
	////////////////////////////////////////////////////////////////////////////////////////
	
	// take a string and pop open a file to fill it in... for an asset or something!
	// optional (<string> title), (<string> filter)
	//
	////////////////////////////////////////////////////////////////////////////////////////

	public sealed class OpenFileDialogAttribute : PropertyAttribute
	{
		/// <summary>
		/// These defaults hold unless named arguments override them, for example
		/// [OpenFileDialog(title = "Pick Level")]; filters list a name and then a pattern, in
		/// pairs.
		/// </summary>
		public OpenFileDialogAttribute()
		{
			title= "Open File...";
			directory = "assets/";
			filters= new [] { "All Files", "*.*" };
		}

		public string title { get; set; }
		public string directory { get; set;}
		public string[] filters { get; set; }
	}
}
