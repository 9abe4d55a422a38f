namespace NDream.AirConsole {
	/// <summary>
	/// Holds one on/off switch per log severity; warning and error start from the recommended
	/// defaults.
	/// </summary>
	public class DebugLevel {

		// Debug level defaults (This is what we recommend):
		public const bool DEFAULT_INFO = false;
		public const bool DEFAULT_WARNING = true;
		public const bool DEFAULT_ERROR = true;

		public bool info = true;
		public bool warning = DEFAULT_WARNING;
		public bool error = DEFAULT_ERROR;
	}
}
