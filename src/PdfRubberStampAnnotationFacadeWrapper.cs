/*
 * Every getter reads the facade and every setter writes to it straight away, and the wrapper keeps
 * no copy, so the grid always shows the stamp as it stands. Color is converted between the
 * facade's 0..1 components and the 0..255 bytes of System.Drawing, and Opacity is clamped. The
 * four bounds are derived from the facade's rectangle, and SetBounds writes them back by building
 * a new rectangle.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using DevExpress.Pdf;

namespace DevExpress.Docs.Demos {
    /// <summary>
    /// A rubber stamp as the property grid shows it: the properties a user edits, each read from and
    /// written through to the stamp's facade, so an edit changes the stamp in the document.
    /// </summary>
    public class PdfRubberStampAnnotationFacadeWrapper {
        readonly PdfRubberStampAnnotationFacade facade;

        public PdfRubberStampAnnotationFacadeWrapper(PdfRubberStampAnnotationFacade facade) {
            this.facade = facade;
        }

        [Category("Stamp"), Description("The stamp's icon name, such as Approved, #DReviewed or SHSignHere; its caption follows it.")]
        public string IconName { get => facade.IconName; set => facade.IconName = value; }
        [Category("Stamp")]
        public string Author { get => facade.Author; set => facade.Author = value; }
        [Category("Stamp")]
        public string Subject { get => facade.Subject; set => facade.Subject = value; }
        [Category("Stamp")]
        public string Contents { get => facade.Contents; set => facade.Contents = value; }

        [Category("Appearance")]
        public Color Color {
            get {
                PdfRGBColor color = facade.Color;
                // A stamp with no color shows as Color.Empty. Otherwise each 0..1 component is
                // scaled to 0..255 and rounded, so 1 gives 255.
                return color == null ? Color.Empty : Color.FromArgb((int)Math.Round(color.R * 255), (int)Math.Round(color.G * 255), (int)Math.Round(color.B * 255));
            }
            // Only R, G and B reach the stamp and the alpha byte is dropped, so setting
            // Color.Empty writes black.
            set => facade.Color = new PdfRGBColor(value.R / 255.0, value.G / 255.0, value.B / 255.0);
        }
        /// <summary>
        /// Out-of-range input is clamped rather than refused, so a typed 1.5 is stored as 1 and
        /// -0.2 as 0.
        /// </summary>
        [Category("Appearance"), Description("From 0 (invisible) to 1 (opaque).")]
        public double Opacity { get => facade.Opacity; set => facade.Opacity = Math.Max(0, Math.Min(1, value)); }

        // The bounds show to two decimals, enough for page units (1/72 inch).
        [Category("Bounds"), Description("In page units (1/72 inch) from the page's left edge.")]
        public double Left { get => Math.Round(facade.Rectangle.Left, 2); set => SetBounds(value, Bottom, Width, Height); }
        [Category("Bounds"), Description("In page units (1/72 inch) from the page's bottom edge.")]
        public double Bottom { get => Math.Round(facade.Rectangle.Bottom, 2); set => SetBounds(Left, value, Width, Height); }
        [Category("Bounds")]
        public double Width { get => Math.Round(facade.Rectangle.Width, 2); set => SetBounds(Left, Bottom, value, Height); }
        [Category("Bounds")]
        public double Height { get => Math.Round(facade.Rectangle.Height, 2); set => SetBounds(Left, Bottom, Width, value); }

        /// <summary>
        /// Each edge setter passes its new value along with the other three as currently read, and
        /// those are already rounded to two decimals, so editing one edge can move the others by up
        /// to 0.005. Width and height become the right and top edges: left 10, bottom 20, width 100
        /// and height 50 give the rectangle 10, 20, 110, 70.
        /// </summary>
        void SetBounds(double left, double bottom, double width, double height) {
            facade.Rectangle = new PdfRectangle(left, bottom, left + width, bottom + height);
        }
    }
}
