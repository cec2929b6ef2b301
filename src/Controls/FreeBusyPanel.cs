/*
 * Draws one day of free/busy time as a scrollable grid: hour labels along a header, hour and row
 * gridlines, and a blue bar for each busy block. SetAttendees and AddAttendee fill
 * _busyBlocksArray with one SortedList per attendee, mapping block start to block end. Each list
 * comes from the FreeBusyAccount whose key matches the text after "@" in the address. OnPaint then
 * reads that list. X positions are hours from _baseDateTime times _pixelsPerHour, shifted by
 * AutoScrollPosition.X. Each row is Font.Height+1 pixels tall and starts below the header.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Office = Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;

namespace WelveVex.Controls
{
	public class FreeBusyPanel : System.Windows.Forms.Panel
	{
		/// <summary>
		/// Horizontal scale; at 60 a full day spans 1440 pixels.
		/// </summary>
		float _pixelsPerHour;
		/// <summary>
		/// Two font lines high; hour labels are drawn in its lower line.
		/// </summary>
		int _headerHeight;
		DateTime _baseDateTime;
		/// <summary>
		/// Row i of the grid is drawn from element i, so the order of this list is the attendee
		/// order.
		/// </summary>
		ArrayList _busyBlocksArray;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FreeBusyPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			_headerHeight = this.Font.Height * 2;
			_baseDateTime = DateTime.Today;
			_busyBlocksArray = new ArrayList();

			_pixelsPerHour = 60.0F;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
		}
		#endregion

		#region Override Paint Method
		//
		//Override Paint Method
		//
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);

			DrawHeader(e.Graphics);
			DrawGridlines(e.Graphics);
			DrawBusyBlocks(e.Graphics);
		}
		#endregion

		#region Public Interface
		//
		//Public Interface
		//
		public DateTime BaseDateTime 
		{
			get
			{
				return _baseDateTime;
			}
			set
			{
				// The time of day is dropped, so blocks are placed relative to midnight.
				_baseDateTime = value.Date;
				Point scrollPosistion = this.AutoScrollPosition;
				// Scrolls to 8 hours in, 60*8 = 480 pixels at the default scale.
				scrollPosistion.X = (int)_pixelsPerHour*8;
				this.AutoScrollPosition = scrollPosistion;
		}
		}

		#endregion

		#region Private Methods
		//
		//Private Methods
		//
		private void DrawHeader(Graphics grf)
		{
			int fontHeight = this.Font.Height + 1;
			Brush br = new SolidBrush(this.ForeColor);
			DateTime dt = _baseDateTime;
			int drawHourCnt = 1;
			// One label per hour, 24 in all, at x = 0, 60, 120 and so on.
			for(float x = 0; x < _pixelsPerHour * 24; x += _pixelsPerHour * drawHourCnt)
			{
				String str = dt.ToString("t");
				grf.DrawString(str, this.Font, br, x + this.AutoScrollPosition.X, _headerHeight-fontHeight);
				dt = dt.AddHours(drawHourCnt);
			}
			br.Dispose();
		}
		private void DrawGridlines(Graphics grf)
		{
			int fontHeight = this.Font.Height + 1;
			Pen pen = new Pen(Color.Black);
			// The step matches the row height used in DrawBusyBlocks, so each bar sits between two
			// lines.
			for(int z = _headerHeight; z < this.Height; z += fontHeight)
			{
				grf.DrawLine(pen, 0, z, this.Width, z);
			}
			for(int k = 0; k < 24; k++)
			{
				float x = k * _pixelsPerHour;
				grf.DrawLine(pen, x + this.AutoScrollPosition.X, _headerHeight, x + this.AutoScrollPosition.X, this.Height);
			}
			pen.Dispose();
		}
		private void DrawBusyBlocks(Graphics grf)
		{
			SolidBrush br = new SolidBrush(Color.Blue);
			for(int i = 0; i < _busyBlocksArray.Count; i++)
			{
				SortedList busyBlocks = _busyBlocksArray[i] as SortedList;
				for(int j = 0; j < busyBlocks.Count; j++)
				{
					DateTime beginDT = (DateTime)busyBlocks.GetKey(j);
					DateTime endDT = (DateTime)busyBlocks.GetByIndex(j);
					TimeSpan tsBlock = endDT.Subtract(beginDT);
					// A block lasting one day, to within 0.01 day (about 14 minutes), is turned to
					// UTC first. If its Kind is Unspecified, the ToLocalTime below then returns it
					// to the same clock time. Other Unspecified blocks are treated as UTC by
					// ToLocalTime and are shifted.
					if(Math.Abs(tsBlock.TotalDays - 1) < 0.01)
					{
						beginDT = beginDT.ToUniversalTime();
						endDT = endDT.ToUniversalTime();
					}

					TimeSpan tsBeginDT = beginDT.ToLocalTime() - _baseDateTime;
					// For example, a 09:30 start gives 9.5 * 60 = 570, and an 11:00 end gives a
					// width of 660 - 570 = 90.
					float beginX = (float)tsBeginDT.TotalHours * _pixelsPerHour;

					TimeSpan tsEndDT = endDT.ToLocalTime() - _baseDateTime;
					float width = ((float)tsEndDT.TotalHours * _pixelsPerHour) - beginX;

					// For example, with a Font.Height of 13, row 2 starts at 26 + 1 + 2*14 = 55.
					float beginY = _headerHeight + 1 + (i * (this.Font.Height+1));
					grf.FillRectangle(br, beginX + this.AutoScrollPosition.X, beginY, width, this.Font.Height );
				}
			}
			br.Dispose();
		}

		public void SetAttendees(ArrayList attendeesList)
		{
			Hashtable accountTable = FreeBusyAccount.BuildHashtable(Connect.Accounts);
			_busyBlocksArray.Clear();

			foreach(object objRecp in attendeesList)
			{
				if(objRecp is Recipient)
				{
					Recipient rec = (Recipient)objRecp;
					// If the domain has no account, an empty list is added so that later attendees
					// keep their rows. Items that are neither a Recipient nor a string add no row.
					string domain = rec.Address.Substring(rec.Address.IndexOf("@")+1);
					FreeBusyAccount fbAccnt = accountTable[domain] as FreeBusyAccount;
					if(fbAccnt != null)
					{
						string email = rec.Address.Substring(0, rec.Address.IndexOf("@"));
						_busyBlocksArray.Add(fbAccnt.GetBusyBlocks(email));
					}
					else
						_busyBlocksArray.Add(new SortedList());
				}
				else if(objRecp is string)
				{
					string emailAddress = objRecp as string;
					string domain = emailAddress.Substring(emailAddress.IndexOf("@")+1);
					FreeBusyAccount fbAccnt = accountTable[domain] as FreeBusyAccount;
					if(fbAccnt != null)
					{
						string email = emailAddress.Substring(0, emailAddress.IndexOf("@"));
						_busyBlocksArray.Add(fbAccnt.GetBusyBlocks(email));
					}
					else
						_busyBlocksArray.Add(new SortedList());
				}
			}
		}

		/// <summary>
		/// Returns an empty string on success, or otherwise a message for the caller to show.
		/// Clearing first leaves this attendee as the only row. An unsupported server adds no row.
		/// </summary>
		public string AddAttendee(string attendeeEmailAddress)
		{
			Hashtable accntTbl = FreeBusyAccount.BuildHashtable(Connect.Accounts);
			_busyBlocksArray.Clear();

			string domain = attendeeEmailAddress.Substring(attendeeEmailAddress.IndexOf("@")+1);
			FreeBusyAccount fbAccnt = accntTbl[domain] as FreeBusyAccount;
			if(fbAccnt != null)
			{
				if(fbAccnt.ServerSupportsFreeBusy == true)
				{
					string email = attendeeEmailAddress.Substring(0, attendeeEmailAddress.IndexOf("@"));
					_busyBlocksArray.Add(fbAccnt.GetBusyBlocks(email));
				}
				else
					return "Server version does not support FreeBusy";
			}
			else
			{
				_busyBlocksArray.Add(new SortedList());
				return "No ZallaLio account set up for this domain";
			}
			return String.Empty;
		}
		#endregion
	}
}
