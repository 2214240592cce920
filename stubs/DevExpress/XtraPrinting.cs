// Stand-in for DevExpress printing (not served here): settings are held, printing and preview do nothing, see README.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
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
		public void SetCommandVisibility(PrintingSystemCommand command, CommandVisibility visibility) { }
		public void Print() { }
		public void PrintDlg() { }
	}

	public class PageArea { public List<string> Content { get; } = new List<string>(); }

	public class PageHeaderFooter
	{
		public PageArea Header { get; } = new PageArea();
		public PageArea Footer { get; } = new PageArea();
	}

	public class PrintableComponentLink : Component
	{
		public PrintableComponentLink(PrintingSystem ps) { }
		public IPrintable Component { get; set; }
		public bool Landscape { get; set; }
		public object PageHeaderFooter { get; set; } = new PageHeaderFooter();
		public DXPaperKind PaperKind { get; set; }
		public Size CustomPaperSize { get; set; }
		public string PaperName { get; set; }
		public Margins Margins { get; set; }
		public void CreateDocument() { }
		public void CreateDocument(PrintingSystem ps) { }
	}
}

namespace DevExpress.XtraPrinting.Preview
{
	public class PrintPreviewRibbonFormEx : Form
	{
		public XtraPrinting.PrintingSystem PrintingSystem { get; set; }
		public DialogResult ShowDialog(UserLookAndFeel lookAndFeel) => DialogResult.None;
	}
}
