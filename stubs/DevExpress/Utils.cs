// Stand-in for DevExpress WinForms (not served here): plain Windows Forms replacement, see README.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Forms;
using DevExpress.LookAndFeel;

namespace DevExpress.Utils
{
	public enum DefaultBoolean { True, False, Default }
	public enum HorzAlignment { Default, Center, Far }
	public enum VertAlignment { Default, Top, Center, Bottom }
	public enum WordWrap { Default, Wrap, NoWrap }
	public enum Trimming { Default, EllipsisPath }
	public enum FormatType { None, Numeric, DateTime, Custom }
	public enum ToolTipType { Default, SuperTip }
	public enum ToolTipAnchor { Default, Cursor, Object }

	public class TextOptions
	{
		public HorzAlignment HAlignment { get; set; }
		public VertAlignment VAlignment { get; set; }
		public WordWrap WordWrap { get; set; }
		public Trimming Trimming { get; set; }
	}

	public class AppearanceOptions
	{
		public bool UseForeColor { get; set; }
		public bool UseBackColor { get; set; }
		public bool UseFont { get; set; }
		public bool UseTextOptions { get; set; }
		public bool UseImage { get; set; }
	}

	// Looks only: the values are held; controls that own one apply colours and font on change.
	public class AppearanceObject
	{
		Color backColor, foreColor; Font font;
		public static Font DefaultFont { get; set; } = Control.DefaultFont;
		public event EventHandler Changed;
		public Color BackColor { get => backColor; set { backColor = value; Options.UseBackColor = true; Changed?.Invoke(this, EventArgs.Empty); } }
		public Color ForeColor { get => foreColor; set { foreColor = value; Options.UseForeColor = true; Changed?.Invoke(this, EventArgs.Empty); } }
		public Color BorderColor { get; set; }
		public Font Font { get => font; set { font = value; Options.UseFont = true; Changed?.Invoke(this, EventArgs.Empty); } }
		public Image Image { get; set; }
		public AppearanceOptions Options { get; } = new AppearanceOptions();
		public TextOptions TextOptions { get; } = new TextOptions();
		internal void Apply(Control c)
		{
			if (Options.UseForeColor && !foreColor.IsEmpty) c.ForeColor = foreColor;
			if (Options.UseBackColor && !backColor.IsEmpty) c.BackColor = backColor;
			if (Options.UseFont && font != null) c.Font = font;
		}
		internal void Bind(Control c) => Changed += (s, e) => Apply(c);
	}

	public class SerializableAppearanceObject : AppearanceObject { }

	public class KeyShortcut
	{
		public KeyShortcut(Keys key) { Key = key; }
		public Keys Key { get; }
	}

	public class ToolTipItem
	{
		public string Text { get; set; }
		public int LeftIndent { get; set; }
		public Image Image { get; set; }
		public AppearanceObject Appearance { get; } = new AppearanceObject();
		public ToolTipItemImageOptions ImageOptions { get; } = new ToolTipItemImageOptions();
	}

	public class ToolTipItemImageOptions { public Image Image { get; set; } }
	public class ToolTipTitleItem : ToolTipItem { }

	public class SuperToolTip
	{
		public List<ToolTipItem> Items { get; } = new List<ToolTipItem>();
		public UserLookAndFeel LookAndFeel { get; set; }
	}

	public class ToolTipControllerShowEventArgs : EventArgs
	{
		public SuperToolTip SuperTip { get; set; }
		public string ToolTip { get; set; }
		public string Title { get; set; }
	}

	// Tool tips are not shown; no control has one registered here.
	public class ToolTipController : Component
	{
		static ToolTipController defaultController;
		public ToolTipController() { }
		public ToolTipController(IContainer container) { container?.Add(this); }
		public static ToolTipController DefaultController => defaultController ?? (defaultController = new ToolTipController());
		public bool Active { get; set; } = true;
		public SuperToolTip SuperTooltip { get; } = new SuperToolTip();
		public ToolTipType ToolTipType { get; set; }
		protected virtual void UpdateSuperTip(ToolTipControllerShowEventArgs eShow) { }
		public string GetToolTip(Control c) => null;
		public string GetTitle(Control c) => null;
		public SuperToolTip GetSuperTip(Control c) => null;
	}

	public class DefaultToolTipController : Component
	{
		public DefaultToolTipController() { }
		public DefaultToolTipController(IContainer container) { container?.Add(this); }
		/// <summary>
		/// Does nothing here; in DevExpress it lets the control's tool tips use HTML tags.
		/// </summary>
		public void SetAllowHtmlText(Control control, DefaultBoolean value) { }
		public ToolTipController DefaultController => ToolTipController.DefaultController;
	}

	public class LayoutAllowEventArgs : EventArgs
	{
		public LayoutAllowEventArgs(string previousVersion) { PreviousVersion = previousVersion; }
		public string PreviousVersion { get; }
		public bool Allow { get; set; } = true;
	}
	public delegate void LayoutAllowEventHandler(object sender, LayoutAllowEventArgs e);

	public class LayoutUpgradeEventArgs : EventArgs
	{
		public LayoutUpgradeEventArgs(string previousVersion) { PreviousVersion = previousVersion; }
		public string PreviousVersion { get; }
	}
	public delegate void LayoutUpgradeEventHandler(object sender, LayoutUpgradeEventArgs e);

	public class ImageCollectionImages : List<Image>
	{
		readonly Dictionary<int, string> keys = new Dictionary<int, string>();
		public void SetKeyName(int index, string name) => keys[index] = name;
		public Image this[string key] { get { foreach (var k in keys) if (k.Value == key && k.Key < Count) return base[k.Key]; return null; } }
	}

	// The images of a collection, as stored in a resource: whatever image data the entry holds is read.
	[Serializable]
	public class ImageCollectionStreamer : ISerializable
	{
		internal readonly List<Image> Images = new List<Image>();
		public ImageCollectionStreamer() { }
		protected ImageCollectionStreamer(SerializationInfo info, StreamingContext context)
		{
			foreach (SerializationEntry e in info)
			{
				if (e.Value is Image img) Images.Add(img);
				else if (e.Value is byte[] data && data.Length > 0)
					try { Images.Add(Image.FromStream(new MemoryStream(data))); } catch (ArgumentException) { }
			}
		}
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			for (int i = 0; i < Images.Count; i++)
			{
				var ms = new MemoryStream();
				Images[i].Save(ms, System.Drawing.Imaging.ImageFormat.Png);
				info.AddValue("Image" + i, ms.ToArray());
			}
		}
	}

	public class ImageCollection : Component, ISupportInitialize
	{
		ImageList list;
		public ImageCollection() { }
		public ImageCollection(IContainer container) { container?.Add(this); }
		public ImageCollectionImages Images { get; } = new ImageCollectionImages();
		ImageCollectionStreamer stream;
		Size imageSize = new Size(16, 16);
		// A stored strip is cut into images of ImageSize, whichever of the two is set first.
		public Size ImageSize { get => imageSize; set { imageSize = value; Cut(); } }
		public ImageCollectionStreamer ImageStream
		{
			get { var s = new ImageCollectionStreamer(); s.Images.AddRange(Images); return s; }
			set { stream = value; Cut(); }
		}
		void Cut()
		{
			if (stream == null) return;
			Images.Clear();
			int w = imageSize.Width;
			foreach (var img in stream.Images)
			{
				if (w > 0 && img.Width > w && img.Width % w == 0)
					for (int x = 0; x < img.Width; x += w) Images.Add(((Bitmap)img).Clone(new Rectangle(x, 0, w, Math.Min(imageSize.Height, img.Height)), img.PixelFormat));
				else Images.Add(img);
			}
		}
		public void BeginInit() { }
		public void EndInit() { }
		// A Windows Forms image list holding the same images, for controls that take one.
		internal ImageList ImageList
		{
			get
			{
				if (list == null || list.Images.Count != Images.Count)
				{
					list = new ImageList { ImageSize = ImageSize, ColorDepth = ColorDepth.Depth32Bit };
					foreach (var img in Images) list.Images.Add(img);
				}
				return list;
			}
		}
		internal static ImageList ListOf(object images) => images as ImageList ?? (images as ImageCollection)?.ImageList;
		internal static Image Get(object images, int index)
		{
			if (index < 0) return null;
			if (images is ImageCollection c) return index < c.Images.Count ? c.Images[index] : null;
			if (images is ImageList l) return index < l.Images.Count ? l.Images[index] : null;
			return null;
		}
	}
}

namespace DevExpress.Utils.Controls
{
	public class PanelBase : Panel { }
}

namespace DevExpress.Utils.Drawing
{
	public enum ObjectState { Normal }
}

namespace DevExpress.Utils.Menu
{
	public class DXMenuItem { }
}

namespace DevExpress.LookAndFeel
{
	// Skins and styles: the names are held, nothing changes on screen.
	public class UserLookAndFeel
	{
		public UserLookAndFeel(object owner) { }
		public static UserLookAndFeel Default { get; } = new UserLookAndFeel(null);
		public string SkinName { get; set; } = "DevExpress Style";
		/// <summary>
		/// Always this object's own SkinName here, whatever UseDefaultLookAndFeel says; DevExpress
		/// reports the default look and feel's skin while that flag is set.
		/// </summary>
		public string ActiveSkinName => SkinName;
		public bool UseDefaultLookAndFeel { get; set; } = true;
		public event EventHandler StyleChanged;
		public void SetSkinStyle(string skinName) { SkinName = skinName; StyleChanged?.Invoke(this, EventArgs.Empty); }
	}

	public class DefaultLookAndFeel : Component
	{
		public DefaultLookAndFeel() { }
		public DefaultLookAndFeel(IContainer container) { container?.Add(this); }
		public UserLookAndFeel LookAndFeel => UserLookAndFeel.Default;
	}
}

namespace DevExpress.Skins
{
	public class Skin
	{
		/// <summary>
		/// Colours come back unchanged here, where DevExpress maps them to the current skin's
		/// colours.
		/// </summary>
		public Color TranslateColor(Color color) => color;
	}

	public static class CommonSkins
	{
		public static Skin GetSkin(object provider) => new Skin();
	}

	public static class SkinManager
	{
		/// <summary>
		/// Both do nothing here; in DevExpress they let forms and MDI forms draw their title bar
		/// and border with the skin.
		/// </summary>
		public static void EnableFormSkins() { }
		public static void EnableMdiFormSkins() { }
	}
}

namespace DevExpress.UserSkins
{
	public static class BonusSkins
	{
		/// <summary>
		/// Registers nothing here, so a skin name from the bonus set is only held by
		/// UserLookAndFeel; DevExpress makes those skins available.
		/// </summary>
		public static void Register() { }
	}
}

namespace DevExpress.Drawing
{
	public enum DXImageFormat { Jpeg }
}

namespace DevExpress.Drawing.Printing
{
	public enum DXPaperKind { Custom = 0, A4 = 9 }
}

namespace DevExpress.Data
{
	public enum ColumnSortOrder { None, Ascending, Descending }
}

namespace DevExpress.Data.Access
{
	public class ComplexPropertyDescriptor { }
}
