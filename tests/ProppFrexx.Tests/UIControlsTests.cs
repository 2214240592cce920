using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ProppFrexx.UI;
using ProppFrexx.UI.Utils;
using Xunit;

namespace ProppFrexx.Tests
{
	public class UIControlsTests
	{
		// A caller's saved key that was made up: the licence rules must refuse it like a missing one.
		class MadeUpKeyContext : LicenseContext
		{
			public override string GetSavedLicenseKey(Type type, System.Reflection.Assembly resourceAssembly)
			{
				// The key has the licence key's shape and names the right type, so only its
				// content can cause the refusal.
				return "1234-5678-9012|42|" + type.Name + "|PFUI|Somebody";
			}
		}

		/// <summary>
		/// Gives access to the protected paint methods so the clock can be drawn into a bitmap
		/// without a window.
		/// </summary>
		class ClockUnderTest : GorgyClock
		{
			public Bitmap Draw(DateTime time)
			{
				Time = time;
				var bmp = new Bitmap(Width, Height);
				using (Graphics g = Graphics.FromImage(bmp))
				{
					// The background comes first, as in a real paint, so the dots are drawn on top
					// of it.
					OnPaintBackground(new PaintEventArgs(g, ClientRectangle));
					OnPaint(new PaintEventArgs(g, ClientRectangle));
				}
				return bmp;
			}
		}

		static int CountColor(Bitmap bmp, Color color)
		{
			int n = 0;
			for (int x = 0; x < bmp.Width; x++)
				for (int y = 0; y < bmp.Height; y++)
					if (bmp.GetPixel(x, y).ToArgb() == color.ToArgb()) n++;
			return n;
		}

		[Fact]
		public void LicensedControlRefusesWithoutKey()
		{
			// The default context holds no key for this type.
			var ex = Assert.Throws<LicenseException>(() => new PeakMeter());
			Assert.Equal(typeof(PeakMeter), ex.LicensedType);
		}

		[Fact]
		public void MadeUpKeyIsRefused()
		{
			// The licence context is process-wide, so it is always restored.
			LicenseContext saved = LicenseManager.CurrentContext;
			LicenseManager.CurrentContext = new MadeUpKeyContext();
			try
			{
				Assert.Throws<LicenseException>(() => new AVFader());
			}
			finally
			{
				LicenseManager.CurrentContext = saved;
			}
		}

		[Fact]
		public void RefusedControlsAreFinalizedWithoutEndingTheProcess()
		{
			// An exception in a finalizer would end this process here.
			foreach (Func<Control> create in new Func<Control>[] { () => new RotaryKnob(), () => new DigitalClock(), () => new DigitalNumber() })
				Assert.Throws<LicenseException>(() => create());
			// Runs the finalizers of the half-built controls within this test.
			GC.Collect();
			GC.WaitForPendingFinalizers();
		}

		[Fact]
		public void GorgyClockDrawsTheTimeItIsGiven()
		{
			using (var clock = new ClockUnderTest { Size = new Size(400, 200), ShowDate = false, MultiColorDisplay = false, ForeColor = Color.Red })
			{
				int lit1111 = CountColor(clock.Draw(new DateTime(2026, 1, 1, 11, 11, 0)), Color.Red);
				int lit0808 = CountColor(clock.Draw(new DateTime(2026, 1, 1, 8, 8, 0)), Color.Red);
				Assert.True(lit0808 > lit1111, "an 8 lights more dots than a 1");
			}
		}

		[Fact]
		public void GorgyClockShowsTheDayAndMonthNamesFromTheStart()
		{
			using (var clock = new ClockUnderTest { Size = new Size(800, 400) })
			{
				DateTime now = clock.Time;
				// Counts the names loaded at construction, which must match the count after they
				// are loaded again.
				int first = CountColor(clock.Draw(now), Color.DarkOrange);
				clock.ShowDate = true; // loads the names again
				Assert.Equal(CountColor(clock.Draw(now), Color.DarkOrange), first);
			}
		}

		[Fact]
		public void HlsColorRoundTripsAndDarkens()
		{
			var h = new HLSRGB(Color.FromArgb(200, 40, 40));
			Assert.Equal(Color.FromArgb(200, 40, 40).ToArgb(), h.Color.ToArgb());
			float before = h.Luminance;
			h.DarkenColor(0.5f);
			Assert.True(h.Luminance < before);
			// Darkening keeps the hue, so red stays above green.
			Assert.True(h.Color.R > h.Color.G);
		}

		[Fact]
		public void GdiCacheHandsOutOneBrushPerColor()
		{
			Brush a = GDICache.Instance.GetSolidBrush(Color.Teal);
			Assert.Same(a, GDICache.Instance.GetSolidBrush(Color.Teal));
			Assert.NotSame(a, GDICache.Instance.GetSolidBrush(Color.Olive));
		}
	}
}
