namespace GUIConsole
{
	/// <summary>
	/// params lets a command take zero or more string arguments; it may return any object as its
	/// result.
	/// </summary>
	public delegate object ConsoleCommand( params string[] args );
	
	public enum MessageType
	{
		/// <summary>
		/// Text type of message
		/// </summary>
		Text,        
		/// <summary>
		/// Warning type of message
		/// </summary>
		Warning,
		/// <summary>
		/// Error type of message
		/// </summary>
		Error,
		/// <summary>
		/// Success result from command execution
		/// </summary>
		Success,
		/// <summary>
        /// Result, output from command execution
		/// </summary>
		Output,
		/// <summary>
        /// User input 
		/// </summary>
		Input
	}
}
