/*
 * Compares one item with the candidates it may match and records which copy to keep. The public
 * constructors turn every item into field name and value rows, through reflection for contacts and
 * calendar items, and all meet in the private constructor. It fills the left list with the first
 * item, adds one numbered drop-down entry per candidate, and refills the right list whenever the
 * choice changes. Each button stores its answer through Answer and closes the dialog, after which
 * the caller reads Result and, for the candidate, SelectedIndex, Selected or SelectedCal.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace WelveVex
{
	/// <summary>
	/// Asks which copy of an item to keep: the item shown first (the server copy, unless the
	/// captions are swapped) beside the Outlook items it may stand for. OK answers Export (keep the
	/// first) or Import (keep the other) as the radio buttons say; New keeps both; Skip, or closing
	/// the window, leaves both alone.
	/// </summary>
	public class Conflict : Form
	{
		private Label _message;
		private Label _firstCaption;
		private Label _otherCaption;
		private ListView _first;
		private ComboBox _candidates;
		private ListView _other;
		private RadioButton _keepFirst;
		private RadioButton _keepOther;
		private Button _ok;
		private Button _new;
		private Button _skip;
		/// <summary>
		/// The candidates as passed, indexed like the drop-down entries; when they are row lists
		/// rather than items, Selected and SelectedCal give null.
		/// </summary>
		private object[] _items;
		private ConflictResult _result = ConflictResult.Skip;

		public Conflict(ContactItem original, ContactItem[] possibles) : this(Rows(original), RowsOf(possibles), possibles)
		{
		}

		public Conflict(CalendarItem original, CalendarItem[] possibles) : this(Rows(original), RowsOf(possibles), possibles)
		{
		}

		public Conflict(ArrayList original, ArrayList[] possibles) : this(original, possibles, possibles)
		{
		}

		/// <summary>
		/// possibleRows and possibles run side by side: drop-down entry i shows possibleRows[i] and
		/// selects possibles[i].
		/// </summary>
		private Conflict(ArrayList original, ArrayList[] possibleRows, object[] possibles)
		{
			_items = possibles;
			InitializeComponent();
			Fill(_first, original);
			for (int i = 0; i < possibleRows.Length; i++)
			{
				// Numbered from 1 and followed by the first non-empty value, so a second candidate
				// whose first filled field is "Sales" reads "2: Sales".
				_candidates.Items.Add((i + 1) + ": " + Summary(possibleRows[i]));
			}
			if (possibleRows.Length == 0)
			{
				// Keeps index 0 selectable when there is no candidate; the handler's bound check
				// then leaves the right list empty.
				_candidates.Items.Add("(none: deleted)");
			}
			_candidates.SelectedIndexChanged += delegate
			{
				_other.Items.Clear();
				if (_candidates.SelectedIndex < possibleRows.Length)
				{
					Fill(_other, possibleRows[_candidates.SelectedIndex]);
				}
			};
			// Set after the handler is attached so that it fires, and the right list shows the
			// first candidate when the dialog opens.
			_candidates.SelectedIndex = 0;
		}

		public ConflictResult Result
		{
			get { return _result; }
		}

		/// <summary>
		/// The index of the chosen Outlook item among those given.
		/// </summary>
		public int SelectedIndex
		{
			// Without candidates the drop-down still holds the placeholder at index 0, so -1 is
			// returned instead.
			get { return _items.Length == 0 ? -1 : _candidates.SelectedIndex; }
		}

		public ContactItem Selected
		{
			get { return SelectedIndex < 0 ? null : _items[SelectedIndex] as ContactItem; }
		}

		public CalendarItem SelectedCal
		{
			get { return SelectedIndex < 0 ? null : _items[SelectedIndex] as CalendarItem; }
		}

		public void SetMessage(string message)
		{
			_message.Text = message;
		}

		public void HideSkipAndNew()
		{
			_skip.Visible = false;
			_new.Visible = false;
		}

		/// <summary>
		/// For an item whose first copy is the Outlook one.
		/// </summary>
		public void SwapRadioButtonCaptions()
		{
			// Only captions move: the left radio button still answers Export and the left list
			// still shows the first item.
			string caption = _keepFirst.Text;
			_keepFirst.Text = _keepOther.Text;
			_keepOther.Text = caption;
			caption = _firstCaption.Text;
			_firstCaption.Text = _otherCaption.Text;
			_otherCaption.Text = caption;
		}

		private void InitializeComponent()
		{
			_message = new Label();
			_message.Location = new Point(8, 8);
			_message.Size = new Size(584, 32);
			_firstCaption = new Label();
			_firstCaption.Text = "ZallaLio";
			_firstCaption.Location = new Point(8, 44);
			_firstCaption.Size = new Size(284, 24);
			_otherCaption = new Label();
			_otherCaption.Text = "Outlook";
			_otherCaption.Location = new Point(308, 44);
			_otherCaption.Size = new Size(80, 24);
			_candidates = new ComboBox();
			_candidates.DropDownStyle = ComboBoxStyle.DropDownList;
			_candidates.Location = new Point(388, 42);
			_candidates.Size = new Size(204, 21);
			_first = NewList(new Point(8, 70));
			_other = NewList(new Point(308, 70));
			_keepFirst = new RadioButton();
			_keepFirst.Name = "ExportRadio";
			_keepFirst.Text = "Keep the ZallaLio version";
			_keepFirst.Checked = true;
			_keepFirst.Location = new Point(8, 336);
			_keepFirst.Size = new Size(284, 24);
			_keepOther = new RadioButton();
			_keepOther.Name = "ImportRadio";
			_keepOther.Text = "Keep the Outlook version";
			_keepOther.Location = new Point(308, 336);
			_keepOther.Size = new Size(284, 24);
			_ok = NewButton("OK", 356);
			_ok.Click += delegate { Answer(_keepFirst.Checked ? ConflictResult.Export : ConflictResult.Import); };
			_new = NewButton("New", 437);
			_new.Click += delegate { Answer(ConflictResult.New); };
			_skip = NewButton("Skip", 518);
			_skip.Click += delegate { Answer(ConflictResult.Skip); };
			Text = "ZallaLio Sync - Conflict";
			ClientSize = new Size(600, 404);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			AcceptButton = _ok;
			Controls.AddRange(new Control[] { _message, _firstCaption, _otherCaption, _candidates, _first, _other, _keepFirst, _keepOther, _ok, _new, _skip });
		}

		/// <summary>
		/// Every button, Skip included, ends with DialogResult.OK, which closes a modal form, so
		/// ShowDialog's return value says nothing about the choice; read Result.
		/// </summary>
		private void Answer(ConflictResult result)
		{
			_result = result;
			DialogResult = DialogResult.OK;
		}

		private static ListView NewList(Point location)
		{
			ListView list = new ListView();
			list.View = View.Details;
			list.Location = location;
			list.Size = new Size(284, 260);
			list.Columns.Add("Field", 100);
			list.Columns.Add("Value", 160);
			return list;
		}

		private Button NewButton(string text, int left)
		{
			Button button = new Button();
			button.Text = text;
			button.Name = text + "Button";
			button.Location = new Point(left, 370);
			return button;
		}

		private static void Fill(ListView list, ArrayList rows)
		{
			foreach (DictionaryEntry row in rows)
			{
				list.Items.Add(new ListViewItem(new string[] { row.Key.ToString(), Convert.ToString(row.Value) }));
			}
		}

		/// <summary>
		/// Gives the first value whose text is not empty, or empty text; rows built by Rows never
		/// hold empty values, so for those it is the first row's value.
		/// </summary>
		private static string Summary(ArrayList rows)
		{
			foreach (DictionaryEntry row in rows)
			{
				if (Convert.ToString(row.Value).Length > 0)
				{
					return Convert.ToString(row.Value);
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// The filled fields of a contact or appointment, as name and value rows.
		/// </summary>
		private static ArrayList Rows(object item)
		{
			ArrayList rows = new ArrayList();
			foreach (FieldInfo field in item.GetType().GetFields())
			{
				object value = field.GetValue(item);
				if (value is string[])
				{
					value = string.Join("; ", (string[])value);
				}
				// 0.Equals and false.Equals match only a boxed int 0 and a bool false, so a long
				// or double zero still becomes a row.
				if (field.Name != "guid" && value != null && value.ToString().Length > 0 && !false.Equals(value) && !0.Equals(value))
				{
					rows.Add(new DictionaryEntry(field.Name, value));
				}
			}
			return rows;
		}

		private static ArrayList[] RowsOf(object[] items)
		{
			ArrayList[] rows = new ArrayList[items.Length];
			for (int i = 0; i < items.Length; i++)
			{
				rows[i] = Rows(items[i]);
			}
			return rows;
		}
	}
}
