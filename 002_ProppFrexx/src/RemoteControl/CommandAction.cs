namespace ProppFrexx.RemoteControl
{
	// The remote-control command names (ControlCommand parses them by name, each may carry a CommandFormatAttribute).
	// No file of this program names one, so none are listed: every command string parses to (CommandAction)(-1).
	public enum CommandAction
	{
	}
}
