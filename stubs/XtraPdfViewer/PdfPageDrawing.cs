// Plain stand-in for the PDF viewer's page drawing: white pages with the text, paths, images and annotation outlines read back with PdfPig.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Graphics;
using UglyToad.PdfPig.Graphics.Colors;
using PigDocument = UglyToad.PdfPig.PdfDocument;

namespace DevExpress.XtraPdfViewer {
    /// <summary>One page as drawn: what PdfPig reads of it, read on its first drawing.</summary>
    internal sealed partial class PdfPageDrawing {
        /// <summary>
        /// Every letter is drawn in this one family at its point size, not in the page's own fonts,
        /// which the toolkit's viewer renders.
        /// </summary>
        static readonly FontFamily family = FontFamily.Families.FirstOrDefault(f => f.Name == "DejaVu Sans") ?? FontFamily.GenericSansSerif;
        readonly PigDocument source;
        readonly int pageNumber;
        bool read;
        IReadOnlyList<Letter> letters = new Letter[0];
        IReadOnlyList<PdfPath> paths = new PdfPath[0];
        readonly List<KeyValuePair<UglyToad.PdfPig.Core.PdfRectangle, Image>> images = new List<KeyValuePair<UglyToad.PdfPig.Core.PdfRectangle, Image>>();
        readonly List<UglyToad.PdfPig.Core.PdfRectangle> annotations = new List<UglyToad.PdfPig.Core.PdfRectangle>();

        public PdfPageDrawing(PigDocument source, int pageNumber, DevExpress.Pdf.PdfRectangle cropBox) {
            this.source = source;
            this.pageNumber = pageNumber;
            CropBox = cropBox;
        }

        /// <summary>The page's visible box in page units.</summary>
        public DevExpress.Pdf.PdfRectangle CropBox { get; }

        void Read() {
            read = true;
            try {
                Page page = source.GetPage(pageNumber);
                letters = page.Letters;
                paths = page.Paths;
                foreach (IPdfImage image in page.GetImages()) {
                    Image bitmap = null;
                    try {
                        bitmap = image.TryGetPng(out byte[] png) ? Image.FromStream(new MemoryStream(png)) : Image.FromStream(new MemoryStream(image.RawMemory.ToArray()));
                    }
                    catch (ArgumentException) {
                        // A sample format neither PdfPig nor GDI+ decodes: its place is shown empty.
                    }
                    images.Add(new KeyValuePair<UglyToad.PdfPig.Core.PdfRectangle, Image>(image.BoundingBox, bitmap));
                }
                annotations.AddRange(page.GetAnnotations().Select(a => a.Rectangle));
            }
            catch (Exception) {
                // Content PdfPig cannot read leaves the page blank (or partly drawn).
            }
        }

        /// <summary>Draws the page into its client rectangle at the scale (client pixels per page unit).</summary>
        public void Draw(Graphics graphics, RectangleF pageRect, float scale) {
            if (!read)
                Read();
            PointF Map(double x, double y) => new PointF(pageRect.X + (float)((x - CropBox.Left) * scale), pageRect.Y + (float)((CropBox.Top - y) * scale));
            RectangleF MapRect(UglyToad.PdfPig.Core.PdfRectangle r) {
                PointF a = Map(r.Left, r.Top), b = Map(r.Right, r.Bottom);
                return RectangleF.FromLTRB(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X), Math.Max(a.Y, b.Y));
            }
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            // Paths, then images, then text are drawn as separate passes, so content painted later
            // on the page can end up under content that came earlier; a PDF viewer paints in the
            // order of the page's content.
            foreach (PdfPath path in paths)
                DrawPath(graphics, path, Map, scale);
            foreach (KeyValuePair<UglyToad.PdfPig.Core.PdfRectangle, Image> image in images) {
                RectangleF bounds = MapRect(image.Key);
                if (image.Value != null)
                    graphics.DrawImage(image.Value, bounds);
                else
                    graphics.DrawRectangle(Pens.LightGray, bounds.X, bounds.Y, bounds.Width, bounds.Height);
            }
            Dictionary<float, Font> fonts = new Dictionary<float, Font>();
            float ascent = family.GetCellAscent(FontStyle.Regular) / (float)family.GetEmHeight(FontStyle.Regular);
            foreach (Letter letter in letters) {
                if (string.IsNullOrWhiteSpace(letter.Value))
                    continue;
                float size = (float)Math.Round((letter.PointSize > 0 ? letter.PointSize : letter.BoundingBox.Height) * scale * 2) / 2;
                if (size < 1)
                    continue;
                if (!fonts.TryGetValue(size, out Font font))
                    fonts[size] = font = new Font(family, size, GraphicsUnit.Pixel);
                PointF origin = Map(letter.StartBaseLine.X, letter.StartBaseLine.Y);
                using (Brush brush = new SolidBrush(ToColor(letter.Color, Color.Black)))
                    graphics.DrawString(letter.Value, font, brush, origin.X, origin.Y - size * ascent, StringFormat.GenericTypographic);
            }
            foreach (Font font in fonts.Values)
                font.Dispose();
            // Annotations show only as dashed outlines of their rectangles, where the toolkit's
            // viewer draws each annotation's appearance.
            using (Pen pen = new Pen(Color.SteelBlue) { DashStyle = DashStyle.Dash })
                foreach (UglyToad.PdfPig.Core.PdfRectangle annotation in annotations) {
                    RectangleF bounds = MapRect(annotation);
                    graphics.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width, bounds.Height);
                }
        }

        static void DrawPath(Graphics graphics, PdfPath path, Func<double, double, PointF> map, float scale) {
            if (!path.IsFilled && !path.IsStroked)
                return;
            using (GraphicsPath shape = new GraphicsPath(path.FillingRule == FillingRule.EvenOdd ? FillMode.Alternate : FillMode.Winding)) {
                foreach (PdfSubpath subpath in path) {
                    shape.StartFigure();
                    foreach (PdfSubpath.IPathCommand command in subpath.Commands) {
                        if (command is PdfSubpath.Line line)
                            shape.AddLine(map(line.From.X, line.From.Y), map(line.To.X, line.To.Y));
                        else if (command is PdfSubpath.CubicBezierCurve curve) {
                            PointF to = map(curve.EndPoint.X, curve.EndPoint.Y);
                            shape.AddBezier(map(curve.StartPoint.X, curve.StartPoint.Y), map(curve.FirstControlPoint.X, curve.FirstControlPoint.Y), map(curve.SecondControlPoint.X, curve.SecondControlPoint.Y), to);
                        }
                        else if (command is PdfSubpath.QuadraticBezierCurve quadratic) {
                            PointF from = map(quadratic.StartPoint.X, quadratic.StartPoint.Y), control = map(quadratic.ControlPoint.X, quadratic.ControlPoint.Y), to = map(quadratic.EndPoint.X, quadratic.EndPoint.Y);
                            shape.AddBezier(from, new PointF(from.X + (control.X - from.X) * 2 / 3, from.Y + (control.Y - from.Y) * 2 / 3), new PointF(to.X + (control.X - to.X) * 2 / 3, to.Y + (control.Y - to.Y) * 2 / 3), to);
                        }
                        else if (command is PdfSubpath.Close)
                            shape.CloseFigure();
                    }
                }
                if (path.IsFilled)
                    using (Brush brush = new SolidBrush(ToColor(path.FillColor, Color.Black)))
                        graphics.FillPath(brush, shape);
                if (path.IsStroked)
                    using (Pen pen = new Pen(ToColor(path.StrokeColor, Color.Black), Math.Max(1f, (float)path.LineWidth * scale)))
                        graphics.DrawPath(pen, shape);
            }
        }

        static Color ToColor(IColor color, Color fallback) {
            if (color == null)
                return fallback;
            (double r, double g, double b) = color.ToRGBValues();
            // Alpha and any fill or stroke opacity are dropped, so every colour is drawn fully
            // opaque.
            return Color.FromArgb(Channel(r), Channel(g), Channel(b));
        }
        static int Channel(double value) => Math.Max(0, Math.Min(255, (int)Math.Round(value * 255)));

        public void Dispose() {
            foreach (KeyValuePair<UglyToad.PdfPig.Core.PdfRectangle, Image> image in images)
                image.Value?.Dispose();
        }
    }
}
