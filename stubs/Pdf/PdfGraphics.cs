// Replacement for the outside PDF library: PdfGraphics, drawing kept until it is written over a page's content with PDFsharp.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using DevExpress.Drawing;
using PdfSharp.Drawing;

namespace DevExpress.Pdf {
    /// <summary>
    /// Records each drawing call as a closure over PDFsharp objects, converting pens, brushes and
    /// fonts when the call is made. AddToPageForeground then replays the recorded closures in order
    /// onto the page's XGraphics in append mode, so the same recording can be written to any number
    /// of pages. Text is wrapped and aligned only during that replay, because measuring a line
    /// needs the target graphics. Instances come from the processor's CreateGraphics, and each one
    /// installs the font resolver before anything is drawn.
    /// </summary>
    public enum PdfStringAlignment { Near, Center, Far }

    public partial class PdfStringFormat {
        public PdfStringAlignment Alignment { get; set; }
        public PdfStringAlignment LineAlignment { get; set; }
    }

    /// <summary>
    /// Draws in page units with Y down from the page's top-left corner. What is drawn is kept until
    /// AddToPageForeground writes it over a page's content, so one graphics can serve any page.
    /// </summary>
    public partial class PdfGraphics : IDisposable {
        readonly List<Action<XGraphics>> operations = new List<Action<XGraphics>>();

        internal PdfGraphics() { PdfDocumentProcessor.EnsureFontResolver(); }

        /// <summary>Wraps the text at spaces to the rectangle's width and places its lines as the format aligns them.</summary>
        public void DrawString(string text, Font font, Brush brush, RectangleF layout, PdfStringFormat format) {
            XFont xFont = new XFont(font.Name, font.SizeInPoints, (XFontStyleEx)font.Style);
            XBrush xBrush = ToXBrush(brush);
            operations.Add(g => {
                List<string> lines = WrapLines(g, text ?? "", xFont, layout.Width).ToList();
                double lineHeight = xFont.GetHeight();
                double y = layout.Top + Offset(format.LineAlignment, layout.Height - lines.Count * lineHeight);
                foreach (string line in lines) {
                    double x = layout.Left + Offset(format.Alignment, layout.Width - g.MeasureString(line, xFont).Width);
                    g.DrawString(line, xFont, xBrush, x, y, XStringFormats.TopLeft);
                    y += lineHeight;
                }
            });
        }

        public void DrawImage(DXImage image, RectangleF bounds) {
            byte[] data = image.Data;
            operations.Add(g => g.DrawImage(XImage.FromStream(new MemoryStream(data)), ToXRect(bounds)));
        }

        public void DrawLines(Pen pen, PointF[] points) {
            XPen xPen = ToXPen(pen);
            XPoint[] xPoints = points.Select(p => new XPoint(p.X, p.Y)).ToArray();
            operations.Add(g => g.DrawLines(xPen, xPoints));
        }

        public void DrawRectangle(Pen pen, RectangleF rect) {
            XPen xPen = ToXPen(pen);
            operations.Add(g => g.DrawRectangle(xPen, ToXRect(rect)));
        }

        public void FillRectangle(Brush brush, RectangleF rect) {
            XBrush xBrush = ToXBrush(brush);
            operations.Add(g => g.DrawRectangle(xBrush, ToXRect(rect)));
        }

        public void DrawEllipse(Pen pen, RectangleF rect) {
            XPen xPen = ToXPen(pen);
            operations.Add(g => g.DrawEllipse(xPen, ToXRect(rect)));
        }

        public void FillEllipse(Brush brush, RectangleF rect) {
            XBrush xBrush = ToXBrush(brush);
            operations.Add(g => g.DrawEllipse(xBrush, ToXRect(rect)));
        }

        /// <summary>Writes what was drawn over the page's present content.</summary>
        public void AddToPageForeground(PdfPage page) {
            using (XGraphics g = XGraphics.FromPdfPage(page.PdfSharpPage, XGraphicsPdfPageOptions.Append))
                foreach (Action<XGraphics> operation in operations)
                    operation(g);
        }

        public void Dispose() => operations.Clear();

        static IEnumerable<string> WrapLines(XGraphics g, string text, XFont font, double width) {
            foreach (string paragraph in text.Replace("\r", "").Split('\n')) {
                string line = null;
                foreach (string word in paragraph.Split(' ')) {
                    string candidate = line == null ? word : line + " " + word;
                    if (line != null && g.MeasureString(candidate, font).Width > width) {
                        yield return line;
                        line = word;
                    }
                    else
                        line = candidate;
                }
                yield return line;
            }
        }

        static double Offset(PdfStringAlignment alignment, double space) =>
            alignment == PdfStringAlignment.Near ? 0 : alignment == PdfStringAlignment.Center ? space / 2 : space;
        static XRect ToXRect(RectangleF r) => new XRect(r.X, r.Y, r.Width, r.Height);
        static XColor ToXColor(Color c) => XColor.FromArgb(c.A, c.R, c.G, c.B);
        static XPen ToXPen(Pen pen) => new XPen(ToXColor(pen.Color), pen.Width);
        static XBrush ToXBrush(Brush brush) => new XSolidBrush(ToXColor(brush is SolidBrush solid ? solid.Color : Color.Black));
    }

    public partial class PdfDocumentProcessor {
        public PdfGraphics CreateGraphics() => new PdfGraphics();
    }
}
