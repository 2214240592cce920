using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ProppFrexx.UI;

// The UI library's example: the clock that needs no license runs; each licensed control is created as a caller
// creates it, and the refusal it gives is shown.
static class Program
{
	[STAThread]
	static void Main()
	{
		Application.EnableVisualStyles();
		var form = new Form { Text = "ProppFrexx.UI example", ClientSize = new Size(900, 420) };
		var clock = new GorgyClock { Location = new Point(10, 10), Size = new Size(560, 300), ShowSeconds = true, ShowDate = true };
		var timer = new Timer { Interval = 500, Enabled = true };
		timer.Tick += (s, e) => clock.Time = DateTime.Now;
		form.Controls.Add(clock);
		var refusals = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Location = new Point(580, 10), Size = new Size(310, 400) };
		foreach (Func<Control> create in new Func<Control>[] { () => new PeakMeter(), () => new RotaryKnob(), () => new JogWheel(), () => new AVFader(), () => new DigitalClock(), () => new DigitalNumber() })
		{
			try
			{
				form.Controls.Add(create());
			}
			catch (LicenseException ex)
			{
				refusals.AppendText(ex.LicensedType.Name + ": " + ex.Message + Environment.NewLine + Environment.NewLine);
			}
		}
		form.Controls.Add(refusals);
		Application.Run(form);
	}
}
