// Stand-in for Office's command bar enumerations (Microsoft.Office.Core): the values the add-in uses.
namespace Microsoft.Office.Core
{
	public enum MsoBarPosition
	{
		msoBarLeft = 0,
		msoBarTop = 1,
		msoBarRight = 2,
		msoBarBottom = 3,
		msoBarFloating = 4,
		msoBarPopup = 5,
		msoBarMenuBar = 6
	}

	public enum MsoControlType
	{
		msoControlButton = 1,
		msoControlPopup = 10
	}
}
