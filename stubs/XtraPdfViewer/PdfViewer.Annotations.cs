// Replacement for the outside PDF viewer: annotation focus (a click on an annotation focuses it, elsewhere drops it; Delete takes it off its page), dragging the focused stamp, and the stamps drawn over the pages (that drawing is a plain stand-in for their appearance).
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Pdf;

namespace DevExpress.XtraPdfViewer {
    public partial class PdfViewer {
        PdfAnnotationFacade focusedAnnotation;
        /// <summary>Where the left button went down on the focused annotation; null when no drag is under way.</summary>
        Point? dragStart;
        /// <summary>How far the drag has moved the focused annotation, in page units (Y up); applied on release.</summary>
        SizeF dragOffset;

        public event EventHandler<PdfAnnotationGotFocusEventArgs> AnnotationGotFocus;
        public event EventHandler<PdfAnnotationLostFocusEventArgs> AnnotationLostFocus;
        public event EventHandler<PdfAnnotationChangedEventArgs> AnnotationChanged;

        /// <summary>Focuses the annotation of that name on the page; does nothing when the page has none of that name, or no document is open (a close drops the focus, and the handlers may call this then).</summary>
        public void SelectAnnotation(int pageNumber, string name) {
            if (!IsDocumentOpened)
                return;
            PdfAnnotationFacade annotation = GetDocumentFacade().Pages[pageNumber - 1].Annotations.FirstOrDefault(a => a.Name == name);
            if (annotation != null)
                FocusAnnotation(annotation);
        }

        void FocusAnnotation(PdfAnnotationFacade annotation) {
            if (annotation == focusedAnnotation)
                return;
            PdfAnnotationFacade old = focusedAnnotation;
            focusedAnnotation = annotation;
            dragStart = null;
            Invalidate();
            if (old != null)
                AnnotationLostFocus?.Invoke(this, new PdfAnnotationLostFocusEventArgs(old));
            if (annotation != null)
                AnnotationGotFocus?.Invoke(this, new PdfAnnotationGotFocusEventArgs(annotation));
        }

        /// <summary>The topmost annotation under a client point.</summary>
        PdfAnnotationFacade AnnotationAt(Point clientPoint) {
            PdfDocumentPosition position = GetDocumentPosition(clientPoint, false);
            if (position == null)
                return null;
            return GetDocumentFacade().Pages[position.PageNumber - 1].Annotations.LastOrDefault(a => a.Rectangle.Contains(position.Point.X, position.Point.Y));
        }

        partial void OnAnnotationMouse(PdfViewerMouseAction action, MouseEventArgs e, ref bool handled) {
            if (!IsDocumentOpened)
                return;
            if (action == PdfViewerMouseAction.Down && e.Button == MouseButtons.Left) {
                PdfAnnotationFacade annotation = AnnotationAt(e.Location);
                FocusAnnotation(annotation);
                // Only stamps move: a markup's rectangle goes with the text it marks.
                dragStart = annotation is PdfRubberStampAnnotationFacade ? e.Location : (Point?)null;
                dragOffset = SizeF.Empty;
                handled = annotation != null;
            } else if (dragStart != null && action == PdfViewerMouseAction.Move) {
                dragOffset = new SizeF((e.X - dragStart.Value.X) / PageScale, (dragStart.Value.Y - e.Y) / PageScale);
                Invalidate();
                handled = true;
            } else if (dragStart != null && action == PdfViewerMouseAction.Up) {
                dragStart = null;
                handled = true;
                if (dragOffset != SizeF.Empty) {
                    PdfRectangle r = focusedAnnotation.Rectangle;
                    focusedAnnotation.Rectangle = new PdfRectangle(r.Left + dragOffset.Width, r.Bottom + dragOffset.Height, r.Right + dragOffset.Width, r.Top + dragOffset.Height);
                    dragOffset = SizeF.Empty;
                    AnnotationChanged?.Invoke(this, new PdfAnnotationChangedEventArgs(focusedAnnotation));
                }
            }
        }

        /// <summary>Delete takes the focused annotation off its page; a read-only viewer keeps it.</summary>
        partial void OnAnnotationKeyDown(KeyEventArgs e, ref bool handled) {
            if (e.KeyCode == Keys.Delete && focusedAnnotation != null && !ReadOnly)
                focusedAnnotation.Delete();
        }

        /// <summary>A load or close drops the focus, and so does an edit that takes the focused annotation out.</summary>
        partial void OnAnnotationDocumentChanged(bool reloaded) {
            if (focusedAnnotation != null && (reloaded || !focusedAnnotation.Page.Annotations.Contains(focusedAnnotation)))
                FocusAnnotation(null);
        }

        partial void OnAnnotationPaint(Graphics graphics) {
            if (!IsDocumentOpened)
                return;
            foreach (PdfPageFacade page in GetDocumentFacade().Pages)
                foreach (PdfRubberStampAnnotationFacade stamp in page.Annotations.OfType<PdfRubberStampAnnotationFacade>())
                    DrawStamp(graphics, stamp, ClientBounds(stamp));
            if (focusedAnnotation != null)
                using (Pen pen = new Pen(Color.Black) { DashStyle = DashStyle.Dash })
                    graphics.DrawRectangle(pen, Rectangle.Round(RectangleF.Inflate(ClientBounds(focusedAnnotation), 3, 3)));
        }

        /// <summary>The annotation's client rectangle, moved by the drag when it is the focused one.</summary>
        RectangleF ClientBounds(PdfAnnotationFacade annotation) {
            PdfRectangle r = annotation.Rectangle;
            SizeF offset = annotation == focusedAnnotation ? dragOffset : SizeF.Empty;
            PointF topLeft = GetClientPoint(new PdfDocumentPosition(annotation.PageNumber, new PdfPoint(r.Left + offset.Width, r.Top + offset.Height)));
            PointF bottomRight = GetClientPoint(new PdfDocumentPosition(annotation.PageNumber, new PdfPoint(r.Right + offset.Width, r.Bottom + offset.Height)));
            return RectangleF.FromLTRB(topLeft.X, topLeft.Y, bottomRight.X, bottomRight.Y);
        }

        /// <summary>Draws the stamp as its appearance looks: the caption, fitted, in a frame of its colour and opacity.</summary>
        void DrawStamp(Graphics graphics, PdfRubberStampAnnotationFacade stamp, RectangleF bounds) {
            PdfRGBColor c = stamp.Color ?? new PdfRGBColor(0.75, 0.11, 0.11);
            Color color = Color.FromArgb((int)(Math.Max(0, Math.Min(1, stamp.Opacity)) * 255), PdfWidgetFacade.ToColor(c));
            using (Pen pen = new Pen(color, 2 * PageScale))
                graphics.DrawRectangle(pen, bounds.X + PageScale, bounds.Y + PageScale, bounds.Width - 2 * PageScale, bounds.Height - 2 * PageScale);
            string caption = RubberStampAppearance.Caption(stamp.IconName);
            using (Font probe = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Bold, GraphicsUnit.Pixel)) {
                SizeF size = graphics.MeasureString(caption, probe);
                float fontSize = 10 * Math.Min((bounds.Width - 16 * PageScale) / size.Width, (bounds.Height - 8 * PageScale) / size.Height);
                if (caption.Length == 0 || fontSize <= 1)
                    return;
                using (Font font = new Font(probe.FontFamily, fontSize, FontStyle.Bold, GraphicsUnit.Pixel))
                using (Brush brush = new SolidBrush(color))
                using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                    graphics.DrawString(caption, font, brush, bounds, format);
            }
        }
    }

    public partial class PdfAnnotationGotFocusEventArgs : EventArgs {
        public PdfAnnotationGotFocusEventArgs(PdfAnnotationFacade annotation) { Annotation = annotation; }
        /// <summary>The focused annotation; its PageNumber and Name find it among the page's Annotations.</summary>
        public PdfAnnotationFacade Annotation { get; }
    }

    public partial class PdfAnnotationLostFocusEventArgs : EventArgs {
        public PdfAnnotationLostFocusEventArgs(PdfAnnotationFacade annotation) { Annotation = annotation; }
        public PdfAnnotationFacade Annotation { get; }
    }

    public partial class PdfAnnotationChangedEventArgs : EventArgs {
        public PdfAnnotationChangedEventArgs(PdfAnnotationFacade annotation) { Annotation = annotation; }
        public PdfAnnotationFacade Annotation { get; }
    }
}
