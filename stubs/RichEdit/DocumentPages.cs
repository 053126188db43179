// Plain stand-in for the word-processing library's page layout: the paragraphs' text laid out on pages by the print-preview stand-in, the watermark drawn on each page, PDF written with PDFsharp.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using DevExpress.XtraPrinting;
using DevExpress.XtraRichEdit.API.Native;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace DevExpress.XtraRichEdit {
    public partial class RichEditDocumentServer : IPrintablePages {
        string title = "Document";

        /// <summary>One paragraph a block, in its first run's size; a bold paragraph of 14 points or more is a heading; a table row keeps its cells.</summary>
        public PrintPages CreatePages() {
            PrintPages pages = PrintPages.FromParagraphs(Document.Blocks.Select(block => {
                // The first run's size and weight stand for the whole paragraph here, while the
                // library lays out each run in its own formatting.
                NPOI.XWPF.UserModel.XWPFRun run = block.Paragraph?.Runs.FirstOrDefault();
                float size = run != null && run.FontSize > 0 ? (float)run.FontSize : 11;
                bool bold = run != null && run.IsBold;
                return new PrintParagraph { Text = block.Text, Cells = block.Cells, FontSize = size, Bold = bold, Role = bold && size >= 14 ? "H1" : "P" };
            }), title);
            if (Document.WatermarkManager.IsSet)
                pages.DrawPageBackground = graphics => Document.WatermarkManager.Draw(graphics, PrintPages.PageWidth, PrintPages.PageHeight);
            return pages;
        }

        public void ExportToPdf(string fileName) {
            using (FileStream stream = File.Create(fileName))
                ExportToPdf(stream, new PdfExportOptions());
        }
        /// <summary>Writes the pages; a watermark is then drawn under each page's content.</summary>
        public void ExportToPdf(Stream stream, PdfExportOptions options) {
            if (!Document.WatermarkManager.IsSet) {
                CreatePages().ExportToPdf(stream, options);
                return;
            }
            MemoryStream written = new MemoryStream();
            CreatePages().ExportToPdf(written, options);
            written.Position = 0;
            PdfDocument pdf = PdfReader.Open(written, PdfDocumentOpenMode.Modify);
            foreach (PdfPage page in pdf.Pages)
                using (XGraphics graphics = XGraphics.FromPdfPage(page, XGraphicsPdfPageOptions.Prepend))
                    Document.WatermarkManager.Draw(graphics, (float)page.Width.Point, (float)page.Height.Point);
            pdf.Save(stream, false);
        }
    }
}

namespace DevExpress.XtraRichEdit.API.Native {
    public partial class WatermarkManager {
        internal bool IsSet => Text != null || Image != null;

        /// <summary>
        /// The text's size in points and angle: the chosen size, or (Auto) the size that makes the text as long as the
        /// page allows, rotated 45 degrees upwards when diagonal.
        /// </summary>
        (float Size, float Angle) TextLayout(float pageWidth, Func<float, float> widthAt) {
            float angle = TextOptions.Layout == WatermarkLayout.Diagonal ? -45 : 0;
            if (TextOptions.FontSize > 0)
                return (TextOptions.FontSize, angle);
            float room = (pageWidth - 72) * (angle == 0 ? 1 : 1.25f);
            return (100 * room / Math.Max(1, widthAt(100)), angle);
        }
        int Alpha => TextOptions.Semitransparent ? 128 : 255;

        /// <summary>The image at 96 dpi in points, shrunk to fit inside the page's margins, centred.</summary>
        RectangleF ImageBounds(float pageWidth, float pageHeight) {
            float width = Image.Width * 0.75f, height = Image.Height * 0.75f;
            float scale = Math.Min(1, Math.Min((pageWidth - 72) / width, (pageHeight - 72) / height));
            return new RectangleF((pageWidth - width * scale) / 2, (pageHeight - height * scale) / 2, width * scale, height * scale);
        }
        /// <summary>Washout lightens the image to 15% contrast over 85% brightness.</summary>
        Bitmap PreparedImage() {
            Bitmap bitmap = new Bitmap(Image.Width, Image.Height);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (ImageAttributes attributes = new ImageAttributes()) {
                if (ImageOptions.Washout)
                    attributes.SetColorMatrix(new ColorMatrix(new[] {
                        new[] { .15f, 0, 0, 0, 0 }, new[] { 0, .15f, 0, 0, 0 }, new[] { 0, 0, .15f, 0, 0 }, new[] { 0, 0, 0, 1f, 0 }, new[] { .85f, .85f, .85f, 0, 1 } }));
                graphics.DrawImage(Image, new Rectangle(0, 0, bitmap.Width, bitmap.Height), 0, 0, Image.Width, Image.Height, GraphicsUnit.Pixel, attributes);
            }
            return bitmap;
        }

        internal void Draw(Graphics graphics, float pageWidth, float pageHeight) {
            if (Image != null) {
                using (Bitmap image = PreparedImage())
                    graphics.DrawImage(image, ImageBounds(pageWidth, pageHeight));
                return;
            }
            (float size, float angle) = TextLayout(pageWidth, at => { using (Font font = new Font(TextOptions.FontFamily, at, GraphicsUnit.Pixel)) return graphics.MeasureString(Text, font).Width; });
            var state = graphics.Save();
            graphics.TranslateTransform(pageWidth / 2, pageHeight / 2);
            graphics.RotateTransform(angle);
            using (Font font = new Font(TextOptions.FontFamily, size, GraphicsUnit.Pixel))
            using (Brush brush = new SolidBrush(Color.FromArgb(Alpha, TextOptions.Color)))
            using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                graphics.DrawString(Text, font, brush, 0, 0, format);
            graphics.Restore(state);
        }

        internal void Draw(XGraphics graphics, float pageWidth, float pageHeight) {
            if (Image != null) {
                MemoryStream png = new MemoryStream();
                using (Bitmap image = PreparedImage())
                    image.Save(png, ImageFormat.Png);
                png.Position = 0;
                RectangleF bounds = ImageBounds(pageWidth, pageHeight);
                graphics.DrawImage(XImage.FromStream(png), bounds.X, bounds.Y, bounds.Width, bounds.Height);
                return;
            }
            (float size, float angle) = TextLayout(pageWidth, at => (float)graphics.MeasureString(Text, new XFont(TextOptions.FontFamily, at)).Width);
            graphics.TranslateTransform(pageWidth / 2, pageHeight / 2);
            graphics.RotateTransform(angle);
            Color color = TextOptions.Color;
            graphics.DrawString(Text, new XFont(TextOptions.FontFamily, size), new XSolidBrush(XColor.FromArgb(Alpha, color.R, color.G, color.B)), 0, 0, XStringFormats.Center);
        }
    }
}
