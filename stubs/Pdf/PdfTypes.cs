// Replacement for the outside PDF library: points, rectangles, positions, colours and paper sizes in page units (1/72 inch, Y up).
using System;

namespace DevExpress.Pdf {
    public partial struct PdfPoint {
        public PdfPoint(double x, double y) { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
        public override string ToString() => $"{X}, {Y}";
    }

    /// <summary>A rectangle in page units; Bottom is below Top because Y grows upward.</summary>
    public partial class PdfRectangle {
        public PdfRectangle(double left, double bottom, double right, double top) {
            Left = left; Bottom = bottom; Right = right; Top = top;
        }
        public double Left { get; }
        public double Bottom { get; }
        public double Right { get; }
        public double Top { get; }
        public double Width => Right - Left;
        /// <summary>Single precision, as the page-content items take it for their drawing rectangles.</summary>
        public float Height => (float)(Top - Bottom);
        public PdfPoint TopLeft => new PdfPoint(Left, Top);
        public PdfPoint BottomRight => new PdfPoint(Right, Bottom);
        internal bool Contains(double x, double y) => x >= Left && x <= Right && y >= Bottom && y <= Top;
        public override string ToString() => $"{Left}, {Bottom}, {Right}, {Top}";
    }

    /// <summary>A point on a page; PageNumber counts from 1.</summary>
    public partial class PdfDocumentPosition {
        public PdfDocumentPosition(int pageNumber, PdfPoint point) { PageNumber = pageNumber; Point = point; }
        public int PageNumber { get; }
        public PdfPoint Point { get; }
    }

    /// <summary>A colour with components from 0 to 1.</summary>
    public partial class PdfRGBColor {
        public PdfRGBColor(double r, double g, double b) { R = r; G = g; B = b; }
        public double R { get; }
        public double G { get; }
        public double B { get; }
    }

    /// <summary>Page sizes as media boxes.</summary>
    public static partial class PdfPaperSize {
        public static readonly PdfRectangle A4 = new PdfRectangle(0, 0, 595, 842);
    }
}
