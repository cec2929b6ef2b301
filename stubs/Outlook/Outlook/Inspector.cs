// Stand-in for an Outlook inspector window (_Inspector, Inspector): a real window showing one
// item, with its own command bars. Closing the window raises Close.
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Outlook
{
	public class _Inspector
	{
		internal readonly Form Window = new Form();

		internal _Inspector(object item)
		{
			CurrentItem = item;
			ToolStripContainer container = new ToolStripContainer();
			container.Dock = DockStyle.Fill;
			CommandBars = new CommandBars(container);
			Label text = new Label();
			text.Dock = DockStyle.Fill;
			text.Padding = new Padding(8);
			// Only an appointment gets a title and text, fixed when the window is made; any other
			// item shows an empty window, unlike Outlook's item forms.
			AppointmentItem appointment = item as AppointmentItem;
			if (appointment != null)
			{
				Window.Text = appointment.Subject + " - Appointment";
				text.Text = "Subject: " + appointment.Subject + "\nLocation: " + appointment.Location +
					"\nStart: " + appointment.Start.ToString("g") + "\nEnd: " + appointment.End.ToString("g") +
					"\nAttendees: " + appointment.RequiredAttendees + "\n\n" + appointment.Body;
			}
			container.ContentPanel.Controls.Add(text);
			Window.Controls.Add(container);
			Window.Size = new Size(600, 400);
			Window.StartPosition = FormStartPosition.CenterScreen;
		}

		public CommandBars CommandBars { get; private set; }

		public object CurrentItem { get; private set; }

		public void Display()
		{
			Window.Show();
		}
	}

	public class Inspector : _Inspector, InspectorEvents_10_Event
	{
		internal Inspector(object item, Inspectors inspectors) : base(item)
		{
			Window.FormClosed += delegate
			{
				if (Close != null)
				{
					Close();
				}
				inspectors.Remove(this);
			};
		}

		public event InspectorEvents_10_CloseEventHandler Close;
	}
}
