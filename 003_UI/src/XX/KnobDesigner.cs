using System.Windows.Forms.Design;

namespace XX
{
	/// <summary>Design-time support of the RotaryKnob control.</summary>
	class KnobDesigner : ControlDesigner
	{
	}
}
