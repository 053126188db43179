/*
 * Draws a text item's string, in its font and color, inside the item's rectangle, flipped from
 * page Y up to drawing Y down against the crop box height. Each setter rewrites the document
 * through the controller.
 */
using System.Drawing;
using DevExpress.Pdf;

namespace DevExpress.Docs.Demos {
    public class PageTextContent : PageContentData {
        string text = "Text";
        Font font = new Font("Arial", 14);
        Color color = Color.Black;

        public PageTextContent(PdfDocumentPosition position, PageContentController controller)
            : base(position, controller) {
        }

        protected override SizeF DefaultSize => new SizeF(160, 40);
        public string Text { get => text; set { text = value; Controller.UpdateDocument(); } }
        public Font Font { get => font; set { font = value; Controller.UpdateDocument(); } }
        public Color Color { get => color; set { color = value; Controller.UpdateDocument(); } }

        public override void FillContent(PdfGraphics graphics, PdfRectangle pageCropBox) {
            using (SolidBrush brush = new SolidBrush(Color))
                graphics.DrawString(Text, Font, brush, new RectangleF(Rectangle.Left, (float)(pageCropBox.Height - Rectangle.Top), Rectangle.Width, Rectangle.Height), new PdfStringFormat());
        }

        /// <summary>
        /// Releases the font the item holds; the controller's Dispose calls this for each of its
        /// items.
        /// </summary>
        public override void Dispose() => font.Dispose();
    }
}
