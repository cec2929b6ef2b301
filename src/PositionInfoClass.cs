/*
 * Holds the command bar placement and the logging flag and persists them as XML through
 * XmlSerializer. The serializer writes the public read/write properties and needs the
 * parameterless constructor. LoadFromXml records the source path in the private _filespec so that
 * Save can later write back to the same file, while SaveToXml writes to whatever path it is given.
 * Loading and saving both swallow every exception.
 */
using System;
using System.Xml.Serialization;
using System.IO;

namespace WelveVex
{
	public class PositionInfoClass
	{
		/// <summary>
		/// Private, so XmlSerializer leaves it out of the file; only LoadFromXml sets it.
		/// </summary>
		private string _filespec;
		private Microsoft.Office.Core.MsoBarPosition _position;
		private int _rowIndex;
		private int _left;
		private int _top;
		private bool _details;
		private bool _visible;

		/// <summary>
		/// The fallback in LoadFromXml does not set it, so it stays false whenever the file cannot
		/// be read.
		/// </summary>
		private bool _isLogging;
		public bool IsLogging
		{
			get { return _isLogging; }
			set { _isLogging = value; }
		}
		public Microsoft.Office.Core.MsoBarPosition position
		{
			get
			{
				return this._position;
			}
			set
			{
				this._position = value;
			}
		}

		public bool details
		{
			get
			{
				return _details;
			}
			set
			{
				_details = value;
			}
		}
		
		public int rowIndex
		{
			get
			{
				return this._rowIndex;
			}
			set
			{
				this._rowIndex = value;
			}
		}
		public int left
		{
			get
			{
				return this._left;
			}
			set
			{
				this._left = value;
			}
		}
		public int top
		{
			get
			{
				return this._top;
			}
			set
			{
				this._top = value;
			}
		}

		public bool visible
		{
			get
			{
				return _visible;
			}
			set
			{
				_visible = value;
			}
		}
		public PositionInfoClass()
		{

		}

		public static PositionInfoClass LoadFromXml(string filespec)
		{
			PositionInfoClass positionInfo = null;
			try
			{
				XmlSerializer serializer = new XmlSerializer(typeof(PositionInfoClass));
				FileStream fs = new FileStream(filespec, FileMode.Open);
				try
				{
					positionInfo = serializer.Deserialize(fs) as PositionInfoClass;
				}
				finally
				{
					fs.Close();
				}
			}
			catch (Exception)
			{
				// Any failure, such as a missing file or malformed XML, lands here. It yields
				// defaults: docked right, rowIndex -1, left and top at 0, details off, visible on.
				positionInfo = new PositionInfoClass();
				positionInfo._position = Microsoft.Office.Core.MsoBarPosition.msoBarRight;
				positionInfo.rowIndex = -1;
				positionInfo._left = 0;
				positionInfo._top = 0;
				positionInfo._details = false;
				positionInfo._visible = true;
			}
			// Assigned on both the deserialized and the fallback path, so Save knows where the
			// object came from.
			positionInfo._filespec = filespec;
			return positionInfo;
		}

		public void SaveToXml(string filespec)
		{
			try
			{
				XmlSerializer serializer = new XmlSerializer(typeof(PositionInfoClass));
				if (!Directory.Exists(Path.GetDirectoryName(filespec)))
				{
					Directory.CreateDirectory(Path.GetDirectoryName(filespec));
				}
				// FileMode.Create truncates an existing file, so the old contents are replaced
				// rather than appended to.
				using (FileStream fs = new FileStream(filespec, FileMode.Create))
				{
					serializer.Serialize(fs, this);
				}
			}
			catch (Exception)
			{
				// Unable to save pertinent settings....
			}
		}

		public void Save()
		{
			FileStream fs = null;
			try
			{
				XmlSerializer serializer = new XmlSerializer(typeof(PositionInfoClass));
				// Creates the folder on first save, since the file sits several folders deep under
				// the user profile.
				if (!Directory.Exists(Path.GetDirectoryName(_filespec)))
				{
					Directory.CreateDirectory(Path.GetDirectoryName(_filespec));
				}
				fs = new FileStream(_filespec, FileMode.Create);
				serializer.Serialize(fs, this);
			}
			catch (Exception)
			{
				// Unable to save pertinent settings....
			}
			finally
			{
				// Closed in finally so the file handle is released even when serialization throws.
				if (fs != null)
					fs.Close();
			}
		}
	}
}
