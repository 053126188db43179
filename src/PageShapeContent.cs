/*
 * Draws a rectangle or ellipse item that fills its rectangle, with a fill and an outline that can
 * each be left out. Every property setter has the controller rewrite the document.
 */
using System.Drawing;
using DevExpress.Pdf;

namespace DevExpress.Docs.Demos {
    public enum PageShapeType { Rectangle, Ellipse }

    public class PageShapeContent : PageContentData {
        PageShapeType shapeType;
        Color lineColor = Color.Black;
        Color fillColor = Color.LightSkyBlue;
        float lineWidth = 2;

        public PageShapeContent(PdfDocumentPosition position, PageContentController controller)
            : base(position, controller) {
        }

        public PageShapeType ShapeType { get => shapeType; set { shapeType = value; Controller.UpdateDocument(); } }
        public Color LineColor { get => lineColor; set { lineColor = value; Controller.UpdateDocument(); } }
        /// <summary>Transparent leaves the shape unfilled.</summary>
        public Color FillColor { get => fillColor; set { fillColor = value; Controller.UpdateDocument(); } }
        /// <summary>Zero leaves the outline out.</summary>
        public float LineWidth { get => lineWidth; set { lineWidth = value; Controller.UpdateDocument(); } }

        public override void FillContent(PdfGraphics graphics, PdfRectangle pageCropBox) {
            // Top is in page units with Y up; subtracting it from the crop box height gives the
            // top in drawing units, so Top 500 on a 792-high page starts the shape at 292 and,
            // with height 80, it reaches 372.
            RectangleF bounds = new RectangleF(Rectangle.Left, (float)(pageCropBox.Height - Rectangle.Top), Rectangle.Width, Rectangle.Height);
            using (SolidBrush brush = new SolidBrush(FillColor))
            using (Pen pen = new Pen(LineColor, LineWidth)) {
                // Any alpha above zero fills, so only a fully transparent color skips the fill; a
                // width of zero or less skips the outline.
                bool fill = FillColor.A > 0, outline = LineWidth > 0;
                if (ShapeType == PageShapeType.Ellipse) {
                    if (fill)
                        graphics.FillEllipse(brush, bounds);
                    if (outline)
                        graphics.DrawEllipse(pen, bounds);
                }
                else {
                    if (fill)
                        graphics.FillRectangle(brush, bounds);
                    if (outline)
                        graphics.DrawRectangle(pen, bounds);
                }
            }
        }
    }
}
