using System.ComponentModel;
using System.ComponentModel.Design;

namespace qp
{
	/// <summary>Design-time smart-tag list of the PeakMeter control.</summary>
	class PeakMeterActionList : DesignerActionList
	{
		public PeakMeterActionList(IComponent component) : base(component)
		{
		}
	}
}
