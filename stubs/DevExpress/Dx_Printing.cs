// Stand-in for the DevExpress XtraPrinting part of the WinForms suite, which no registry serves.
// A printing system holds links to grids; it writes their shown columns and rows as HTML
// directly, as XLSX through DocumentFormat.OpenXml and as PDF through PDFsharp, and prints them
// through System.Drawing.Printing; where no printer is installed it prints to a PDF file in the
// user's documents folder. Only the members ServiceTool uses are here.
using System; using System.Collections; using System.Collections.Generic; using System.ComponentModel; using System.Drawing; using System.Drawing.Printing; using System.IO; using System.Linq; using System.Net; using System.Text; using System.Windows.Forms;
using DevExpress.XtraGrid; using DevExpress.XtraGrid.Columns; using DevExpress.XtraGrid.Views.Base;
using DocumentFormat.OpenXml.Packaging; using Workbook = DocumentFormat.OpenXml.Spreadsheet.Workbook; using Sheets = DocumentFormat.OpenXml.Spreadsheet.Sheets; using Sheet = DocumentFormat.OpenXml.Spreadsheet.Sheet; using SheetData = DocumentFormat.OpenXml.Spreadsheet.SheetData; using Row = DocumentFormat.OpenXml.Spreadsheet.Row; using Cell = DocumentFormat.OpenXml.Spreadsheet.Cell; using CellValues = DocumentFormat.OpenXml.Spreadsheet.CellValues; using InlineString = DocumentFormat.OpenXml.Spreadsheet.InlineString; using Text = DocumentFormat.OpenXml.Spreadsheet.Text; using Worksheet = DocumentFormat.OpenXml.Spreadsheet.Worksheet;
using PdfSharp.Drawing; using PdfSharp.Pdf;
namespace DevExpress.XtraPrinting {
  public class LinkCollection : CollectionBase { public int Add(LinkBase link) { return List.Add(link); } public void AddRange(object[] links) { foreach (object link in links) List.Add(link); } }
  public class PrintingDocument { public string Name {get;set;} }
  public class PrintingSystemBase : Component, ISupportInitialize {
    void ISupportInitialize.BeginInit(){} void ISupportInitialize.EndInit(){}
    public LinkCollection Links {get;} = new LinkCollection();
    public PrintingDocument Document {get;} = new PrintingDocument();
    /// <summary>A grid's part of the document: the text of the page it sits on, its column captions and its rows' shown texts.</summary>
    private class Section { public string Heading; public string[] Headers; public List<string[]> Rows = new List<string[]>(); }
    private List<Section> Sections() {
      List<Section> sections = new List<Section>();
      foreach (PrintableComponentLink link in Links.OfType<PrintableComponentLink>()) {
        GridControl grid = link.Component as GridControl; ColumnView view = grid == null ? null : grid.MainView as ColumnView;
        // Links to anything but a GridControl with a column view are skipped, so a tree list or
        // any other printable control gives no section here. DevExpress prints any component that
        // implements its printable interface.
        if (view == null) continue;
        GridColumn[] columns = grid.Table.Shown(); IList rows = grid.Rows();
        Section section = new Section { Heading = grid.Parent != null ? grid.Parent.Text : grid.Name, Headers = columns.Select(c => c.Caption ?? c.FieldName).ToArray() };
        for (int handle = 0; rows != null && handle < rows.Count; handle++) section.Rows.Add(columns.Select(c => view.DisplayText(c, handle)).ToArray());
        sections.Add(section);
      }
      return sections;
    }
    /// <summary>
    /// A bare table of the shown texts, without the styles that DevExpress carries into its HTML
    /// export.
    /// </summary>
    public void ExportToHtml(string path) {
      StringBuilder html = new StringBuilder("<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"><title>" + WebUtility.HtmlEncode(Document.Name) + "</title></head><body>\n<h1>" + WebUtility.HtmlEncode(Document.Name) + "</h1>\n");
      foreach (Section section in Sections()) {
        html.Append("<h2>" + WebUtility.HtmlEncode(section.Heading) + "</h2>\n<table border=\"1\">\n<tr>" + string.Concat(section.Headers.Select(h => "<th>" + WebUtility.HtmlEncode(h) + "</th>")) + "</tr>\n");
        foreach (string[] row in section.Rows) html.Append("<tr>" + string.Concat(row.Select(v => "<td>" + WebUtility.HtmlEncode(v) + "</td>")) + "</tr>\n");
        html.Append("</table>\n");
      }
      File.WriteAllText(path, html.Append("</body></html>\n").ToString(), Encoding.UTF8);
    }
    /// <summary>A worksheet for each grid, its captions in the first row.</summary>
    public void ExportToXlsx(string path) {
      using (SpreadsheetDocument document = SpreadsheetDocument.Create(path, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook)) {
        WorkbookPart workbook = document.AddWorkbookPart(); workbook.Workbook = new Workbook(); Sheets sheets = workbook.Workbook.AppendChild(new Sheets());
        uint id = 1;
        foreach (Section section in Sections()) {
          WorksheetPart sheet = workbook.AddNewPart<WorksheetPart>(); SheetData data = new SheetData();
          // Every cell is written as inline text, numbers and dates included, so the sheet holds
          // no typed values, while DevExpress writes numbers and dates as such.
          foreach (string[] values in new[] { section.Headers }.Concat(section.Rows)) data.AppendChild(new Row(values.Select(v => new Cell { DataType = CellValues.InlineString, InlineString = new InlineString(new Text(v ?? "")) })));
          sheet.Worksheet = new Worksheet(data);
          string name = new string((section.Heading ?? "").Where(c => "[]:*?/\\".IndexOf(c) < 0).ToArray()); if (name.Length == 0) name = "Sheet"; if (name.Length > 31) name = name.Substring(0, 31);
          sheets.AppendChild(new Sheet { Id = workbook.GetIdOfPart(sheet), SheetId = id, Name = id == 1 ? name : name + " " + id }); id++;
        }
      }
    }
    /// <summary>Landscape where the grids' links ask for it.</summary>
    private bool Landscape { get { return Links.OfType<PrintableComponentLink>().Any(link => link.Landscape); } }
    /// <summary>
    /// Only the title and the cells' texts are drawn, with no cell borders, colors or alignment,
    /// unlike DevExpress, which renders the grid as it prints.
    /// </summary>
    public void ExportToPdf(string path) {
      if (Environment.OSVersion.Platform == PlatformID.Unix && PdfSharp.Fonts.GlobalFontSettings.FontResolver == null) PdfSharp.Fonts.GlobalFontSettings.FontResolver = new SystemFontResolver();
      PdfDocument pdf = new PdfDocument(); pdf.Info.Title = Document.Name ?? "";
      SizeF size = Landscape ? new SizeF(842, 595) : new SizeF(595, 842);
      XFont regular = new XFont("Sans", 8), bold = new XFont("Sans", 8, XFontStyle.Bold);
      using (XGraphics measure = XGraphics.CreateMeasureContext(new XSize(size.Width, size.Height), XGraphicsUnit.Point, XPageDirection.Downwards))
      foreach (List<Line> page in Pages(size, (text, strong) => (float)measure.MeasureString(text, strong ? bold : regular).Width)) {
        PdfPage pdfPage = pdf.AddPage(); pdfPage.Width = size.Width; pdfPage.Height = size.Height;
        using (XGraphics graphics = XGraphics.FromPdfPage(pdfPage))
          foreach (Line line in page) foreach (var cell in line.Cells) graphics.DrawString(cell.Item2, line.Bold ? bold : regular, XBrushes.Black, cell.Item1, line.Y);
      }
      pdf.Save(path);
    }
    /// <summary>Prints on the default printer.</summary>
    public void Print() { using (PrintDocument document = PrintDocument()) if (document.PrinterSettings.IsValid) document.Print(); else PrintToFile(); }
    /// <summary>Asks for the printer first.</summary>
    public void PrintDlg() {
      using (PrintDocument document = PrintDocument()) {
        if (!document.PrinterSettings.IsValid) { PrintToFile(); return; }
        using (PrintDialog dialog = new PrintDialog { Document = document }) if (dialog.ShowDialog() == DialogResult.OK) document.Print();
      }
    }
    /// <summary>The file a print goes to where no printer is installed.</summary>
    public string PrintFileName { get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), new string((Document.Name ?? "Print").Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c).ToArray()) + ".pdf"); } }
    private void PrintToFile() { ExportToPdf(PrintFileName); }
    private PrintDocument PrintDocument() {
      PrintDocument document = new PrintDocument { DocumentName = Document.Name ?? "" };
      document.DefaultPageSettings.Landscape = Landscape;
      Font regular = new Font(FontFamily.GenericSansSerif, 7), bold = new Font(FontFamily.GenericSansSerif, 7, FontStyle.Bold);
      document.Disposed += (s, e) => { regular.Dispose(); bold.Dispose(); };
      List<List<Line>> pages = null; int next = 0;
      document.PrintPage += (s, e) => {
        if (pages == null) pages = Pages(new SizeF(e.MarginBounds.Width + 2 * 40, e.MarginBounds.Height + 2 * 40), (text, strong) => e.Graphics.MeasureString(text, strong ? bold : regular).Width);
        if (next < pages.Count) foreach (Line line in pages[next]) foreach (var cell in line.Cells) e.Graphics.DrawString(cell.Item2, line.Bold ? bold : regular, Brushes.Black, cell.Item1, line.Y);
        next++; e.HasMorePages = next < pages.Count;
      };
      return document;
    }
    private class Line { public float Y; public bool Bold; public List<Tuple<float, string>> Cells = new List<Tuple<float, string>>(); }
    /// <summary>
    /// The document's lines laid on pages of the given size: the title, then each grid's heading,
    /// captions and rows. A column is as wide as its widest text; where the columns do not fit,
    /// the narrow ones keep their width and the wide ones share the rest, their texts wrapped.
    /// </summary>
    private List<List<Line>> Pages(SizeF size, Func<string, bool, float> measure) {
      const float margin = 40, height = 12, gap = 6;
      List<List<Line>> pages = new List<List<Line>>(); List<Line> page = null; float y = 0, room = size.Width - 2 * margin;
      Action<bool, float[], string[]> add = (bold, widths, values) => {
        string[][] cells = values.Select((v, i) => Wrap(v ?? "", widths[i] - gap, bold, measure)).ToArray();
        int count = cells.Select(c => c.Length).DefaultIfEmpty(1).Max();
        if (page == null || y + count * height > size.Height - margin) { page = new List<Line>(); pages.Add(page); y = margin; }
        for (int k = 0; k < count; k++, y += height) {
          Line line = new Line { Y = y, Bold = bold }; float x = margin;
          for (int i = 0; i < cells.Length; x += widths[i], i++) if (k < cells[i].Length) line.Cells.Add(Tuple.Create(x, cells[i][k]));
          page.Add(line);
        }
      };
      add(true, new[] { room }, new[] { Document.Name ?? "" });
      foreach (Section section in Sections()) {
        float[] widths = section.Headers.Select((h, i) => section.Rows.Select(r => measure(r[i] ?? "", false)).Concat(new[] { measure(h ?? "", true) }).Max() + gap).ToArray();
        float left = room; int[] order = Enumerable.Range(0, widths.Length).OrderBy(i => widths[i]).ToArray();
        for (int k = 0; k < order.Length; k++) { widths[order[k]] = Math.Min(widths[order[k]], left / (order.Length - k)); left -= widths[order[k]]; }
        add(true, new[] { room }, new[] { section.Heading }); add(true, widths, section.Headers); foreach (string[] row in section.Rows) add(false, widths, row);
      }
      return pages;
    }
    /// <summary>A text in lines no wider than the width, broken between words, and within a word too long for a line.</summary>
    private static string[] Wrap(string text, float width, bool bold, Func<string, bool, float> measure) {
      List<string> lines = new List<string>(); string line = "";
      foreach (string word in text.Split(' ')) {
        string longer = line.Length == 0 ? word : line + " " + word;
        if (measure(longer, bold) <= width) { line = longer; continue; }
        if (line.Length > 0) lines.Add(line);
        for (line = word; line.Length > 1 && measure(line, bold) > width; ) { int n = line.Length - 1; while (n > 1 && measure(line.Substring(0, n), bold) > width) n--; lines.Add(line.Substring(0, n)); line = line.Substring(n); }
      }
      lines.Add(line); return lines.ToArray();
    }
    /// <summary>Where Windows' fonts are not at hand, every font is the first TrueType sans font of the system.</summary>
    private class SystemFontResolver : PdfSharp.Fonts.IFontResolver {
      private static readonly string file = new[] { "/usr/share/fonts", "/usr/local/share/fonts" }.Where(Directory.Exists).SelectMany(d => Directory.GetFiles(d, "*.ttf", SearchOption.AllDirectories)).OrderBy(f => Path.GetFileName(f) == "DejaVuSans.ttf" ? 0 : 1).FirstOrDefault();
      public byte[] GetFont(string faceName) { return File.ReadAllBytes(file); }
      public PdfSharp.Fonts.FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic) { return new PdfSharp.Fonts.FontResolverInfo("Sans", isBold, false); }
    }
  }
  public class PrintingSystem : PrintingSystemBase { public PrintingSystem(){} public PrintingSystem(IContainer c) { if (c != null) c.Add(this); } }
  public class LinkBase : Component { public bool Landscape {get;set;} public PrintingSystemBase PrintingSystemBase {get;set;} }
  public class Link : LinkBase { }
  /// <summary>A link to the control whose rows it prints.</summary>
  public class PrintableComponentLink : Link { public PrintableComponentLink(){} public PrintableComponentLink(IContainer c) { if (c != null) c.Add(this); } public object Component {get;set;} }
}
