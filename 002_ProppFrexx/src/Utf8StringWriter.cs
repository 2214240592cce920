using System.IO;
using System.Text;

namespace ProppFrexx
{
	// A StringWriter that reports the given encoding, so that an XmlWriter on it declares that encoding.
	public class Utf8StringWriter : StringWriter
	{
		private readonly Encoding encoding;

		public Utf8StringWriter(Encoding encoding)
		{
			this.encoding = encoding;
		}

		/// <summary>
		/// StringWriter on its own reports UTF-16; this reports whatever encoding the constructor
		/// was given.
		/// </summary>
		public override Encoding Encoding { get { return encoding; } }
	}
}
