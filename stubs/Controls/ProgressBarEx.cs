// Stand-in for ProgressBarEx and its painters (not served here): a plain Windows Forms progress bar; painters keep their settings.
using System.Drawing;
using System.Windows.Forms;

namespace ProppFrexx.UI
{
	public enum ProgressType { Standard }
	public enum GlossStyle { Entire, TaperedEnds }

	public interface IGlossPainter { }
	public interface IBorderPainter { }
	public interface IBackgroundPainter { }
	public interface IProgressPainter { }

	public class ProgressBarEx : ProgressBar
	{
		public IBackgroundPainter BackgroundPainter { get; set; }
		public IBorderPainter BorderPainter { get; set; }
		public IProgressPainter ProgressPainter { get; set; }
		public ProgressType ProgressType { get; set; }
		public int MarqueePercentage { get; set; }
		public int MarqueeSpeed { get => MarqueeAnimationSpeed; set => MarqueeAnimationSpeed = value; }
		public int MarqueeStep { get; set; }
		public int ProgressPadding { get; set; }
		public bool ShowPercentage { get; set; }

		public void StartAnimation() => Style = ProgressBarStyle.Marquee;
		public void StopAnimation() => Style = ProgressBarStyle.Continuous;
	}

	public class PlainProgressPainter : IProgressPainter
	{
		public Color Color { get; set; }
		public Color LeadingEdge { get; set; }
		public IGlossPainter GlossPainter { get; set; }
		public IBorderPainter ProgressBorderPainter { get; set; }
	}

	public class StripedProgressPainter : IProgressPainter
	{
		public bool Animating { get; set; }
		public int AnimationSpeed { get; set; }
		public Color BaseColor { get; set; }
		public Color StripeColor { get; set; }
		public int StripeSpacing { get; set; }
		public IGlossPainter GlossPainter { get; set; }
		public IBorderPainter ProgressBorderPainter { get; set; }
	}

	public class RoundGlossPainter : IGlossPainter
	{
		public int AlphaHigh { get; set; }
		public int AlphaLow { get; set; }
		public Color Color { get; set; }
		public GlossStyle Style { get; set; }
		public IGlossPainter Successor { get; set; }
		public int TaperHeight { get; set; }
	}

	public class GradientGlossPainter : IGlossPainter
	{
		public int AlphaHigh { get; set; }
		public int AlphaLow { get; set; }
		public float Angle { get; set; }
		public Color Color { get; set; }
		public int PercentageCovered { get; set; }
		public GlossStyle Style { get; set; }
		public IGlossPainter Successor { get; set; }
	}

	public class PlainBorderPainter : IBorderPainter
	{
		public enum PlainBorderStyle { Default }
		public Color Color { get; set; }
		public bool RoundedCorners { get; set; }
		public PlainBorderStyle Style { get; set; }
	}

	public class PlainBackgroundPainter : IBackgroundPainter
	{
		public Color Color { get; set; }
		public IGlossPainter GlossPainter { get; set; }
	}
}
