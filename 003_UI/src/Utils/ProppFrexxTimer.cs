namespace ProppFrexx.UI.Utils
{
	/// <summary>The timer of the controls' animations, ticking every <c>interval</c> milliseconds.</summary>
	public class ProppFrexxTimer : System.Windows.Forms.Timer
	{
		public ProppFrexxTimer(int interval)
		{
			// The interval is in milliseconds. Windows Forms throws when it is set below 1.
			Interval = interval;
		}
	}
}
