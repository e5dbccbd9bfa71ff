namespace LogViewer
{
	/// <summary>
	/// Enum for the different logging levels supported.
	/// </summary>
	public enum Level
	{
		/// <summary>
		/// Unknown is zero, so it is the default value.
		/// </summary>
		Unknown,
		Debug,
		Info,
		Warn,
		Error,
		Fatal
	}
}
