namespace ProppFrexx.UI
{
	/// <summary>A text drawn at a level of a meter, knob or fader scale.</summary>
	public class LevelTextEntry
	{
		public LevelTextEntry()
		{
		}

		public LevelTextEntry(double level, string text)
		{
			Level = level;
			Text = text;
		}

		public double Level { get; set; }

		/// <summary>
		/// PeakMeter draws no text for null or empty Text, only the marker.
		/// </summary>
		public string Text { get; set; }
	}
}
