using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using WelveVex.Controls;

namespace WelveVex
{
	/// <summary>
	/// Shows when an appointment's attendees are busy on the appointment's day: one row of the
	/// FreeBusyPanel for each attendee, named on the left.
	/// </summary>
	public class Availability : Form
	{
		private FreeBusyPanel _freeBusy;
		private Panel _names;

		public Availability(AppointmentItem appointment)
		{
			ArrayList attendees = new ArrayList();
			foreach (Recipient recipient in appointment.Recipients)
			{
				attendees.Add(recipient);
			}

			_freeBusy = new FreeBusyPanel();
			_freeBusy.Dock = DockStyle.Fill;
			_freeBusy.AutoScroll = true;
			_freeBusy.AutoScrollMinSize = new Size(24 * 60, 0);
			_freeBusy.BackColor = Color.White;
			_freeBusy.Scroll += delegate { _freeBusy.Invalidate(); };
			_freeBusy.SetAttendees(attendees);
			// Set once shown, so that the panel can scroll to the working day.
			Shown += delegate { _freeBusy.BaseDateTime = appointment.Start; };

			_names = new Panel();
			_names.Dock = DockStyle.Left;
			_names.Width = 180;
			for (int i = 0; i < attendees.Count; i++)
			{
				Label name = new Label();
				name.Text = ((Recipient)attendees[i]).Address;
				name.AutoSize = false;
				name.Size = new Size(_names.Width, Font.Height + 1);
				name.Location = new Point(4, Font.Height * 2 + 1 + i * (Font.Height + 1));
				_names.Controls.Add(name);
			}

			Text = "ZallaLio Availability - " + appointment.Start.ToLongDateString();
			Size = new Size(760, 260);
			StartPosition = FormStartPosition.CenterScreen;
			Controls.Add(_freeBusy);
			Controls.Add(_names);
		}
	}
}
