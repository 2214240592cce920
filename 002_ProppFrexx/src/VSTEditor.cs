using System.Windows.Forms;

namespace ProppFrexx
{
	// The window of a VST DSP's own editor (the output mixer closes it when the DSP is removed).
	public class VSTEditor : Form
	{
	}
}
