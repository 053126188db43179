// Replacement for the outside PDF viewer: a scrollable control that shows one open document (its page drawing is a plain stand-in, see PdfPageDrawing.cs).
//
// Design note for the other PDF areas (stamps, markup, forms, content):
// - The open document lives in a PdfDocumentProcessor (Processor): a PDFsharp PdfDocument in memory
//   (Processor.PdfSharpDocument). GetDocumentFacade() is the facade over it; its edits change that
//   document, and SaveDocument writes it.
// - To edit: change the PDFsharp objects (PdfPageFacade.PdfSharpPage, Processor.PdfSharpDocument),
//   then call Processor.RaiseDocumentChanged() (PdfDocumentFacade.Changed()): the viewer re-reads
//   the pages with PdfPig for drawing (RefreshPages) and repaints.
// - Page points (page units, Y up) to client points: GetClientPoint(position); back:
//   GetDocumentPosition(clientPoint, inPage). GetPageClientBounds(pageNumber) is a page's client
//   rectangle; PageScale is client pixels per page unit.
// - The PDFsharp document object is replaced after each change (PDFsharp saves a document only
//   once; see PdfDocumentProcessor): look PDFsharp objects up again after RaiseDocumentChanged().
// - Hooks: the partial methods below, each implemented by one area in its own partial file
//   (stubs/XtraPdfViewer/PdfViewer.<Area>.cs). Mouse hooks run before the viewer's own navigation
//   (hand-tool panning) and before the MouseDown/MouseMove/MouseUp events; set handled to stop the
//   navigation (the events are raised anyway). Paint hooks draw over the pages, before the Paint
//   event (the modules' own Paint handlers draw last). DocumentChanged hooks run after each load,
//   close or edit (reloaded: a document was loaded or closed).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Pdf;

namespace DevExpress.XtraPdfViewer {
    public enum PdfZoomMode { Custom, ActualSize, PageLevel, FitToWidth, FitToVisible }
    public enum PdfCursorMode { SelectTool, HandTool, MarqueeZoom, Custom, CustomTool }
    public enum PdfNavigationPaneVisibility { Default, Visible, Collapsed, Hidden }
    public enum PdfNavigationPanePageVisibility { Default, All, None, Bookmarks, Thumbnails }

    internal enum PdfViewerMouseAction { Down, Move, Up }

    public partial class PdfViewer : ScrollableControl {
        /// <summary>Client pixels between pages and around them.</summary>
        internal const int PageGap = 10;
        PdfZoomMode zoomMode = PdfZoomMode.Custom;
        PdfPageDrawing[] drawings = new PdfPageDrawing[0];
        UglyToad.PdfPig.PdfDocument source;
        PdfDocument shownDocument;
        Point? panStart;

        public PdfViewer() {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            AutoScroll = true;
            BackColor = Color.FromArgb(0x80, 0x80, 0x80);
            Processor.DocumentChanged += (s, e) => RefreshPages();
        }

        /// <summary>The open document's processor; its PDFsharp document is the one shown.</summary>
        internal PdfDocumentProcessor Processor { get; } = new PdfDocumentProcessor();

        #region extension hooks (implemented in the areas' own partial files)
        /// <summary>Stamps: annotation focus, selection and dragging.</summary>
        partial void OnAnnotationMouse(PdfViewerMouseAction action, MouseEventArgs e, ref bool handled);
        /// <summary>Forms: widget focus and value changes.</summary>
        partial void OnFormFieldMouse(PdfViewerMouseAction action, MouseEventArgs e, ref bool handled);
        partial void OnAnnotationKeyDown(KeyEventArgs e, ref bool handled);
        partial void OnFormFieldKeyDown(KeyEventArgs e, ref bool handled);
        /// <summary>Drawn over the pages, before the Paint event.</summary>
        partial void OnAnnotationPaint(Graphics graphics);
        partial void OnFormFieldPaint(Graphics graphics);
        partial void OnAnnotationDocumentChanged(bool reloaded);
        partial void OnFormFieldDocumentChanged(bool reloaded);
        #endregion

        /// <summary>The document is always read into memory, so no file stays open either way.</summary>
        [DefaultValue(false)]
        public bool DetachStreamAfterLoadComplete { get; set; }
        [DefaultValue(false)]
        public bool ReadOnly { get; set; }
        public PdfNavigationPaneVisibility NavigationPaneInitialVisibility { get; set; }
        public PdfNavigationPanePageVisibility NavigationPanePageVisibility { get; set; }
        /// <summary>HandTool pans with the left button; in Custom and CustomTool the mouse and wheel are left to the module.</summary>
        public PdfCursorMode CursorMode { get; set; }
        public PdfZoomMode ZoomMode {
            get => zoomMode;
            set { zoomMode = value; UpdateLayout(); }
        }

        public bool IsDocumentOpened => Processor.Document != null;
        public int PageCount => drawings.Length;

        public void LoadDocument(string path) {
            Processor.LoadDocument(path);
            AutoScrollPosition = Point.Empty;
        }

        /// <summary>Asks for a PDF file and loads it; false when cancelled or unreadable.</summary>
        public bool LoadDocument() {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = FileFilter }) {
                if (dialog.ShowDialog() != DialogResult.OK)
                    return false;
                try {
                    LoadDocument(dialog.FileName);
                    return true;
                }
                catch (Exception e) {
                    XtraEditors.XtraMessageBox.Show(this, "The file cannot be opened: " + e.Message, "Open", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }
        }
        const string FileFilter = "PDF Files (*.pdf)|*.pdf";

        public void SaveDocument(string path) => Processor.SaveDocument(path);

        /// <summary>Asks for a path and saves the document there; false when cancelled.</summary>
        public bool SaveDocument() {
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = FileFilter, DefaultExt = "pdf" }) {
                if (dialog.ShowDialog() != DialogResult.OK)
                    return false;
                SaveDocument(dialog.FileName);
                return true;
            }
        }

        public void CloseDocument() => Processor.CloseDocument();

        public PdfDocumentFacade GetDocumentFacade() => Processor.DocumentFacade;

        /// <summary>The page under the middle of the view; setting it scrolls to that page's top.</summary>
        public int CurrentPageNumber {
            get {
                float middle = ClientSize.Height / 2f;
                for (int number = 1; number <= PageCount; number++)
                    if (GetPageClientBounds(number).Bottom + PageGap / 2f >= middle)
                        return number;
                return PageCount;
            }
            set {
                if (value >= 1 && value <= PageCount)
                    VerticalScrollPosition = GetPageClientBounds(value).Top - PageGap - AutoScrollPosition.Y;
            }
        }

        /// <summary>Scroll offsets in client pixels.</summary>
        public float HorizontalScrollPosition {
            get => -AutoScrollPosition.X;
            set => AutoScrollPosition = new Point((int)value, -AutoScrollPosition.Y);
        }
        public float VerticalScrollPosition {
            get => -AutoScrollPosition.Y;
            set { AutoScrollPosition = new Point(-AutoScrollPosition.X, (int)value); Invalidate(); }
        }

        /// <summary>Scrolls the least that brings the position into view.</summary>
        public void EnsureVisibility(PdfDocumentPosition position) {
            PointF point = GetClientPoint(position);
            Point scroll = new Point(-AutoScrollPosition.X, -AutoScrollPosition.Y);
            if (point.X < 0 || point.X > ClientSize.Width)
                scroll.X += (int)(point.X - ClientSize.Width / 2f);
            if (point.Y < 0 || point.Y > ClientSize.Height)
                scroll.Y += (int)(point.Y - ClientSize.Height / 2f);
            AutoScrollPosition = scroll;
            Invalidate();
        }

        /// <summary>The page and page point under a client point; null off the pages unless inPage, which takes the nearest page and keeps the point in it.</summary>
        public PdfDocumentPosition GetDocumentPosition(PointF clientPoint, bool inPage) {
            int found = 0;
            float distance = float.MaxValue;
            for (int number = 1; number <= PageCount; number++) {
                RectangleF bounds = GetPageClientBounds(number);
                if (clientPoint.X >= bounds.Left && clientPoint.X <= bounds.Right && clientPoint.Y >= bounds.Top && clientPoint.Y <= bounds.Bottom) {
                    found = number;
                    break;
                }
                float d = Math.Max(0, Math.Max(bounds.Top - clientPoint.Y, clientPoint.Y - bounds.Bottom));
                if (inPage && d < distance) {
                    distance = d;
                    found = number;
                }
            }
            if (found == 0)
                return null;
            RectangleF page = GetPageClientBounds(found);
            float x = Math.Max(page.Left, Math.Min(page.Right, clientPoint.X)), y = Math.Max(page.Top, Math.Min(page.Bottom, clientPoint.Y));
            PdfRectangle crop = drawings[found - 1].CropBox;
            return new PdfDocumentPosition(found, new PdfPoint(crop.Left + (x - page.Left) / PageScale, crop.Top - (y - page.Top) / PageScale));
        }

        /// <summary>The client point of a page position; an empty point when no such page is open (a module may paint while it reloads).</summary>
        public PointF GetClientPoint(PdfDocumentPosition position) {
            if (position.PageNumber < 1 || position.PageNumber > PageCount)
                return PointF.Empty;
            RectangleF page = GetPageClientBounds(position.PageNumber);
            PdfRectangle crop = drawings[position.PageNumber - 1].CropBox;
            return new PointF(page.Left + (float)(position.Point.X - crop.Left) * PageScale, page.Top + (float)(crop.Top - position.Point.Y) * PageScale);
        }

        /// <summary>Client pixels per page unit.</summary>
        internal float PageScale { get; private set; } = 96f / 72;

        /// <summary>A page's rectangle in client coordinates; pages are stacked, centred, PageGap apart.</summary>
        internal RectangleF GetPageClientBounds(int pageNumber) {
            float top = PageGap;
            for (int i = 0; i < pageNumber - 1; i++)
                top += (float)drawings[i].CropBox.Height * PageScale + PageGap;
            PdfRectangle crop = drawings[pageNumber - 1].CropBox;
            float width = (float)crop.Width * PageScale, contentWidth = Math.Max(ClientSize.Width, AutoScrollMinSize.Width);
            return new RectangleF(AutoScrollPosition.X + Math.Max(PageGap, (contentWidth - width) / 2), AutoScrollPosition.Y + top, width, (float)crop.Height * PageScale);
        }

        /// <summary>Re-reads the pages for drawing from the processor's document and repaints; runs on each DocumentChanged.</summary>
        void RefreshPages() {
            foreach (PdfPageDrawing drawing in drawings)
                drawing.Dispose();
            source?.Dispose();
            source = null;
            drawings = new PdfPageDrawing[0];
            bool reloaded = shownDocument != Processor.Document;
            shownDocument = Processor.Document;
            if (shownDocument != null) {
                source = UglyToad.PdfPig.PdfDocument.Open(Processor.SaveToBytes());
                drawings = shownDocument.Pages.Select((page, i) => new PdfPageDrawing(source, i + 1, page.CropBox)).ToArray();
            }
            UpdateLayout();
            OnAnnotationDocumentChanged(reloaded);
            OnFormFieldDocumentChanged(reloaded);
        }

        void UpdateLayout() {
            if (PageCount > 0) {
                float maxWidth = (float)drawings.Max(d => d.CropBox.Width), maxHeight = (float)drawings.Max(d => d.CropBox.Height);
                float fitWidth = (ClientSize.Width - 2 * PageGap) / maxWidth, fitPage = Math.Min(fitWidth, (ClientSize.Height - 2 * PageGap) / maxHeight);
                if (zoomMode == PdfZoomMode.ActualSize)
                    PageScale = 96f / 72;
                else if (zoomMode == PdfZoomMode.FitToWidth)
                    PageScale = Math.Max(0.05f, fitWidth);
                else if (zoomMode == PdfZoomMode.FitToVisible || zoomMode == PdfZoomMode.PageLevel)
                    PageScale = Math.Max(0.05f, fitPage);
                float height = (float)drawings.Sum(d => d.CropBox.Height) * PageScale + (PageCount + 1) * PageGap;
                AutoScrollMinSize = new Size((int)(maxWidth * PageScale) + 2 * PageGap, (int)height);
            }
            else
                AutoScrollMinSize = Size.Empty;
            Invalidate();
        }

        protected override void OnResize(EventArgs e) {
            base.OnResize(e);
            UpdateLayout();
        }

        protected override void OnPaint(PaintEventArgs e) {
            for (int number = 1; number <= PageCount; number++) {
                RectangleF page = GetPageClientBounds(number);
                if (!page.IntersectsWith(e.ClipRectangle))
                    continue;
                e.Graphics.FillRectangle(Brushes.White, page);
                GraphicsState state = e.Graphics.Save();
                e.Graphics.SetClip(page, CombineMode.Intersect);
                drawings[number - 1].Draw(e.Graphics, page, PageScale);
                e.Graphics.Restore(state);
            }
            OnAnnotationPaint(e.Graphics);
            OnFormFieldPaint(e.Graphics);
            base.OnPaint(e);
        }

        bool CustomMouse => CursorMode == PdfCursorMode.Custom || CursorMode == PdfCursorMode.CustomTool;

        protected override void OnMouseDown(MouseEventArgs e) {
            Focus();
            bool handled = false;
            OnAnnotationMouse(PdfViewerMouseAction.Down, e, ref handled);
            OnFormFieldMouse(PdfViewerMouseAction.Down, e, ref handled);
            if (!handled && CursorMode == PdfCursorMode.HandTool && e.Button == MouseButtons.Left)
                panStart = new Point(e.X - AutoScrollPosition.X, e.Y - AutoScrollPosition.Y);
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e) {
            bool handled = false;
            OnAnnotationMouse(PdfViewerMouseAction.Move, e, ref handled);
            OnFormFieldMouse(PdfViewerMouseAction.Move, e, ref handled);
            if (!handled && panStart.HasValue) {
                AutoScrollPosition = new Point(panStart.Value.X - e.X, panStart.Value.Y - e.Y);
                Invalidate();
            }
            if (!handled && CursorMode == PdfCursorMode.HandTool)
                Cursor = Cursors.Hand;
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e) {
            bool handled = false;
            OnAnnotationMouse(PdfViewerMouseAction.Up, e, ref handled);
            OnFormFieldMouse(PdfViewerMouseAction.Up, e, ref handled);
            panStart = null;
            base.OnMouseUp(e);
        }

        /// <summary>Raised on each wheel turn; the viewer scrolls by itself except in the custom cursor modes.</summary>
        public new event MouseEventHandler MouseWheel;

        protected override void OnMouseWheel(MouseEventArgs e) {
            if (!CustomMouse)
                VerticalScrollPosition -= e.Delta * SystemInformation.MouseWheelScrollLines * 40f / 120;
            MouseWheel?.Invoke(this, e);
        }

        protected override void OnKeyDown(KeyEventArgs e) {
            bool handled = false;
            OnAnnotationKeyDown(e, ref handled);
            OnFormFieldKeyDown(e, ref handled);
            if (!handled)
                base.OnKeyDown(e);
        }

        protected override bool IsInputKey(Keys keyData) {
            Keys key = keyData & Keys.KeyCode;
            return key == Keys.Left || key == Keys.Right || key == Keys.Up || key == Keys.Down || key == Keys.PageUp || key == Keys.PageDown || base.IsInputKey(keyData);
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                foreach (PdfPageDrawing drawing in drawings)
                    drawing.Dispose();
                source?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
