using System.Drawing;
using System.Windows.Forms;

namespace ProppFrexx
{
	// Shows a picture at a screen point, at most 450 pixels high; a click, a key or leaving it closes it.
	public class ImageView : Form
	{
		public ImageView(Point location, Image image)
		{
			FormBorderStyle = FormBorderStyle.None;
			StartPosition = FormStartPosition.Manual;
			ShowInTaskbar = false;
			// The form sees key presses first, so any key closes it.
			KeyPreview = true;
			Location = location;
			int h = image.Height > 450 ? 450 : image.Height;
			// Height is capped at 450 and width scales to keep the aspect ratio: 900x600 becomes
			// 675x450. An image of height 0 throws here.
			ClientSize = new Size(image.Width * h / image.Height, h);
			PictureBox box = new PictureBox { Image = image, SizeMode = PictureBoxSizeMode.Zoom, Dock = DockStyle.Fill };
			box.Click += delegate { Close(); };
			Controls.Add(box);
			KeyDown += delegate { Close(); };
			// Activating any other window closes the view.
			Deactivate += delegate { Close(); };
		}
	}
}
