using System;
using System.ComponentModel;
using System.Drawing;
using DevExpress.Pdf;
using DevExpress.XtraPdfViewer;

namespace DevExpress.Docs.Demos {
    /// <summary>An item of content on one page, placed by its rectangle in page units (Y up).</summary>
    public abstract class PdfContentData : IDisposable {
        protected PdfContentData(PdfDocumentPosition position, PageContentController controller) {
            PageNumber = position.PageNumber;
            Controller = controller;
            SizeF size = DefaultSize;
            Rectangle = new PdfContentRectangle(this, (float)position.Point.X, (float)position.Point.Y, size.Width, size.Height);
        }

        [Browsable(false)]
        public PageContentController Controller { get; }
        public int PageNumber { get; }
        public PdfContentRectangle Rectangle { get; }
        /// <summary>The size of a new item, whose top-left corner is where it was dropped.</summary>
        protected virtual SizeF DefaultSize => new SizeF(120, 80);

        /// <summary>Called after the rectangle was set from the grid or moved; the document follows.</summary>
        protected internal virtual void OnRectangleChanged(RectangleF oldRectangle) {
            Controller.UpdateDocument();
        }

        /// <summary>The item's rectangle in the viewer's client coordinates.</summary>
        public Rectangle GetClientRectangle(PdfViewer viewer) {
            PdfContentRectangle r = Rectangle;
            PointF topLeft = viewer.GetClientPoint(new PdfDocumentPosition(PageNumber, new PdfPoint(r.Left, r.Top)));
            PointF bottomRight = viewer.GetClientPoint(new PdfDocumentPosition(PageNumber, new PdfPoint(r.Left + r.Width, r.Top - r.Height)));
            return System.Drawing.Rectangle.Round(RectangleF.FromLTRB(Math.Min(topLeft.X, bottomRight.X), Math.Min(topLeft.Y, bottomRight.Y),
                Math.Max(topLeft.X, bottomRight.X), Math.Max(topLeft.Y, bottomRight.Y)));
        }

        public virtual void Dispose() { }
    }

    /// <summary>
    /// An item's rectangle in page units: Left and Top are its top-left corner (Y up). Setting a
    /// value or moving it updates the document.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PdfContentRectangle {
        readonly PdfContentData owner;
        float left, top, width, height;

        internal PdfContentRectangle(PdfContentData owner, float left, float top, float width, float height) {
            this.owner = owner;
            SetBounds(left, top, width, height);
        }

        public float Left { get => left; set => Change(value, top, width, height); }
        public float Top { get => top; set => Change(left, value, width, height); }
        public float Width { get => width; set => Change(left, top, value, height); }
        public float Height { get => height; set => Change(left, top, width, value); }
        /// <summary>The rectangle as X = Left, Y = bottom edge, Width, Height, all in page units.</summary>
        [Browsable(false)]
        public RectangleF InnerRectangle => new RectangleF(left, top - height, width, height);

        public void Move(float dx, float dy) => Change(left + dx, top + dy, width, height);

        /// <summary>Sets the bounds without updating the document (while dragging, or refit to a path's points).</summary>
        internal void SetBounds(float left, float top, float width, float height) {
            this.left = left;
            this.top = top;
            this.width = width;
            this.height = height;
        }

        void Change(float left, float top, float width, float height) {
            RectangleF old = InnerRectangle;
            SetBounds(left, top, width, height);
            owner.OnRectangleChanged(old);
        }

        public override string ToString() => $"{left:0.#}, {top:0.#}, {width:0.#} x {height:0.#}";
    }
}
