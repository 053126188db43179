// Replacement for the outside PDF library: what a widget's look is drawn with, PDFsharp for its appearance stream and GDI+ for the viewer's form layer.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using PdfSharp.Drawing;
using PdfSharp.Drawing.Layout;

namespace DevExpress.Pdf {
    /// <summary>Drawing operations in points from the widget's top left; one drawing code serves the PDF and the screen.</summary>
    internal abstract class FormFieldCanvas {
        public const string FontFamily = "Arial";
        public abstract void Fill(Color color, RectangleF r, bool ellipse);
        public abstract void Stroke(Color color, float width, RectangleF r, bool ellipse, bool dashed);
        public abstract void Polygon(Color color, PointF[] points);
        /// <summary>One line centred vertically, or (multiline) wrapped lines from the top.</summary>
        public abstract void Text(string text, float size, Color color, RectangleF r, PdfTextJustification justification, bool multiline);
        public abstract void Picture(Image image, RectangleF r);
    }

    internal sealed class PdfFormFieldCanvas : FormFieldCanvas {
        readonly XGraphics graphics;
        public PdfFormFieldCanvas(XGraphics graphics) { this.graphics = graphics; PdfDocumentProcessor.EnsureFontResolver(); }

        static XColor ToXColor(Color color) => XColor.FromArgb(color.ToArgb());
        static XRect ToXRect(RectangleF r) => new XRect(r.X, r.Y, r.Width, r.Height);

        public override void Fill(Color color, RectangleF r, bool ellipse) {
            if (ellipse)
                graphics.DrawEllipse(new XSolidBrush(ToXColor(color)), ToXRect(r));
            else
                graphics.DrawRectangle(new XSolidBrush(ToXColor(color)), ToXRect(r));
        }
        public override void Stroke(Color color, float width, RectangleF r, bool ellipse, bool dashed) {
            var pen = new XPen(ToXColor(color), width) { DashStyle = dashed ? XDashStyle.Dash : XDashStyle.Solid };
            if (ellipse)
                graphics.DrawEllipse(pen, ToXRect(r));
            else
                graphics.DrawRectangle(pen, ToXRect(r));
        }
        public override void Polygon(Color color, PointF[] points) =>
            graphics.DrawPolygon(new XSolidBrush(ToXColor(color)), points.Select(p => new XPoint(p.X, p.Y)).ToArray(), XFillMode.Winding);
        public override void Text(string text, float size, Color color, RectangleF r, PdfTextJustification justification, bool multiline) {
            if (text.Length == 0)
                return;
            var font = new XFont(FontFamily, size);
            var brush = new XSolidBrush(ToXColor(color));
            if (multiline) {
                var formatter = new XTextFormatter(graphics) { Alignment = justification == PdfTextJustification.Left ? XParagraphAlignment.Left : justification == PdfTextJustification.Centered ? XParagraphAlignment.Center : XParagraphAlignment.Right };
                formatter.DrawString(text, font, brush, ToXRect(r), XStringFormats.TopLeft);
            }
            else {
                var format = new XStringFormat { LineAlignment = XLineAlignment.Center, Alignment = justification == PdfTextJustification.Left ? XStringAlignment.Near : justification == PdfTextJustification.Centered ? XStringAlignment.Center : XStringAlignment.Far };
                graphics.DrawString(text, font, brush, ToXRect(r), format);
            }
        }
        public override void Picture(Image image, RectangleF r) => graphics.DrawImage(ToXImage(image), ToXRect(r));

        /// <summary>The image as a JPEG on white (transparent parts turn white), which PDFsharp keeps as a DCT stream.</summary>
        internal static XImage ToXImage(Image image) {
            using (var flat = new Bitmap(image.Width, image.Height)) {
                using (Graphics g = Graphics.FromImage(flat)) {
                    g.Clear(Color.White);
                    g.DrawImage(image, 0, 0, image.Width, image.Height);
                }
                var stream = new MemoryStream();
                flat.Save(stream, ImageFormat.Jpeg);
                stream.Position = 0;
                return XImage.FromStream(stream);
            }
        }
    }

    /// <summary>Draws onto the viewer: page points scaled by Scale from a client origin.</summary>
    internal sealed class GdiFormFieldCanvas : FormFieldCanvas {
        readonly Graphics graphics;
        readonly PointF origin;
        readonly float scale;
        public GdiFormFieldCanvas(Graphics graphics, PointF origin, float scale) { this.graphics = graphics; this.origin = origin; this.scale = scale; }

        RectangleF Map(RectangleF r) => new RectangleF(origin.X + r.X * scale, origin.Y + r.Y * scale, r.Width * scale, r.Height * scale);

        public override void Fill(Color color, RectangleF r, bool ellipse) {
            using (var brush = new SolidBrush(color)) {
                if (ellipse)
                    graphics.FillEllipse(brush, Map(r));
                else
                    graphics.FillRectangle(brush, Map(r));
            }
        }
        public override void Stroke(Color color, float width, RectangleF r, bool ellipse, bool dashed) {
            RectangleF m = Map(r);
            using (var pen = new Pen(color, width * scale) { DashStyle = dashed ? DashStyle.Dash : DashStyle.Solid }) {
                if (ellipse)
                    graphics.DrawEllipse(pen, m);
                else
                    graphics.DrawRectangle(pen, m.X, m.Y, m.Width, m.Height);
            }
        }
        public override void Polygon(Color color, PointF[] points) {
            using (var brush = new SolidBrush(color))
                graphics.FillPolygon(brush, points.Select(p => new PointF(origin.X + p.X * scale, origin.Y + p.Y * scale)).ToArray(), FillMode.Winding);
        }
        public override void Text(string text, float size, Color color, RectangleF r, PdfTextJustification justification, bool multiline) {
            using (var font = new Font(System.Drawing.FontFamily.GenericSansSerif, size * scale, GraphicsUnit.Pixel))
            using (var brush = new SolidBrush(color))
            using (var format = new StringFormat { Alignment = (StringAlignment)justification, LineAlignment = multiline ? StringAlignment.Near : StringAlignment.Center }) {
                if (!multiline)
                    format.FormatFlags |= StringFormatFlags.NoWrap;
                graphics.DrawString(text, font, brush, Map(r), format);
            }
        }
        public override void Picture(Image image, RectangleF r) => graphics.DrawImage(image, Map(r));
    }
}
