namespace ProppFrexx
{
	// Reads a program start type written as a name or number (ProgramStartTypeHelper does the work).
	internal sealed class ProgramStartTypeConverter
	{
		/// <summary>
		/// One shared instance is enough because the converter holds no state.
		/// </summary>
		internal static readonly ProgramStartTypeConverter Default = new ProgramStartTypeConverter();

		internal ProgramStartType FromString(string value) { return ProgramStartTypeHelper.ToProgramStartType(value); }
	}
}
