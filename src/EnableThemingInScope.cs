using System;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace WelveVex
{
	/// <summary>
	/// Turns visual styles on for the windows shown while it is in scope, where the platform has
	/// them, and puts the earlier state back when disposed. Where there are none it does nothing.
	/// </summary>
	public class EnableThemingInScope : IDisposable
	{
		private bool _changed;
		private VisualStyleState _previous;

		public EnableThemingInScope(bool enable)
		{
			if (enable && VisualStyleInformation.IsSupportedByOS)
			{
				_previous = Application.VisualStyleState;
				Application.VisualStyleState = VisualStyleState.ClientAndNonClientAreasEnabled;
				_changed = true;
			}
		}

		public void Dispose()
		{
			if (_changed)
			{
				Application.VisualStyleState = _previous;
				_changed = false;
			}
		}
	}
}
