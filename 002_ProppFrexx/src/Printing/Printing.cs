/*
 * Prints, or shows in a print preview, a WinForms control that implements the DevExpress
 * IPrintable interface; controls that don't implement it are ignored. The public overloads fill in
 * defaults (no dialog, portrait, no header or footer) and pass on to one private Print or
 * ShowPrintPreview method. Each call builds its own PrintingSystem and PrintableComponentLink and
 * copies the printing system's page settings onto the link with ApplyPageSettings. It then sets
 * the component, orientation and optional header and footer before the document is created.
 * Exceptions thrown inside these private methods are swallowed, so callers get no error signal.
 */
using System.Windows.Forms;
using System.Drawing.Printing;
using DevExpress.XtraPrinting.Preview;
using DevExpress.XtraPrinting;
using DevExpress.LookAndFeel;

namespace ProppFrexx.Printing
{
  public static class PrintManager
  {
    /// <summary>
    /// With no flags the control is printed at once, without a print dialog, in portrait and with
    /// the link's own header and footer.
    /// </summary>
    public static void Print( Control control )
    {
      if ( control is IPrintable )
      {
        Print( ( IPrintable ) control, false, false, null, null );
      }
    }
    public static void Print( Control control, bool showDialog )
    {
      if ( control is IPrintable )
      {
        Print( ( IPrintable ) control, showDialog, false, null, null );
      }
    }
    public static void Print( Control control, bool showDialog, bool landscape )
    {
      if ( control is IPrintable )
      {
        Print( ( IPrintable ) control, showDialog, landscape, null, null );
      }
    }
    public static void Print( Control control, bool showDialog, bool landscape, string[] header, string[] footer )
    {
      if ( control is IPrintable )
      {
        Print( ( IPrintable ) control, showDialog, landscape, header, footer );
      }
    }
    /// <summary>
    /// The public overloads reach this only through an "is IPrintable" test, which is false for
    /// null, so the null guard matters only for direct calls within the class.
    /// </summary>
    private static void Print( IPrintable component, bool showDialog, bool landscape, string[] header, string[] footer )
    {
      if ( component == null )
      {
        return;
      }
      try
      {
        using ( PrintingSystem ps = new PrintingSystem() )
        {
          PrintableComponentLink link = new PrintableComponentLink( ps );
          // ApplyPageSettings also sets Landscape, so it must run before the caller's landscape
          // flag is applied; swapping the two steps would make that parameter have no effect.
          ApplyPageSettings( link, ps );
          link.Component = component;
          link.Landscape = landscape;
          // Header and footer are replaced independently: passing only a footer leaves the link's
          // existing header as it was. Clear followed by AddRange replaces the content rather than
          // adding to it, and each block has its own catch, so a failure in the header doesn't
          // stop the footer.
          if ( (header != null) || (footer != null) )
          {
            PageHeaderFooter phf = link.PageHeaderFooter as PageHeaderFooter;
            if ( header != null )
            {
              try
              {
                phf.Header.Content.Clear();
                phf.Header.Content.AddRange( header );
              }
              catch { }
            }
            if ( footer != null )
            {
              try
              {
                phf.Footer.Content.Clear();
                phf.Footer.Content.AddRange( footer );
              }
              catch { }
            }
          }
          // The document is built from the component before the link is added to the printing
          // system. Print then sends it without asking, while PrintDlg lets the user pick printer
          // options first.
          link.CreateDocument();
          ps.Links.Add( link );
          if ( !showDialog )
          {
            ps.Print();
          }
          else
          {
            ps.PrintDlg();
          }
        }
      }
      catch { }
    }
    public static void ShowPrintPreview( Control control, IWin32Window owner, string documentName )
    {
      if ( control is IPrintable )
      {
        ShowPrintPreview( ( IPrintable ) control, owner, false, false, documentName, null, null );
      }
    }
    public static void ShowPrintPreview( Control control, IWin32Window owner, bool landscape, bool scaleToPage, string documentName )
    {
      if ( control is IPrintable )
      {
        ShowPrintPreview( ( IPrintable ) control, owner, landscape, scaleToPage, documentName, null, null );
      }
    }
    public static void ShowPrintPreview( Control control, IWin32Window owner, bool landscape, bool scaleToPage, string documentName, string[] header, string[] footer )
    {
      if ( control is IPrintable )
      {
        ShowPrintPreview( ( IPrintable ) control, owner, landscape, scaleToPage, documentName, header, footer );
      }
    }
    /// <summary>
    /// Works like Print, but first sets the export defaults offered in the preview, then shows a
    /// modal preview form instead of printing.
    /// </summary>
    private static void ShowPrintPreview( IPrintable component, IWin32Window owner, bool landscape, bool scaleToPage, string documentName, string[] header, string[] footer )
    {
      if ( component == null )
      {
        return;
      }
      try
      {
        using ( PrintingSystem ps = new PrintingSystem() )
        {
          PrintableComponentLink link = new PrintableComponentLink( ps );
          ApplyPageSettings( link, ps );
          // Export and send from the preview default to HTML, ask for a path with a save dialog
          // and show the format options first; documentName supplies the default file name and the
          // titles below.
          ps.ExportOptions.PrintPreview.ActionAfterExport = ActionAfterExport.None;
          ps.ExportOptions.PrintPreview.DefaultExportFormat = PrintingSystemCommand.ExportHtm;
          ps.ExportOptions.PrintPreview.DefaultSendFormat = PrintingSystemCommand.ExportHtm;
          ps.ExportOptions.PrintPreview.DefaultFileName = documentName;
          ps.ExportOptions.PrintPreview.SaveMode = SaveMode.UsingSaveFileDialog;
          ps.ExportOptions.PrintPreview.ShowOptionsBeforeExport = true;
          ps.ExportOptions.Image.Format = DevExpress.Drawing.DXImageFormat.Jpeg;
          ps.ExportOptions.Pdf.Compressed = true;
          ps.ExportOptions.Pdf.ImageQuality = PdfJpegImageQuality.High;
          ps.ExportOptions.Pdf.NeverEmbeddedFonts = "Tahoma;Microsoft Sans Serif;Arial;Verdana;Symbol;Wingdings;Wingdings 2;Wingdings 3";
          ps.ExportOptions.Pdf.DocumentOptions.Application = "ProppFrexx Tagger";
          ps.ExportOptions.Pdf.DocumentOptions.Title = documentName;
          ps.ExportOptions.Csv.QuoteStringsWithSeparators = true;
          ps.ExportOptions.Csv.Encoding = System.Text.Encoding.UTF8;
          // The CSV separator follows the current culture's list separator, so the exported file
          // matches the user's regional settings, for example a semicolon where the comma is the
          // decimal mark.
          ps.ExportOptions.Csv.Separator = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
          ps.ExportOptions.Html.ExportMode = HtmlExportMode.SingleFile;
          ps.ExportOptions.Html.EmbedImagesInHTML = true;
          ps.ExportOptions.Html.CharacterSet = "utf-8";
          ps.ExportOptions.Html.RemoveSecondarySymbols = false;
          ps.ExportOptions.Html.Title = documentName;
          ps.ExportOptions.Mht.ExportMode = HtmlExportMode.SingleFile;
          ps.ExportOptions.Mht.CharacterSet = "utf-8";
          ps.ExportOptions.Mht.RemoveSecondarySymbols = false;
          ps.ExportOptions.Mht.Title = documentName;
          ps.ExportOptions.Xls.ExportMode = XlsExportMode.SingleFile;
          ps.ExportOptions.Xls.ShowGridLines = true;
          ps.ExportOptions.Xls.SheetName = "ProppFrexx Tagger";
          ps.ExportOptions.Xlsx.ShowGridLines = true;
          ps.ExportOptions.Xlsx.SheetName = "ProppFrexx Tagger";
          ps.ExportOptions.Rtf.ExportMode = RtfExportMode.SingleFile;
          // These calls make the listed export and send commands visible in the preview.
          ps.SetCommandVisibility( PrintingSystemCommand.ExportRtf, CommandVisibility.All );
          ps.SetCommandVisibility( PrintingSystemCommand.SendFile, CommandVisibility.All );
          ps.SetCommandVisibility( PrintingSystemCommand.ExportXls, CommandVisibility.All );
          ps.SetCommandVisibility( PrintingSystemCommand.ExportXlsx, CommandVisibility.All );
          ps.SetCommandVisibility( PrintingSystemCommand.ExportCsv, CommandVisibility.All );
          ps.SetCommandVisibility( PrintingSystemCommand.ExportTxt, CommandVisibility.All );
          ps.SetCommandVisibility( PrintingSystemCommand.ExportFile, CommandVisibility.All );
          ps.SetCommandVisibility( PrintingSystemCommand.SendRtf, CommandVisibility.All );
          ps.SetCommandVisibility( PrintingSystemCommand.ClosePreview, CommandVisibility.All );
          ps.SetCommandVisibility( PrintingSystemCommand.SendTxt, CommandVisibility.All );
          ps.SetCommandVisibility( PrintingSystemCommand.SendGraphic, CommandVisibility.All );
          ps.SetCommandVisibility( PrintingSystemCommand.SendXlsx, CommandVisibility.All );
          ps.SetCommandVisibility( PrintingSystemCommand.SendCsv, CommandVisibility.All );
          link.Component = component;
          link.Landscape = landscape;
          if ( (header != null) || (footer != null) )
          {
            PageHeaderFooter phf = link.PageHeaderFooter as PageHeaderFooter;
            if ( header != null )
            {
              try
              {
                phf.Header.Content.Clear();
                phf.Header.Content.AddRange( header );
              }
              catch { }
            }
            if ( footer != null )
            {
              try
              {
                phf.Footer.Content.Clear();
                phf.Footer.Content.AddRange( footer );
              }
              catch { }
            }
          }
          // Unlike Print, the printing system is passed to CreateDocument explicitly.
          link.CreateDocument( ps );
          ps.Links.Add( link );
          // With scaleToPage set, AutoFitToPagesWidth = 1 shrinks the content to fit one page
          // across; this is skipped when no document was produced.
          if ( ( scaleToPage ) && ( ps.Document != null ) )
          {
            ps.Document.AutoFitToPagesWidth = 1;
          }

          // The preview form is modal and is disposed when it closes, before the outer using
          // disposes the printing system it refers to. Its look and feel is built from the owner
          // window.
          using ( PrintPreviewRibbonFormEx printPreviewRibbonForm = new PrintPreviewRibbonFormEx() )
          {
            printPreviewRibbonForm.Text = "ProppFrexx Tagger - " + documentName;
            printPreviewRibbonForm.PrintingSystem = ps;
            printPreviewRibbonForm.ShowDialog( new UserLookAndFeel( owner ) );
          }
        }
      }
      catch { }
    }
    /// <summary>
    /// Copies paper kind, paper name, orientation and margins from the printing system's page
    /// settings onto the link. A custom paper size is copied only when the kind is Custom and both
    /// width and height are non-zero; for example, Custom with a width of 0 leaves the link's
    /// custom size unchanged.
    /// </summary>
    private static void ApplyPageSettings( PrintableComponentLink link, PrintingSystem ps )
    {
      link.PaperKind = ps.PageSettings.PaperKind;
      if ( ( ps.PageSettings.PaperKind == DevExpress.Drawing.Printing.DXPaperKind.Custom ) && ( ps.PageSettings.PageSettings.PaperSize.Width != 0 ) && ( ps.PageSettings.PageSettings.PaperSize.Height != 0 ) )
      {
        link.CustomPaperSize = new System.Drawing.Size( ps.PageSettings.PageSettings.PaperSize.Width, ps.PageSettings.PageSettings.PaperSize.Height );
      }
      link.PaperName = ps.PageSettings.PaperName;
      link.Landscape = ps.Landscape;
      link.Margins = ps.PageMargins;
    }
  }
}
