// Plain stand-in for the print engine's documents: text and table cells laid out on pages, drawn on screen by PrintControl and written to PDF with PDFsharp.
// How a text document is handed over: its component implements IPrintablePages and returns
// PrintPages.FromParagraphs(paragraphs, title) (items may be added to the pages afterwards);
// PrintableComponentLinkBase.CreateDocument shows those pages in the PrintControl, and
// pages.ExportToPdf(stream, options) writes them, tagged, claiming the PDF/A or PDF/UA kind of the options.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using PdfSharp.UniversalAccessibility;

namespace DevExpress.XtraPrinting {
    /// <summary>A component a link can print: it lays itself out on pages.</summary>
    public interface IPrintablePages {
        PrintPages CreatePages();
    }

    /// <summary>A paragraph to lay out: wrapped to the page width; Role is its structure tag in a tagged PDF (P, H1, ...).</summary>
    public partial class PrintParagraph {
        public string Text { get; set; } = "";
        public float FontSize { get; set; } = 11;
        public bool Bold { get; set; }
        public string Role { get; set; } = "P";
        /// <summary>A table row's cell texts, laid out side by side in one line, each tagged TD; null for a paragraph.</summary>
        public string[] Cells { get; set; }
    }

    /// <summary>One piece of text on a page, in points from the page's top left. Items sharing a Group form one
    /// paragraph (or, with Role TD, one table row) in the PDF's structure.</summary>
    public partial class PageItem {
        public string Text { get; set; } = "";
        public RectangleF Bounds { get; set; }
        public float FontSize { get; set; } = 11;
        public bool Bold { get; set; }
        public bool AlignRight { get; set; }
        public bool Border { get; set; }
        public string Role { get; set; } = "P";
        public int Group { get; set; }
    }

    public partial class PrintPage {
        public List<PageItem> Items { get; } = new List<PageItem>();
    }

    public partial class PrintPages {
        /// <summary>A4 in points.</summary>
        public const float PageWidth = 595, PageHeight = 842, Margin = 36;
        const float ContentWidth = PageWidth - 2 * Margin, ContentHeight = PageHeight - 2 * Margin;
        static readonly XGraphics measure;
        int groups;

        static PrintPages() {
            DevExpress.Pdf.PdfDocumentProcessor.EnsureFontResolver();
            measure = XGraphics.CreateMeasureContext(new XSize(PageWidth, PageHeight), XGraphicsUnit.Point, XPageDirection.Downwards);
        }

        public string Title { get; set; } = "";
        public List<PrintPage> Pages { get; } = new List<PrintPage>();

        public PrintPage AddPage() {
            PrintPage page = new PrintPage();
            Pages.Add(page);
            return page;
        }

        public static float MeasureWidth(string text, float fontSize, bool bold) => (float)measure.MeasureString(text, Font(fontSize, bold)).Width;
        static XFont Font(float size, bool bold) => new XFont("DejaVu Sans", size, bold ? XFontStyleEx.Bold : XFontStyleEx.Regular);

        /// <summary>Lays the paragraphs out line by line, wrapped at word breaks, over as many pages as they need; a row's cells share its line, shrunk to fit.</summary>
        public static PrintPages FromParagraphs(IEnumerable<PrintParagraph> paragraphs, string title) {
            PrintPages pages = new PrintPages { Title = title };
            PrintPage page = pages.AddPage();
            float y = Margin;
            foreach (PrintParagraph paragraph in paragraphs) {
                int group = ++pages.groups;
                float lineHeight = paragraph.FontSize * 1.3f;
                foreach (string line in paragraph.Cells != null ? new[] { "" } : Wrap(paragraph.Text, paragraph.FontSize, paragraph.Bold)) {
                    if (y + lineHeight > PageHeight - Margin && page.Items.Count > 0) {
                        page = pages.AddPage();
                        y = Margin;
                    }
                    if (paragraph.Cells == null)
                        page.Items.Add(new PageItem { Text = line, Bounds = new RectangleF(Margin, y, ContentWidth, lineHeight), FontSize = paragraph.FontSize, Bold = paragraph.Bold, Role = paragraph.Role, Group = group });
                    else {
                        float width = ContentWidth / Math.Max(1, paragraph.Cells.Length), padding = paragraph.FontSize * 0.3f;
                        for (int c = 0; c < paragraph.Cells.Length; c++)
                            page.Items.Add(new PageItem {
                                Text = paragraph.Cells[c], Bounds = new RectangleF(Margin + c * width + padding, y, width - 2 * padding, lineHeight), Bold = paragraph.Bold, Border = true, Role = "TD", Group = group,
                                FontSize = Math.Min(paragraph.FontSize, paragraph.FontSize * (width - 2 * padding) / Math.Max(1, MeasureWidth(paragraph.Cells[c], paragraph.FontSize, paragraph.Bold)))
                            });
                    }
                    y += lineHeight;
                }
                y += paragraph.Cells != null ? 0 : paragraph.FontSize * 0.5f;
            }
            return pages;
        }

        static IEnumerable<string> Wrap(string text, float fontSize, bool bold) {
            foreach (string source in text.Replace("\r\n", "\n").Split('\n')) {
                string line = "";
                foreach (string word in source.Split(' ')) {
                    string longer = line.Length == 0 ? word : line + " " + word;
                    if (line.Length > 0 && MeasureWidth(longer, fontSize, bold) > ContentWidth) {
                        yield return line;
                        line = word;
                    }
                    else
                        line = longer;
                }
                yield return line;
            }
        }

        /// <summary>
        /// Lays a table of cells out on new pages, columns as wide as their widest text (with room for a wider screen font). With fitToPage the whole
        /// table is scaled down onto one page; otherwise it runs down, then across, over as many pages as it needs.
        /// </summary>
        public void AddTable(IList<PrintCell[]> rows, bool fitToPage, bool borders) {
            int columnCount = rows.Count == 0 ? 0 : rows.Max(r => r.Length);
            float fontSize = 10, padding = 3;
            float[] widths = new float[columnCount];
            for (int c = 0; c < columnCount; c++)
                widths[c] = Math.Min(ContentWidth, Math.Max(24, rows.Select(r => c < r.Length && r[c] != null ? MeasureWidth(r[c].Text, fontSize, r[c].Bold) : 0).Max() * 1.15f + 2 * padding));
            float rowHeight = fontSize * 1.6f;
            float scale = 1;
            if (fitToPage && columnCount > 0)
                scale = Math.Min(1, Math.Min(ContentWidth / widths.Sum(), ContentHeight / (rowHeight * rows.Count)));
            fontSize *= scale;
            rowHeight *= scale;
            padding *= scale;
            for (int c = 0; c < columnCount; c++)
                widths[c] *= scale;
            int[] rowGroups = rows.Select(r => ++groups).ToArray();
            for (int firstColumn = 0; firstColumn < columnCount || firstColumn == 0; ) {
                int lastColumn = firstColumn;
                float bandWidth = widths.Length == 0 ? 0 : widths[firstColumn];
                while (lastColumn + 1 < columnCount && bandWidth + widths[lastColumn + 1] <= ContentWidth + 0.01f)
                    bandWidth += widths[++lastColumn];
                PrintPage page = AddPage();
                float y = Margin;
                for (int r = 0; r < rows.Count; r++) {
                    if (y + rowHeight > PageHeight - Margin + 0.01f) {
                        page = AddPage();
                        y = Margin;
                    }
                    float x = Margin;
                    for (int c = firstColumn; c <= lastColumn && c < columnCount; c++) {
                        PrintCell cell = c < rows[r].Length ? rows[r][c] : null;
                        page.Items.Add(new PageItem {
                            Text = cell?.Text ?? "", Bold = cell != null && cell.Bold, AlignRight = cell != null && cell.AlignRight,
                            Bounds = new RectangleF(x + padding, y, widths[c] - 2 * padding, rowHeight), FontSize = fontSize,
                            Border = borders, Role = "TD", Group = rowGroups[r]
                        });
                        x += widths[c];
                    }
                    y += rowHeight;
                }
                firstColumn = lastColumn + 1;
                if (firstColumn >= columnCount)
                    break;
            }
        }

        /// <summary>Draws one page at the graphics' origin, one world unit per point.</summary>
        public void Draw(Graphics graphics, int pageIndex) {
            graphics.FillRectangle(Brushes.White, 0, 0, PageWidth, PageHeight);
            graphics.DrawRectangle(Pens.Gray, 0, 0, PageWidth, PageHeight);
            DrawBackground(graphics);
            using (Pen border = new Pen(Color.LightGray, 0.5f))
                foreach (PageItem item in Pages[pageIndex].Items)
                    using (StringFormat format = new StringFormat(StringFormat.GenericTypographic) { FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.NoClip, Alignment = item.AlignRight ? StringAlignment.Far : StringAlignment.Near, LineAlignment = StringAlignment.Center, Trimming = StringTrimming.None }) {
                        RectangleF cell = CellBounds(item);
                        if (item.Border)
                            graphics.DrawRectangle(border, cell.X, cell.Y, cell.Width, cell.Height);
                        FontStyle style = item.Bold ? FontStyle.Bold : FontStyle.Regular;
                        float size = item.FontSize;
                        // The screen's font may run wider than the one the layout measured: it is shrunk to fit.
                        using (Font font = new Font(FontFamily.GenericSansSerif, size, style, GraphicsUnit.Pixel))
                            size = Math.Min(size, size * item.Bounds.Width / Math.Max(1, graphics.MeasureString(item.Text, font, PointF.Empty, format).Width));
                        using (Font font = new Font(FontFamily.GenericSansSerif, size, style, GraphicsUnit.Pixel))
                            graphics.DrawString(item.Text, font, Brushes.Black, item.Bounds, format);
                    }
        }

        /// <summary>What a document draws on each page under its text (a watermark), one unit per point; another part of this class may implement it.</summary>
        partial void DrawBackground(Graphics graphics);

        static RectangleF CellBounds(PageItem item) {
            float padding = item.FontSize * 0.3f;
            return new RectangleF(item.Bounds.X - padding, item.Bounds.Y, item.Bounds.Width + 2 * padding, item.Bounds.Height);
        }

        /// <summary>
        /// Writes the pages to a PDF, tagged (a structure tree with marked content: paragraphs, tables of rows and
        /// cells, borders as artifacts). The PDF/A kind chosen makes it PDF/A (output intent, embedded fonts) and
        /// its XMP metadata claims that part and conformance; PDF/UA is claimed there too.
        /// </summary>
        public void ExportToPdf(Stream stream, PdfExportOptions options) {
            PdfDocument document = new PdfDocument();
            document.Info.Title = Title;
            if (options.PdfACompatibility != PdfACompatibility.None)
                document.SetPdfA();
            StructureBuilder structure = UAManager.ForDocument(document).StructureBuilder;
            structure.BeginElement(PdfGroupingElementTag.Document);
            for (int i = 0; i < Pages.Count; i++) {
                PdfPage pdfPage = document.AddPage();
                pdfPage.Width = XUnit.FromPoint(PageWidth);
                pdfPage.Height = XUnit.FromPoint(PageHeight);
                using (XGraphics graphics = XGraphics.FromPdfPage(pdfPage))
                    WritePage(Pages[i], graphics, structure);
            }
            structure.End();
            MemoryStream written = new MemoryStream();
            document.Save(written, false);
            ClaimConformance(written.ToArray(), options, stream);
        }

        static void WritePage(PrintPage page, XGraphics graphics, StructureBuilder structure) {
            bool open = false, inTable = false;
            int group = 0;
            XPen pen = new XPen(XColors.LightGray, 0.5);
            foreach (PageItem item in page.Items) {
                bool cell = item.Role == "TD";
                if (!open || item.Group != group || cell != inTable) {
                    if (open)
                        structure.End();
                    if (inTable && !cell)
                        structure.End();
                    if (cell && !inTable)
                        structure.BeginElement(PdfBlockLevelElementTag.Table);
                    structure.BeginBlockLevelElement(cell ? "TR" : item.Role);
                    open = true;
                    inTable = cell;
                    group = item.Group;
                }
                if (item.Border) {
                    structure.BeginArtifact();
                    RectangleF bounds = CellBounds(item);
                    graphics.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width, bounds.Height);
                    structure.End();
                }
                if (cell)
                    structure.BeginElement(PdfBlockLevelElementTag.TableDataCell);
                if (item.Text.Length > 0) {
                    XStringFormat format = item.AlignRight ? XStringFormats.CenterRight : XStringFormats.CenterLeft;
                    graphics.DrawString(item.Text, Font(item.FontSize, item.Bold), XBrushes.Black, new XRect(item.Bounds.X, item.Bounds.Y, item.Bounds.Width, item.Bounds.Height), format);
                }
                if (cell)
                    structure.End();
            }
            if (open)
                structure.End();
            if (inTable)
                structure.End();
        }

        /// <summary>
        /// Copies the written PDF to the stream with an incremental update that replaces its XMP metadata by one naming
        /// the PDF/A part and PDF/UA claimed (PDFsharp writes its own metadata anew on every save, so a reopened and
        /// saved document would lose the claims).
        /// </summary>
        static void ClaimConformance(byte[] pdf, PdfExportOptions options, Stream stream) {
            Encoding latin1 = Encoding.GetEncoding("ISO-8859-1");
            string text = latin1.GetString(pdf);
            int start = text.IndexOf("<?xpacket begin", StringComparison.Ordinal);
            int end = text.IndexOf("?>", text.IndexOf("<?xpacket end", start, StringComparison.Ordinal), StringComparison.Ordinal) + 2;
            string xmp = Encoding.UTF8.GetString(pdf, start, end - start);
            string part = options.PdfACompatibility == PdfACompatibility.PdfA2a ? "2" : options.PdfACompatibility == PdfACompatibility.PdfA3a ? "3" : "1";
            xmp = xmp.Replace("<pdfaid:part>1</pdfaid:part>", "<pdfaid:part>" + part + "</pdfaid:part>");
            if (options.PdfUACompatibility == PdfUACompatibility.PdfUA1)
                xmp = xmp.Replace("</rdf:RDF>", "  <rdf:Description rdf:about=\"\" xmlns:pdfuaid=\"http://www.aiim.org/pdfua/ns/id/\">\n        <pdfuaid:part>1</pdfuaid:part>\n      </rdf:Description>\n    </rdf:RDF>");
            byte[] metadata = Encoding.UTF8.GetBytes(xmp);
            string number = System.Text.RegularExpressions.Regex.Match(text, @"/Metadata (\d+) 0 R").Groups[1].Value;
            int trailer = text.LastIndexOf("trailer", StringComparison.Ordinal), startxref = text.LastIndexOf("startxref", StringComparison.Ordinal);
            string dictionary = text.Substring(trailer + 7, startxref - trailer - 7);
            dictionary = dictionary.Substring(0, dictionary.LastIndexOf(">>", StringComparison.Ordinal)).Trim();
            string previous = text.Substring(startxref + 9).Trim().Split('\n')[0].Trim();

            stream.Write(pdf, 0, pdf.Length);
            long offset = pdf.Length + 1;
            byte[] head = latin1.GetBytes("\n" + number + " 0 obj\n<</Type/Metadata/Subtype/XML/Length " + metadata.Length + ">>\nstream\n");
            stream.Write(head, 0, head.Length);
            stream.Write(metadata, 0, metadata.Length);
            long xref = pdf.Length + head.Length + metadata.Length + "\nendstream\nendobj\n".Length;
            byte[] tail = latin1.GetBytes("\nendstream\nendobj\nxref\n0 1\n0000000000 65535 f \n" + number + " 1\n" + offset.ToString("D10") + " 00000 n \n" +
                "trailer\n" + dictionary + "/Prev " + previous + ">>\nstartxref\n" + xref + "\n%%EOF\n");
            stream.Write(tail, 0, tail.Length);
        }
    }

    /// <summary>One table cell's text as shown, and how it is shown.</summary>
    public partial class PrintCell {
        public string Text { get; set; } = "";
        public bool Bold { get; set; }
        public bool AlignRight { get; set; }
    }
}
