using System;
using System.IO;

namespace WelveVex
{
	public class Log
	{
		private static int _logLevel = 1000;

		private static Object _bufferLock = new Object();
		
		// The buffer positions
		private static int _bufferPosition = 0;
	
		// Constant buffer size
		private const int MAX_BUFFER_SIZE = 60000;

		// Holds the buffer data
		private static string[] _buffer = null;

		// Holds the path to the log file
		private static string _path = @"c:\ZallaLio\Logs";

		// Holds the name of the log file
		private static string _filePath = @"c:\Logs\testLog.log";
		private static string _baseFileName = "";

		// Object used to lock the log file
		private static Object _writeLockObj = new Object();

		// The date the log was created
		private static DateTime _logDate = DateTime.Now;

		// Last time value
		private static int _timeLastSecond = -1;
		private static string _timeString="";

		/// <summary>
		/// Initializes the log class.
		/// </summary>
		/// <param name="fileName">the name of the log file</param>
		public static void Initialize(string fileName, int logLevel)
		{
			_logLevel = logLevel;

			_path = Path.GetDirectoryName(fileName);
			_baseFileName = Path.GetFileName(fileName);
			// For C:\Logs\sync.log the file becomes C:\Logs\yyyy.MM.dd-sync.log.
			_filePath = Path.Combine(_path, DateTime.Now.ToString("yyyy.MM.dd") + "-" + _baseFileName);

			_buffer = new string[MAX_BUFFER_SIZE];

			try
			{
				// A level of Int32.MaxValue means logging is off, so no folder or file is created.
				if(_logLevel != Int32.MaxValue)
				{
					if(!Directory.Exists(Path.GetDirectoryName(_filePath)))
					{
						Directory.CreateDirectory(Path.GetDirectoryName(_filePath));
					}

					if(!File.Exists(_filePath))
					{
						File.Create(_filePath).Close();
					}
				}
			}
			catch
			{
			}
		}

		public static int LogLevel
		{
			get { return _logLevel; }
			set { _logLevel = value; }
		}

		/// <summary>
		/// Adds an item to the buffer.
		/// </summary>
		/// <param name="logStr"></param>
		public static void Add(string logStr, LogLevels importance)
		{
			if((int)importance < _logLevel)
			{
				return;
			}

			try
			{
				lock(_bufferLock)
				{
					// When the buffer is full, new entries are dropped silently until the next Flush.
					if(_bufferPosition >= MAX_BUFFER_SIZE)
					{
						return;
					}

					DateTime tmpDate = DateTime.Now;

					// The time text is formatted again only when the whole second changes; entries
					// logged within the same second share it.
					if(_timeLastSecond != (int)tmpDate.TimeOfDay.TotalSeconds)
					{
						_timeLastSecond = (int)tmpDate.TimeOfDay.TotalSeconds;
						_timeString = tmpDate.ToString("HH:mm:ss");
					}
                
					// Each entry takes two slots, time then text, so 60000 slots hold 30000
					// entries.
					_buffer[_bufferPosition++] = _timeString;
					_buffer[_bufferPosition++] = logStr;
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Flushes the buffer.
		/// Copies the orginal buffer to a local buffer. 
		/// Then it flushes the local buffer to the file.
		/// </summary>
		public static void Flush()
		{
			string[] flushBuffer = null;
			int flushBufferLen = 0;

      
			if(_bufferPosition == 0)
			{
				return;
			}

			// The full buffer is swapped for an empty one under the lock, so Add can carry on
			// while the old one is written.
			lock(_bufferLock)
			{
				lock(_writeLockObj)
				{
					flushBuffer = _buffer;
					flushBufferLen = _bufferPosition;

					// Create a new buffer
					_bufferPosition = 0;
					_buffer = new string[MAX_BUFFER_SIZE];
				}
			}

			FlushBuffer(flushBuffer, flushBufferLen);
		}

		// Keeps a local buffer of the original buffer and
		// flushes to the file.
		private static void FlushBuffer(string[] flushBuffer, int flushBufferLen)
		{
			if(flushBuffer == null || flushBufferLen == 0)
			{
				return;
			}

			StreamWriter streamWriter;
			int counter;
      
			// Create a new file if the day has changed
			if(_logDate.Day != DateTime.Now.Day)
			{
				_logDate = DateTime.Now;
				_filePath = Path.Combine(_path, DateTime.Now.ToString("yyyy.MM.dd") + "-" + _baseFileName);
			}
      
			lock(_writeLockObj)
			{
				using(streamWriter = new StreamWriter(_filePath, true))
				{
					// Writes one line per pair, as "HH:mm:ss text".
					for(counter = 0; counter < flushBufferLen; counter += 2)
					{
                      streamWriter.Write(flushBuffer[counter]);
                      streamWriter.Write(' ');
                      streamWriter.Write(flushBuffer[counter + 1]);
                      streamWriter.Write("\r\n");
					}
				}
           
				flushBufferLen = 0;
			}
		}     
	}
}
