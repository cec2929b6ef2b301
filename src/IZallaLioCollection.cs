namespace WelveVex
{
	/// <summary>
	/// Marks the item lists of the ZallaLio folders (CalendarItems, ContactItems).
	/// </summary>
	public interface IZallaLioCollection
	{
	}
}
