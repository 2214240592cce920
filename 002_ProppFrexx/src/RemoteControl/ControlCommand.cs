using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;

namespace ProppFrexx.RemoteControl
{
	/// <summary>
	/// Defines a remote control message.
	/// </summary>
	[Serializable]
	public class ControlCommand
	{
		/// <summary>
		/// The standard Reply character for positive replies
		/// </summary>
		public const string OK = "OK";
		/// <summary>
		/// The standard Reply character for negative replies
		/// </summary>
		public const string ERROR = "ERROR:";
		// Between the action and its parameter (the constructor splits a command at the first space).
		public const string COMMAND_SEPERATOR = " ";

		private CommandAction _action;
		private string _actionString = null;
		private string _parameter = null;

		/// <summary>
		/// Constructs a new command from string representation.
		/// </summary>
		/// <param name="message"></param>
		public ControlCommand( string message )
		{
            _parameter = string.Empty;

            if ( string.IsNullOrEmpty( message ) )
			{
              throw new ArgumentException( AO.ON.bbQ(( 292532  ) ), AO.ON.bbQ(( 292712  ) ));
			}

			// The limit of 2 splits only at the first space, so "X a b" gives action "X" and
			// parameter "a b". An all-blank message trims to empty and yields no entries.
			string[] lines = message.TrimEnd(null).Split( new Char[] { (char)32 }, 2, StringSplitOptions.RemoveEmptyEntries );
			// Split never returns null. The length check catches a message made only of
			// whitespace.
			if ( lines == null || lines.Length < 1 )
			{
              throw new ArgumentException( AO.ON.bbQ(( 292532  ) ), AO.ON.bbQ(( 292712  ) ));
			}

			_actionString = lines[0].Trim();
			// Name matching is case-sensitive. An unknown name becomes -1 rather than throwing,
			// and its text stays in _actionString.
			if ( Enum.IsDefined( typeof( CommandAction ), _actionString ) )
			{
				_action = (CommandAction)Enum.Parse( typeof( CommandAction ), _actionString );
			}
			else
			{
                _action = (CommandAction)( -1 );
			}

            // With no space after the action, the parameter stays empty rather than null.
            if ( lines.Length > 1 )
            {
              _parameter = lines[1].Trim();
            }
		}
		/// <summary>
		/// Constructs a new command with Action and one or more Values.
		/// </summary>
		/// <param name="action"></param>
		/// <param name="parameters">Values for the parameter</param>
		public ControlCommand( CommandAction action, params object[] parameters )
		{
            // A null parameters array leaves the parameter empty.
            _parameter = string.Empty;

            _action = action;
            _actionString = _action.ToString();
            if ( parameters != null )
            {
              // The values are joined with '|', so 5, 3.14159 and true give "5|3.1|True".
              int cnt = 0;
              StringBuilder values = new StringBuilder();
              foreach ( object value in parameters )
              {
                if ( cnt > 0 )
                {
                  values.Append( '|' );
                }
                // Numbers and dates use the invariant culture, so the text does not change with
                // the local decimal separator.
                if ( value is int )
                {
                  values.Append( ((int)value).ToString( CultureInfo.InvariantCulture ) );                  
                }
                else if ( value is long )
                {
                  values.Append( ((long)value).ToString( CultureInfo.InvariantCulture ) );
                }
                else if ( value is float )
                {
                  // "0.0" keeps one decimal, rounding away finer precision: 3.14159 becomes "3.1".
                  values.Append( ((float)value).ToString( "0.0", CultureInfo.InvariantCulture ) );
                }
                else if ( value is double )
                {
                  values.Append( ((double)value).ToString( "0.0", CultureInfo.InvariantCulture ) );
                }
                else if ( value is bool )
                {
                  values.Append( ((bool)value) ? "True": "False" );
                }
                else if ( value is TimeSpan )
                {
                  values.Append( ((TimeSpan)value).ToString() );
                }
                else if ( value is DateTime )
                {
                  values.Append( ((DateTime)value).ToString( "s", CultureInfo.InvariantCulture ) );
                }
                else
                {
                  // Any other type uses its own ToString(), and a null element throws here.
                  values.Append( value.ToString() );
                }
                cnt++;
              }

              _parameter = values.ToString();
            }		  
		}

		/// <summary>
		/// Creates a list of ControlCommand objects from a string message.
		/// </summary>
		/// <param name="message">The message</param>
		/// <returns>A list of ControlCommand objects or null</returns>
		public static List<ControlCommand> FromMessages( string message )
		{
            // Null is returned only for a null or empty message, or one made only of newlines.
            if ( string.IsNullOrEmpty( message ) )
			{
				return null;
			}

			// Only Environment.NewLine separates commands. On Windows a bare "\n" stays inside one
			// command.
			string[] lines = message.Split( new String[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries );
			if ( lines == null || lines.Length < 1 )
			{
				return null;
			}

			List<ControlCommand> list = new List<ControlCommand>( lines.Length );
			foreach( string line in lines )
			{
				// Lines the constructor rejects are dropped, so the list can be empty but is never
				// null here.
				try
				{
					list.Add( new ControlCommand( line ) );
				}
				catch {} //Ignore and continue on next line
			}

			return list;
		}

		/// <summary>
		/// Converts the ControlCommand into a single line message string.
		/// </summary>
		/// <returns>A stringifyed ControlCommand</returns>
		public override string ToString()
		{
            // This writes _actionString, not _action, so an unrecognised name read by the string
            // constructor is written back unchanged. A null parameter concatenates as empty.
            return _actionString + AO.ON.bbQ(( 43764  ) ) + _parameter;
		}
		/// <summary>
		/// Converts a list of ControlCommand objects into a single multiline message string.
		/// </summary>
		/// <param name="commands">The command list</param>
		/// <returns>The stringifyed version of list</returns>
		public static string ToString( List<ControlCommand> commands )
		{
            if ( commands == null )
              {
                return string.Empty;
              }

			StringBuilder line = new StringBuilder();
			foreach( ControlCommand command in commands )
			{
				line.AppendLine( command.ToString() );
			}

			// This removes the newline left by the last AppendLine. An empty list gives "".
			return line.ToString().TrimEnd(null);
		}

		/// <summary>
		/// Action property
		/// </summary>
		public CommandAction Action
		{
			get { return _action; }
			set 
			{ 
				_action = value; 
				// Both setters keep _action and _actionString consistent with each other.
				_actionString = _action.ToString(); 
			}
		}
		/// <summary>
		/// Action as string property
		/// </summary>
		public string ActionString
		{
			get { return _actionString; }
			set
			{
				_actionString = value;
				// A null value makes Enum.IsDefined throw ArgumentNullException.
				if ( Enum.IsDefined( typeof( CommandAction ), _actionString ) )
				{
					_action = (CommandAction)Enum.Parse( typeof( CommandAction ), _actionString );
				}
				else
				{
					_action = (CommandAction)(-1);
				}
			}
		}

		/// <summary>
		/// Parameter property
		/// </summary>
		public string Parameter
		{
			get { return _parameter; }
			set { _parameter = value; }
		}

		/// <summary>
		/// Splits return string into substrings.
		/// </summary>
		/// <param name="values">An array of string representations of substrings delimited by newlines.</param>
		/// <returns>True if reply is not empty, else false</returns>
		public static bool ReplyAs( string reply, out string[] values )
		{
            if ( !string.IsNullOrEmpty( reply ) )
			{
				// A reply of only newlines returns true with an empty array.
				values = reply.Split( new String[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries );
				return true;
			}

			values = null;
			return false;
		}
		/// <summary>
		/// Parses the return from a command assuming result is float.
		/// </summary>
		/// <param name="value">The parsed OUT value</param>
		/// <returns>True if successfull, otherwise false</returns>
		public static bool ReplyAs( string reply, out float value )
		{
			// NumberStyles.Number accepts thousands separators and a decimal point but no
			// exponent, so "1,234.5" gives 1234.5.
			return float.TryParse( reply, NumberStyles.Number, CultureInfo.InvariantCulture, out value );
		}
		/// <summary>
		/// Parses the return from a command assuming result is double.
		/// </summary>
		/// <param name="value">The parsed OUT value</param>
		/// <returns>True if successfull, otherwise false</returns>
		public static bool ReplyAs( string reply, out double value )
		{
			return double.TryParse( reply, NumberStyles.Number, CultureInfo.InvariantCulture, out value );
		}

		/// <summary>
		/// Parses the return from a command assuming result is int.
		/// </summary>
		/// <param name="value">The parsed OUT value</param>
		/// <returns>True if successfull, otherwise false</returns>
		public static bool ReplyAs( string reply, out int value )
		{
			// With the Number style, "1.0" parses to 1, but "1.5" fails because its fraction is
			// not zero.
			return int.TryParse( reply, NumberStyles.Number, CultureInfo.InvariantCulture, out value );
		}
		/// <summary>
		/// Parses the return from a command assuming result is long.
		/// </summary>
		/// <param name="value">The parsed OUT value</param>
		/// <returns>True if successfull, otherwise false</returns>
		public static bool ReplyAs( string reply, out long value )
		{
			return long.TryParse( reply, NumberStyles.Number, CultureInfo.InvariantCulture, out value );
		}

		/// <summary>
		/// Parses the return from a command assuming result is boolean.
		/// </summary>
		/// <param name="value">The parsed OUT value</param>
		/// <returns>True if successfull, otherwise false</returns>
		public static bool ReplyAs( string reply, out bool value )
		{
            if ( string.IsNullOrEmpty( reply ) )
			{
				value = false;
				return false;
			}

			string up = reply.Trim();
			// bool.TryParse accepts "True"/"False" in any case. Two further literals also map to
			// true, and anything else returns false with value false.
			if ( bool.TryParse( up, out value ) )
			{
				return true;
			}
			else if ( up == AO.ON.bbQ(( 16780  ) ) )
			{
				value = true;
				return true;
			}
			else if ( up == AO.ON.bbQ(( 21096  ) ) )
			{
				value = true;
				return true;
			}
			
			value = false;
			return false;
		}

		/// <summary>
		/// Parses the return from a command assuming result is DateTime.
		/// </summary>
		/// <param name="value">The parsed OUT value</param>
		/// <returns>True if successfull, otherwise false</returns>
		public static bool ReplyAs( string reply, out DateTime value )
		{
            if ( reply == null )
            {
              value = DateTime.MinValue;
              return false;
            }
            // Only these six exact formats are accepted. A value without zone information is read
            // as local time.
            return DateTime.TryParseExact( reply.Trim(), new string[] {AO.ON.bbQ(( 63042  ) ), AO.ON.bbQ(( 292746  ) ), AO.ON.bbQ(( 12004  ) ), AO.ON.bbQ(( 43692  ) ), AO.ON.bbQ(( 292740  ) ), AO.ON.bbQ(( 47840  ) )}, CultureInfo.InvariantCulture, DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AllowInnerWhite | DateTimeStyles.AssumeLocal, out value );
		}
		/// <summary>
		/// Parses the return from a command assuming result is TimeSpan.
		/// </summary>
		/// <param name="value">The parsed OUT value</param>
		/// <returns>True if successfull, otherwise false</returns>
		public static bool ReplyAs( string reply, out TimeSpan value )
		{
			if ( reply == null )
			{
				value = TimeSpan.Zero;
				return false;
			}
			// This parse uses the current culture, unlike the other overloads.
			return TimeSpan.TryParse( reply.Trim(), out value );
		}
    }

  /// <summary>
  /// A custom attribute that defines the the format of a Frexx command.
  /// </summary>
  [AttributeUsageAttribute( AttributeTargets.Field, AllowMultiple = false )]
  public sealed class CommandFormatAttribute : Attribute
  {
    /// <summary>
    /// Name of commmand
    /// </summary>
    public readonly string Name;

    private string _parameter;
    private string _commandHelp;
    private string _remark;
    private string _replyHelp;

    /// <summary>
    /// A constructor that initializes the attribute variables.
    /// </summary>
    /// <param name="name">The name of the command</param>
    public CommandFormatAttribute( string name )
    {
      // The fields start empty so that ToString skips the sections that were never set.
      _parameter = string.Empty;
      _commandHelp = string.Empty;
      _remark = string.Empty;
      _replyHelp = string.Empty;
      Name = name;
    }

    /// <summary>
    /// Gets or sets command parameter.
    /// </summary>
    public string Parameter
    {
      get { return _parameter; }
      set { _parameter = value; }
    }

    /// <summary>
    /// Gets or sets command help.
    /// </summary>
    public string CommandHelp
    {
      get { return _commandHelp; }
      set { _commandHelp = value; }
    }

    /// <summary>
    /// Command remark.
    /// </summary>
    public string Remark
    {
      get { return _remark; }
      set { _remark = value; }
    }

    /// <summary>
    /// Reply help.
    /// </summary>
    public string ReplyHelp
    {
      get { return _replyHelp; }
      set { _replyHelp = value; }
    }
    /// <summary>
    /// Gets command format text as a string.
    /// </summary>
    /// <returns>Command format as plain text string</returns>
    public override string ToString()
    {
      StringBuilder ret = new StringBuilder();
      // Each section is added only when non-empty. With all four empty the result is "".
      if ( !string.IsNullOrEmpty( Parameter ) )
      {
        ret.AppendFormat( AO.ON.bbQ(( 292788  ) ), Parameter );
      }
      if ( !string.IsNullOrEmpty( CommandHelp ) )
      {
        ret.AppendFormat( AO.ON.bbQ(( 292824  ) ), CommandHelp );
      }
      if ( !string.IsNullOrEmpty( Remark ) )
      {
        ret.AppendFormat( AO.ON.bbQ(( 292860  ) ), Remark );
      }
      if ( !string.IsNullOrEmpty( ReplyHelp ) )
      {
        ret.AppendFormat( AO.ON.bbQ(( 292896  ) ), ReplyHelp );
      }

      return ret.ToString();
    }

    /// <summary>
    /// Fetches CommandFormatAttribute for specified CommandAction.
    /// </summary>
    /// <param name="action">The command action</param>
    /// <returns>CommandFormatAttribute if available, or null</returns>
    public static CommandFormatAttribute GetCommandFormat( CommandAction action )
    {
      CommandFormatAttribute commandFormat = null;
      // The guard matters because an undefined value stringifies as a number, GetField would
      // return null, and the next call would throw.
      if ( Enum.IsDefined( typeof( CommandAction ), action ) )
      {
        object[] attribs = typeof( CommandAction ).GetField( action.ToString() ).GetCustomAttributes( typeof( CommandFormatAttribute ), false );
        // AllowMultiple = false allows at most one match, so the first is taken. The result is
        // null when the field has none.
        for ( int i = 0; i < attribs.Length; i++ )
        {
          commandFormat = attribs[i] as CommandFormatAttribute;
          break;
        }
      }

      return commandFormat;
    }

  }
}
