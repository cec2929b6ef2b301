namespace WelveVex
{
	/// <summary>
	/// How important a log entry is. Log.Add writes an entry whose value is at least the log
	/// threshold, so every level lies between the "on" threshold (-1000) and the "off" one
	/// (int.MaxValue).
	/// </summary>
	public enum LogLevels
	{
		Exception = 3,
		DetailedDebug = 0,
		NormalDebug = 1,
		LightDebug = 2
	}
}
