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
//   rectangle; Scale is client pixels per page unit.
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

        public PdfViewer() {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            AutoScroll = true;
            BackColor = Color.FromArgb(0x80, 0x80, 0x80);
            Processor.DocumentChanged += (s, e) => OnProcessorChanged();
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

        [DefaultValue(false)]
        public bool DetachStreamAfterLoadComplete { get; set; }
        [DefaultValue(false)]
        public bool ReadOnly { get; set; }
        public PdfNavigationPaneVisibility NavigationPaneInitialVisibility { get; set; }
        public PdfNavigationPanePageVisibility NavigationPanePageVisibility { get; set; }
        public PdfCursorMode CursorMode { get; set; }
        public PdfZoomMode ZoomMode {
            get => zoomMode;
            set { zoomMode = value; UpdateLayout(); }
        }

        public bool IsDocumentOpened => Processor.Document != null;
        public int PageCount => drawings.Length;

        public void LoadDocument(string path) => Processor.LoadDocument(path);

        /// <summary>Asks for a PDF file and loads it; false when cancelled.</summary>
        public bool LoadDocument() {
            throw new NotImplementedException();
        }

        public void SaveDocument(string path) => Processor.SaveDocument(path);

        /// <summary>Asks for a path and saves the document there; false when cancelled.</summary>
        public bool SaveDocument() {
            throw new NotImplementedException();
        }

        public void CloseDocument() => Processor.CloseDocument();

        public PdfDocumentFacade GetDocumentFacade() => Processor.DocumentFacade;

        public int CurrentPageNumber {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>Scroll offsets in client pixels.</summary>
        public float HorizontalScrollPosition {
            get => -AutoScrollPosition.X;
            set => AutoScrollPosition = new Point((int)value, VerticalScrollPositionInt);
        }
        public float VerticalScrollPosition {
            get => -AutoScrollPosition.Y;
            set => AutoScrollPosition = new Point(-AutoScrollPosition.X, (int)value);
        }
        int VerticalScrollPositionInt => -AutoScrollPosition.Y;

        /// <summary>Scrolls so that the position is in view.</summary>
        public void EnsureVisibility(PdfDocumentPosition position) {
            throw new NotImplementedException();
        }

        /// <summary>The page and page point under a client point; null off the pages unless inPage, which takes the nearest page and keeps the point in it.</summary>
        public PdfDocumentPosition GetDocumentPosition(PointF clientPoint, bool inPage) {
            throw new NotImplementedException();
        }

        public PointF GetClientPoint(PdfDocumentPosition position) {
            throw new NotImplementedException();
        }

        /// <summary>Client pixels per page unit.</summary>
        internal float Scale { get; private set; } = 1;

        /// <summary>A page's rectangle in client coordinates.</summary>
        internal RectangleF GetPageClientBounds(int pageNumber) {
            throw new NotImplementedException();
        }

        /// <summary>Re-reads the pages for drawing from the processor's document and repaints.</summary>
        internal void RefreshPages() {
            throw new NotImplementedException();
        }

        void OnProcessorChanged() {
            RefreshPages();
        }

        void UpdateLayout() {
        }
    }
}
