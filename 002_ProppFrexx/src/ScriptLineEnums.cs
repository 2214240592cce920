using System;

namespace ProppFrexx
{
	// How a script line picks its entry (UiMain's script line).
	public enum ScriptLineMode
	{
		Random
	}

	/// <summary>
	/// Flags: members combine bitwise, so each one needs its own bit.
	/// </summary>
	[Flags]
	public enum ScriptLineOptions
	{
	}
}
