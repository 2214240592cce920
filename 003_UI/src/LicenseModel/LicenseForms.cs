using System.Drawing;
using System.Windows.Forms;
using LicenseModel;

namespace SettingsDialogs
{
	/// <summary>Shows to whom and how a control is licensed (designer verb "About").</summary>
	class AboutForm : Form
	{
		public AboutForm(ProductLicense license)
		{
			Text = "About";
			ClientSize = new Size(360, 140);
			StartPosition = FormStartPosition.CenterParent;
			Controls.Add(new Label { Dock = DockStyle.Fill, Padding = new Padding(8), Text = string.Format(
				"ProppFrexx.UI\nProduct: {0}\nLicensed to: {1}\nSerial number: {2}\nSystem ID: {3}",
				license.GetProductCode(), license.GetCustomerName(), license.SerialNumber, license.SID) });
		}
	}
}

namespace TimerDialogs
{
	/// <summary>Tells an evaluation user what the license says and the system ID to register with (designer verb "Register").</summary>
	class RegistrationForm : Form
	{
		public RegistrationForm(ProductLicense license)
		{
			Text = "Registration";
			ClientSize = new Size(360, 140);
			StartPosition = FormStartPosition.CenterParent;
			Controls.Add(new Label { Dock = DockStyle.Fill, Padding = new Padding(8), Text = string.Format(
				"This is an evaluation licence.\n{0}\nSystem ID: {1}", license.GetError(), license.SID) });
		}
	}
}
