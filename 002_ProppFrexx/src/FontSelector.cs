using System.Drawing;
using System.Windows.Forms;

namespace ProppFrexx
{
	// Picks a font, starting from the given one (NewFont after OK).
	public class FontSelector : FontDialog
	{
		/// <summary>
		/// The dialog opens showing the given font.
		/// </summary>
		public FontSelector(Font font)
		{
			Font = font;
		}

		/// <summary>
		/// Holds the chosen font once the dialog returns OK.
		/// </summary>
		public Font NewFont { get { return Font; } }
	}
}
