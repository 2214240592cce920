// Stand-in for GlassButton (not served here): a plain Windows Forms button keeping the glass colours.
using System.Drawing;
using System.Windows.Forms;

namespace ProppFrexx.UI
{
	public class GlassButton : Button
	{
		public Color GlowColor { get; set; }
		public Color ShineColor { get; set; }
		public Color OuterBorderColor { get; set; }
		public bool AllowFocus { get; set; } = true;
	}
}
