namespace WelveVex
{
	/// <summary>
	/// The kind of item a GuidMap links.
	/// </summary>
	public enum GuidMapType
	{
		Contact,
		Calendar,
		Task,
		Note
	}
}
