namespace WelveVex
{
	/// <summary>
	/// The answer of the Conflict dialog: Export keeps the item shown first, Import the other
	/// side's copy, Skip leaves both alone, New keeps both.
	/// </summary>
	public enum ConflictResult
	{
		Export,
		Import,
		Skip,
		New
	}
}
