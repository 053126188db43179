/*
 * Draws a path item as lines joining its points in page units, Y up. The item's rectangle is kept
 * as the points' bounds: UpdateRectangle refits it, and a changed rectangle scales and shifts the
 * points into the new one before refitting. The color and width setters have the controller
 * rewrite the document.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using DevExpress.Pdf;
using DevExpress.XtraPdfViewer;

namespace DevExpress.Docs.Demos {
    /// <summary>Lines through two or more points in page units; its rectangle is their bounds.</summary>
    public class PagePathContent : PageContentData {
        Color lineColor = Color.DarkBlue;
        float lineWidth = 2;

        public PagePathContent(PdfDocumentPosition position, PageContentController controller)
            : base(position, controller) {
            float left = Rectangle.Left, top = Rectangle.Top;
            // Starts as a diagonal from top-left to bottom-right; with Y up the bottom is Top
            // minus Height, so Left 100, Top 500, 120 by 80 gives (100,500) and (220,420).
            Points = new List<PdfPoint> { new PdfPoint(left, top), new PdfPoint(left + Rectangle.Width, top - Rectangle.Height) };
        }

        [Browsable(false)]
        public List<PdfPoint> Points { get; }
        public Color LineColor { get => lineColor; set { lineColor = value; Controller.UpdateDocument(); } }
        public float LineWidth { get => lineWidth; set { lineWidth = value; Controller.UpdateDocument(); } }

        /// <summary>Fits the rectangle to the points, without updating the document.</summary>
        public void UpdateRectangle() {
            float left = (float)Points.Min(p => p.X), right = (float)Points.Max(p => p.X);
            float bottom = (float)Points.Min(p => p.Y), top = (float)Points.Max(p => p.Y);
            Rectangle.SetBounds(left, top, right - left, top - bottom);
        }

        /// <summary>Carries the points along from the old rectangle into the new one.</summary>
        protected internal override void OnRectangleChanged(RectangleF old) {
            RectangleF now = Rectangle.InnerRectangle;
            // A zero old width or height keeps a scale of 1, so a flat line is not divided by
            // zero; old width 120 and new width 60 map X 220 from old X 100 to now.X + 60.
            float scaleX = old.Width == 0 ? 1 : now.Width / old.Width, scaleY = old.Height == 0 ? 1 : now.Height / old.Height;
            for (int i = 0; i < Points.Count; i++)
                Points[i] = new PdfPoint(now.X + (Points[i].X - old.X) * scaleX, now.Y + (Points[i].Y - old.Y) * scaleY);
            UpdateRectangle();
            base.OnRectangleChanged(old);
        }

        public override void FillContent(PdfGraphics graphics, PdfRectangle pageCropBox) {
            // Page Y goes up and drawing Y goes down, so each Y is flipped against the crop box
            // height: Y 500 on a 792-high page becomes 292.
            using (Pen pen = new Pen(LineColor, LineWidth))
                graphics.DrawLines(pen, Points.Select(p => new PointF((float)p.X, (float)(pageCropBox.Height - p.Y))).ToArray());
        }

        public override PdfPageDragItem CreateDragItem(PdfViewer pdfViewer) => new PdfPathDragItem(pdfViewer, this, Controller);
    }
}
