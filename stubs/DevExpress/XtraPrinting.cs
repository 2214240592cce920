// Stand-in for DevExpress printing (not served here): the links' components become pages of text rows (tree lists, text
// boxes) or their picture, shown in a plain preview window or sent to the printer, see README.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Text;
using System.Windows.Forms;
using DevExpress.Drawing;
using DevExpress.Drawing.Printing;
using DevExpress.LookAndFeel;

namespace DevExpress.XtraPrinting
{
	public enum PrintingSystemCommand { None, ExportHtm, ExportRtf, ExportXls, ExportXlsx, ExportCsv, ExportTxt, ExportFile, SendFile, SendRtf, SendTxt, SendGraphic, SendXlsx, SendCsv, ClosePreview }
	[Flags] public enum CommandVisibility { None = 0, Toolbar = 1, Menu = 2, All = 3 }
	public enum HtmlExportMode { SingleFile }
	public enum XlsExportMode { SingleFile }
	public enum RtfExportMode { SingleFile }
	public enum PdfJpegImageQuality { Low, High }
	public enum ActionAfterExport { None, Open }
	public enum SaveMode { UsingSaveFileDialog }

	public interface IPrintable { }

	public class PrintPreviewExportOptions
	{
		public ActionAfterExport ActionAfterExport { get; set; }
		public PrintingSystemCommand DefaultExportFormat { get; set; }
		public PrintingSystemCommand DefaultSendFormat { get; set; }
		public string DefaultFileName { get; set; }
		public SaveMode SaveMode { get; set; }
		public bool ShowOptionsBeforeExport { get; set; }
	}
	public class ImageExportOptions { public DXImageFormat Format { get; set; } }
	public class PdfDocumentOptions { public string Application { get; set; } public string Title { get; set; } }
	public class PdfExportOptions
	{
		public bool Compressed { get; set; }
		public PdfJpegImageQuality ImageQuality { get; set; }
		public string NeverEmbeddedFonts { get; set; }
		public PdfDocumentOptions DocumentOptions { get; } = new PdfDocumentOptions();
	}
	public class CsvExportOptions
	{
		public bool QuoteStringsWithSeparators { get; set; }
		public Encoding Encoding { get; set; }
		public string Separator { get; set; }
	}
	public class HtmlExportOptions
	{
		public HtmlExportMode ExportMode { get; set; }
		public bool EmbedImagesInHTML { get; set; }
		public string CharacterSet { get; set; }
		public bool RemoveSecondarySymbols { get; set; }
		public string Title { get; set; }
	}
	public class XlsExportOptions
	{
		public XlsExportMode ExportMode { get; set; }
		public bool ShowGridLines { get; set; }
		public string SheetName { get; set; }
	}
	public class RtfExportOptions { public RtfExportMode ExportMode { get; set; } }
	public class ExportOptions
	{
		public PrintPreviewExportOptions PrintPreview { get; } = new PrintPreviewExportOptions();
		public ImageExportOptions Image { get; } = new ImageExportOptions();
		public PdfExportOptions Pdf { get; } = new PdfExportOptions();
		public CsvExportOptions Csv { get; } = new CsvExportOptions();
		public HtmlExportOptions Html { get; } = new HtmlExportOptions();
		public HtmlExportOptions Mht { get; } = new HtmlExportOptions();
		public XlsExportOptions Xls { get; } = new XlsExportOptions();
		public XlsExportOptions Xlsx { get; } = new XlsExportOptions();
		public RtfExportOptions Rtf { get; } = new RtfExportOptions();
	}

	public class XtraPageSettings
	{
		public DXPaperKind PaperKind { get; set; } = DXPaperKind.A4;
		public string PaperName { get; set; }
		public PageSettings PageSettings { get; } = new PageSettings();
	}

	public class PrintingDocument { public int AutoFitToPagesWidth { get; set; } }

	public class PrintingSystem : Component
	{
		public ExportOptions ExportOptions { get; } = new ExportOptions();
		public XtraPageSettings PageSettings { get; } = new XtraPageSettings();
		public bool Landscape { get; set; }
		public Margins PageMargins { get; set; } = new Margins();
		public PrintingDocument Document { get; } = new PrintingDocument();
		public Collection<PrintableComponentLink> Links { get; } = new Collection<PrintableComponentLink>();
		/// <summary>
		/// Does nothing in this stub, unlike DevExpress, where it shows or hides the given command
		/// in the preview's toolbar and menu.
		/// </summary>
		public void SetCommandVisibility(PrintingSystemCommand command, CommandVisibility visibility) { }
		/// <summary>
		/// Unlike DevExpress, which prints the document already created, this lays out the links'
		/// components as they are at the time of the call, ignoring the paper kind and margins set
		/// here.
		/// </summary>
		public void Print() { using (var doc = Pages.Document(Items(), Wide)) doc.Print(); }
		public void PrintDlg() { using (var dlg = new PrintDialog { Document = Pages.Document(Items(), Wide) }) if (dlg.ShowDialog() == DialogResult.OK) dlg.Document.Print(); }
		internal bool Wide => Links.Any(l => l.Landscape);
		internal List<object> Items()
		{
			var items = new List<object>();
			foreach (var link in Links)
			{
				var hf = link.PageHeaderFooter as PageHeaderFooter;
				items.AddRange(hf.Header.Content);
				items.AddRange(Pages.Of(link.Component as Control));
				items.AddRange(hf.Footer.Content);
			}
			return items;
		}
	}

	// Pages as the printer gets them (A4 at 100 dpi): rows of text and pictures, one after the other.
	internal static class Pages
	{
		internal static IEnumerable<object> Of(Control c)
		{
			if (c is TreeView tv) return Rows(tv.Nodes, "");
			if (c is TextBoxBase tb) return tb.Lines;
			var bmp = new Bitmap(Math.Max(1, c.Width), Math.Max(1, c.Height));
			c.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
			return new object[] { bmp };
		}
		static IEnumerable<object> Rows(TreeNodeCollection nodes, string indent)
		{
			foreach (TreeNode n in nodes)
			{
				yield return indent + ((n.Tag as XtraTreeList.Nodes.TreeListNode)?.RowText ?? n.Text);
				foreach (var r in Rows(n.Nodes, indent + "    ")) yield return r;
			}
		}
		static int Paint(Graphics g, Rectangle area, IList<object> items, int next)
		{
			using (var font = new Font(FontFamily.GenericSansSerif, 9f))
				for (int y = area.Top; next < items.Count; next++)
				{
					var img = items[next] as Image;
					int w = img == null ? area.Width : Math.Min(area.Width, img.Width), h = img == null ? font.Height : img.Height * w / img.Width;
					if (y + h > area.Bottom && y > area.Top) break;
					if (img != null) g.DrawImage(img, area.Left, y, w, h);
					else g.DrawString(items[next]?.ToString(), font, Brushes.Black, area.Left, y);
					y += h;
				}
			return next;
		}
		internal static PrintDocument Document(IList<object> items, bool landscape)
		{
			var doc = new PrintDocument();
			int next = 0;
			doc.DefaultPageSettings.Landscape = landscape;
			doc.PrintPage += (s, e) => { next = Paint(e.Graphics, e.MarginBounds, items, next); e.HasMorePages = next < items.Count; };
			return doc;
		}
		internal static void Show(Form form, IList<object> items, bool landscape, IWin32Window owner)
		{
			var list = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, FlowDirection = FlowDirection.TopDown, WrapContents = false, BackColor = Color.Gray };
			Size a4 = landscape ? new Size(1169, 827) : new Size(827, 1169);
			int next = 0;
			do
			{
				var page = new Bitmap(a4.Width, a4.Height);
				using (var g = Graphics.FromImage(page)) { g.Clear(Color.White); next = Paint(g, new Rectangle(60, 60, a4.Width - 120, a4.Height - 120), items, next); }
				list.Controls.Add(new PictureBox { Image = page, Size = page.Size });
			} while (next < items.Count);
			form.Size = new Size(a4.Width + 60, 700);
			form.Controls.Add(list);
			form.ShowDialog(owner);
		}
	}

	public class PageArea { public List<string> Content { get; } = new List<string>(); }

	public class PageHeaderFooter
	{
		public PageArea Header { get; } = new PageArea();
		public PageArea Footer { get; } = new PageArea();
	}

	public class PrintableComponentLink : Component
	{
		/// <summary>
		/// The printing system argument is ignored here; in DevExpress the link takes it as its
		/// PrintingSystem.
		/// </summary>
		public PrintableComponentLink(PrintingSystem ps) { }
		public IPrintable Component { get; set; }
		public bool Landscape { get; set; }
		public object PageHeaderFooter { get; set; } = new PageHeaderFooter();
		public DXPaperKind PaperKind { get; set; }
		public Size CustomPaperSize { get; set; }
		public string PaperName { get; set; }
		public Margins Margins { get; set; }
		/// <summary>
		/// Empty in this stub, unlike DevExpress, where it builds the link's document from its
		/// component; here pages are built only when printing or previewing.
		/// </summary>
		public void CreateDocument() { }
		public void CreateDocument(PrintingSystem ps) { }
	}
}

namespace DevExpress.XtraPrinting.Preview
{
	public class PrintPreviewRibbonFormEx : Form
	{
		public XtraPrinting.PrintingSystem PrintingSystem { get; set; }
		/// <summary>
		/// The look and feel argument is ignored here, unlike DevExpress, which applies it to the
		/// preview form.
		/// </summary>
		public DialogResult ShowDialog(UserLookAndFeel lookAndFeel) { XtraPrinting.Pages.Show(this, PrintingSystem.Items(), PrintingSystem.Wide, null); return DialogResult; }
	}
}
