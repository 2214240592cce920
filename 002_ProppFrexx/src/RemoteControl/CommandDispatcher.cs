using System;
using System.Windows.Forms;

namespace ProppFrexx.RemoteControl
{
	public class CommandDispatcher
	{

    /// <summary>
		/// Replaces all parameters starting with '%' with corresponding property values from track.
		/// </summary>
		/// <param name="parameter"></param>
		/// <param name="track"></param>
		/// <param name="url">True if the result should be URL encoded</param>
		/// <returns>Qouted and expanded parameter</returns>
    public static string ReplaceParameter( String parameter, MediaEntry track, bool url = false )
    {
            // The url flag is passed through unchanged, and the result is returned exactly as this
            // call gives it.
            return xP.Ga.ExpandPlaceholders(parameter, track, url);
    }

	}
}
