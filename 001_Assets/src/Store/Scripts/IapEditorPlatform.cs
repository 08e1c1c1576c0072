namespace Store
{
	// store the editor simulates
	public enum IapEditorPlatform
	{
		/// <summary>
		/// Only member; products are always registered for the GooglePlay store.
		/// </summary>
		google
	}
}
