using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Pdf;
using DevExpress.XtraPdfViewer;

namespace DevExpress.Docs.Demos {
    /// <summary>
    /// The handles of the selected item: eight on its rectangle's corners and edges resize it, the
    /// one in its middle moves it. A drag changes the rectangle only; the document follows when it ends.
    /// </summary>
    public class PdfPageDragItem {
        const int MoveIndex = 8;
        static readonly Cursor[] cursors = {
            Cursors.SizeNWSE, Cursors.SizeNS, Cursors.SizeNESW, Cursors.SizeWE,
            Cursors.SizeNWSE, Cursors.SizeNS, Cursors.SizeNESW, Cursors.SizeWE, Cursors.SizeAll };
        RectangleF startBounds;
        PdfPoint startPoint;

        public PdfPageDragItem(PdfViewer viewer, PageContentData item, IDocumentController controller) {
            Viewer = viewer;
            Item = item;
            Controller = controller;
            Update();
        }

        protected PdfViewer Viewer { get; }
        protected PageContentData Item { get; }
        protected IDocumentController Controller { get; }
        public DragPoint[] DragPoints { get; protected set; }
        /// <summary>The index of the handle being dragged.</summary>
        public int DragIndex { get; private set; }
        public bool IsDragging { get; private set; }

        /// <summary>Rebuilds the handles from the item and repaints.</summary>
        public virtual void Update() {
            RectangleF r = Item.Rectangle.InnerRectangle;
            float[] xs = { r.Left, r.Left + r.Width / 2, r.Right, r.Right, r.Right, r.Left + r.Width / 2, r.Left, r.Left, r.Left + r.Width / 2 };
            float[] ys = { r.Bottom, r.Bottom, r.Bottom, r.Top + r.Height / 2, r.Top, r.Top, r.Top, r.Top + r.Height / 2, r.Top + r.Height / 2 };
            DragPoints = xs.Select((x, i) => new DragPoint(i, new PdfPoint(x, ys[i]), cursors[i])).ToArray();
            Viewer.Invalidate();
        }

        /// <summary>A Ctrl+click; items other than paths take no action.</summary>
        public virtual void Click(PointF clientPoint) {
        }

        /// <summary>Starts a drag when the point is on one of the handles.</summary>
        public bool StartDrag(PointF clientPoint) {
            PdfDocumentPosition position = Viewer.GetDocumentPosition(clientPoint, false);
            DragPoint dragPoint = position?.PageNumber == Item.PageNumber ? HitTest(position.Point) : null;
            if (dragPoint == null)
                return false;
            DragIndex = dragPoint.Index;
            startPoint = position.Point;
            startBounds = Item.Rectangle.InnerRectangle;
            IsDragging = true;
            return true;
        }

        /// <summary>Moves the dragged handle to the point; the edges that handle does not hold stay where the drag started.</summary>
        public virtual void ContinueDrag(PointF clientPoint) {
            if (!IsDragging)
                return;
            PdfDocumentPosition position = Viewer.GetDocumentPosition(clientPoint, true);
            if (position.PageNumber != Item.PageNumber)
                return;
            double x = position.Point.X, y = position.Point.Y;
            // InnerRectangle's Y is the lower edge, so RectangleF's Top is the bottom edge here.
            double left = startBounds.Left, right = startBounds.Right, bottom = startBounds.Top, top = startBounds.Bottom;
            if (DragIndex == MoveIndex) {
                left += x - startPoint.X;
                right += x - startPoint.X;
                top += y - startPoint.Y;
                bottom += y - startPoint.Y;
            }
            else {
                if (DragIndex == 0 || DragIndex == 6 || DragIndex == 7)
                    left = x;
                if (DragIndex >= 2 && DragIndex <= 4)
                    right = x;
                if (DragIndex <= 2)
                    top = y;
                if (DragIndex >= 4 && DragIndex <= 6)
                    bottom = y;
            }
            Item.Rectangle.SetBounds((float)System.Math.Min(left, right), (float)System.Math.Max(top, bottom),
                (float)System.Math.Abs(right - left), (float)System.Math.Abs(top - bottom));
            Update();
        }

        public void EndDrag(PointF clientPoint) {
            if (!IsDragging)
                return;
            IsDragging = false;
            Controller.UpdateDocument();
            Update();
        }

        /// <summary>Shows the cursor of the handle under the point.</summary>
        public void UpdateCursor(PointF clientPoint) {
            if (IsDragging)
                return;
            PdfDocumentPosition position = Viewer.GetDocumentPosition(clientPoint, false);
            DragPoint dragPoint = position?.PageNumber == Item.PageNumber ? HitTest(position.Point) : null;
            Viewer.Cursor = dragPoint?.Cursor ?? Cursors.Default;
        }

        public void DrawDragPoints(Graphics g, Brush brush) {
            foreach (DragPoint dragPoint in DragPoints) {
                PointF p = Viewer.GetClientPoint(new PdfDocumentPosition(Item.PageNumber, dragPoint.Point));
                g.FillRectangle(brush, p.X - 3, p.Y - 3, 7, 7);
            }
        }

        public virtual void DrawSelectedItem(Graphics g) {
            g.DrawRectangle(PageContentController.highlight, Item.GetClientRectangle(Viewer));
        }

        /// <summary>When handles overlap, the last one wins.</summary>
        DragPoint HitTest(PdfPoint point) => DragPoints.LastOrDefault(dragPoint => dragPoint.Contains(point));
    }

    /// <summary>A handle at a point in page units; Index is its place among the item's handles.</summary>
    public class DragPoint {
        const double Radius = 4;

        public DragPoint(int index, PdfPoint point, Cursor cursor) {
            Index = index;
            Point = point;
            Cursor = cursor;
        }

        public int Index { get; }
        public PdfPoint Point { get; }
        public Cursor Cursor { get; }

        public bool Contains(PdfPoint point) => System.Math.Abs(point.X - Point.X) <= Radius && System.Math.Abs(point.Y - Point.Y) <= Radius;

        /// <summary>One handle per point, in the points' order.</summary>
        public static DragPoint[] CreateDragPoints(IList<PdfPoint> points) =>
            points.Select((point, i) => new DragPoint(i, point, Cursors.SizeAll)).ToArray();
    }
}
