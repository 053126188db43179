/*
 * A Windows Forms demo that lists a PDF's text markup annotations in a tree grouped by page, shows
 * the focused annotation's properties in a property grid and draws a highlight over it in the
 * viewer. The PdfDocumentProcessor holds the document that is edited, while the viewer only shows
 * a copy: after a delete, a find-and-mark or a property edit, the processor saves to a temp file
 * and the viewer reloads that file. UpdateTreeList rebuilds the tree from the processor. Changing
 * the focused node drives the property grid, the scrolling and the paint overlay.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using DevExpress.DXperience.Demos;
using DevExpress.Pdf;
using DevExpress.Pdf.Native;
using DevExpress.Utils;
using DevExpress.Utils.Commands;
using DevExpress.Utils.Drawing;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraPdfViewer.Commands;
using DevExpress.XtraSplashScreen;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;

using DevExpress.Docs.Demos.Pdf.Forms;

namespace DevExpress.Docs.Demos {
    public partial class PdfTextMarkupAnnotations : TutorialControlBase {
        const string documentName = "TextMarkup.pdf";
        const string annotationDataPropertyName = "AnnotationData";

        /// <summary>
        /// Registers type converters for PdfRectangle and PdfRGBColor through TypeDescriptor, which
        /// affects every use of those types in the process, so the property grid can show and edit
        /// annotation bounds and colors.
        /// </summary>
        static PdfTextMarkupAnnotations() {
            TypeDescriptor.AddAttributes(typeof(PdfRectangle), new TypeConverterAttribute(typeof(PdfRectangleTypeConverter)));            
            TypeDescriptor.AddAttributes(typeof(PdfRGBColor), new TypeConverterAttribute(typeof(PdfRGBColorTypeConverter)));
        }

        public override bool NoGap {
            get { return true; }
        }

        readonly PdfDocumentProcessor _documentProcessor = new PdfDocumentProcessor();
        readonly PdfDocumentProcessorAndViewerFileHelper _fileHelper;

        /// <summary>
        /// Reset by UpdateTreeList before its page loop, and set by CancelAnnotationsRetrieving;
        /// the loop checks it before each page.
        /// </summary>
        bool _cancelAnnotationsRetrieving;
        /// <summary>
        /// Fixed file in the temp folder that ReloadDocument writes to and the viewer then loads
        /// from.
        /// </summary>
        string _tempFileName;

        /// <summary>
        /// InitializeComponent must run first because the file helper needs the pdfViewer instance.
        /// The control is disabled when the demo document fails to load.
        /// </summary>
        public PdfTextMarkupAnnotations() {
            InitializeComponent();
            _tempFileName = Path.GetTempPath() + documentName;
            _fileHelper = new PdfDocumentProcessorAndViewerFileHelper(_documentProcessor, pdfViewer);
            Enabled = _fileHelper.LoadDemoDocument(documentName);
            pdfViewer.Paint += OnPdfViewerPaint;
            propertyGridControl.DataSourceChanged += OnPropertyGridControlDataSourceChanged;
            UpdateTreeList();
        }

        /// <summary>
        /// Runs each time the grid gets a new data source, so the Quads, Replies and Reviews rows
        /// stay hidden for every selected annotation. Any name without a row is skipped.
        /// </summary>
        void OnPropertyGridControlDataSourceChanged(object sender, EventArgs e) {
            string[] fieldNames = { "Quads", "Replies", "Reviews" };
            foreach(string fieldName in fieldNames) {
                BaseRow row = propertyGridControl.GetRowByFieldName(fieldName);
                if (row != null)
                    row.Visible = false;
            }
        }

        /// <summary>
        /// Stops UpdateTreeList before its next page; the tree then stays empty, because its
        /// DataSource was set to null at the start.
        /// </summary>
        public void CancelAnnotationsRetrieving() {
            _cancelAnnotationsRetrieving = true;
        }

        /// <summary>
        /// Page rows carry no annotation data and are ignored. An annotation node's parent is its
        /// page row, whose Id is the page number. Invalidate repaints the viewer so
        /// OnPdfViewerPaint moves the highlight.
        /// </summary>
        void UpdateSelectedAnnotation() {
            TreeListNode node = treeList.FocusedNode;
            if (node != null) {
                PdfTextMarkupAnnotationData annotationData = node[annotationDataPropertyName] as PdfTextMarkupAnnotationData;
                if (annotationData != null) {
                    int pageNumber = (int)node.ParentNode["Id"];
                    PdfDocumentPosition focusedAnnotationPosition = new PdfDocumentPosition(pageNumber, annotationData.Bounds.BottomRight);
                    pdfViewer.EnsureVisibility(focusedAnnotationPosition);
                    pdfViewer.Invalidate();
                }
            }
        }

        /// <summary>
        /// Builds a flat list with one row per page that has annotations, followed by that page's
        /// annotation rows. Example: with 3 pages and two annotations on page 2, it holds page row
        /// Id 2, then annotation rows Id 4 and 5 with PageNumber 2. Progress sent after each page
        /// is 33, 67 and 100.
        /// </summary>
        void UpdateTreeList() {
            try {
                treeList.DataSource = null;
                SplashScreenManager.ShowForm(this, typeof(PdfProgressForm), true, true);
                SplashScreenManager splashScreenManager = SplashScreenManager.Default;
                splashScreenManager.SetWaitFormCaption("Retrieving annotations...");
                int pageCount = _documentProcessor.Document.Pages.Count;
                List<TreeListItem> items = new List<TreeListItem>();
                // Annotation ids start after the last page number so they never clash with page
                // rows, whose Id is the page number.
                int id = pageCount + 1;
                _cancelAnnotationsRetrieving = false;
                for(int pageNumber = 1; pageNumber <= pageCount && !_cancelAnnotationsRetrieving; pageNumber++) {
                    IList<PdfTextMarkupAnnotationData> list = _documentProcessor.GetMarkupAnnotationData(pageNumber).OfType<PdfTextMarkupAnnotationData>().ToList();
                    if (list.Count > 0) {
                        items.Add(new TreeListItem(pageNumber));
                        foreach(PdfTextMarkupAnnotationData annotationData in list)
                            items.Add(new TreeListItem(id++, pageNumber, annotationData));
                    }
                    splashScreenManager.SendCommand(WaitFormCommand.CmdId, Convert.ToInt32(100.0 * pageNumber / pageCount));
                    splashScreenManager.SendCommand(WaitFormCommand.CancelId, this);
                }

                // Counts rows gathered so far, so after a cancel the grid may be shown even though
                // the tree stays empty.
                if (items.Count == 0)
                    propertyGridControl.Hide();
                else {
                    propertyGridControl.Show();
                }

                if (!_cancelAnnotationsRetrieving) {
                    treeList.DataSource = items;
                    treeList.ExpandAll();
                }
            }
            finally {
                // Closes the wait form even when reading annotations throws.
                SplashScreenManager.CloseForm();
            }
        }

        /// <summary>
        /// Scroll positions are saved first and restored afterwards so the reload does not jump the
        /// view. Any exception from saving or loading is swallowed, so the restore still runs.
        /// </summary>
        void ReloadDocument() {
            float hPosition = pdfViewer.HorizontalScrollPosition;
            float vPosition = pdfViewer.VerticalScrollPosition;
            try {
                if (_documentProcessor != null && _documentProcessor.Document != null) {
                    // Closing the viewer first releases the document it shows, which after the
                    // first reload is the same temp file about to be overwritten.
                    pdfViewer.CloseDocument();
                    _documentProcessor.SaveDocument(_tempFileName);
                }
                pdfViewer.LoadDocument(_tempFileName);
            }
            catch {
            }
            pdfViewer.HorizontalScrollPosition = hPosition;
            pdfViewer.VerticalScrollPosition = vPosition;
        }

        /// <summary>
        /// Does nothing for a page row, since only annotation rows hold data. The tree is rebuilt
        /// from the processor before the viewer reloads the saved copy.
        /// </summary>
        void DeleteAnnotation() {
            TreeListNode node = treeList.FocusedNode;
            if (node != null) {
                PdfTextMarkupAnnotationData annotationData = node[annotationDataPropertyName] as PdfTextMarkupAnnotationData;
                if (annotationData != null) {
                    _documentProcessor.DeleteMarkupAnnotation(annotationData);
                    UpdateTreeList();
                    ReloadDocument();
                }
            }
        }

        void OnButtonOpenClick(object sender, EventArgs e) {
            _fileHelper.LoadDocumentWithDialog();
            UpdateTreeList();
        }

        /// <summary>
        /// Marks every match of the entered text with the chosen markup type. An empty search text
        /// or a cancelled dialog changes nothing.
        /// </summary>
        void OnButtonFindClick(object sender, EventArgs e) {
            PdfFindAndMarkupForm form = new PdfFindAndMarkupForm();
            if (form.ShowDialog(this) == DialogResult.OK) {
                string textToFind = form.TextToFind;
                if (!string.IsNullOrEmpty(textToFind)) {
                    PdfTextMarkupAnnotationType markupType = form.MarkupType;
                    PdfTextSearchResults searchResults = _documentProcessor.FindText(textToFind);
                    if (searchResults.Status == PdfTextSearchStatus.Found) {
                        // Relies on each FindText call moving on to the next match and ends once
                        // the status is no longer Found. The tree and viewer refresh only when at
                        // least one match was marked.
                        while (searchResults.Status == PdfTextSearchStatus.Found) {
                            _documentProcessor.AddTextMarkupAnnotation(searchResults.PageNumber, searchResults.Rectangles, markupType);
                            searchResults = _documentProcessor.FindText(textToFind);
                        }
                        UpdateTreeList();
                        ReloadDocument();
                    }
                }
            }
        }

        /// <summary>
        /// Converts the focused annotation's top-left and bottom-right corners from page
        /// coordinates to viewer client points, then fills that rectangle with the highlight color
        /// at alpha 128 (about half opaque). Nothing is drawn for a page row or when no node has
        /// focus.
        /// </summary>
        void OnPdfViewerPaint(object sender, PaintEventArgs e) {
            TreeListNode node = treeList.FocusedNode;
            if (node != null) {
                PdfTextMarkupAnnotationData annotationData = node[annotationDataPropertyName] as PdfTextMarkupAnnotationData;
                if (annotationData != null) {
                    int pageNumber = (int)node.ParentNode["Id"];

                    PdfDocumentPosition position1 = new PdfDocumentPosition(pageNumber, annotationData.Bounds.TopLeft);
                    PdfDocumentPosition position2 = new PdfDocumentPosition(pageNumber, annotationData.Bounds.BottomRight);

                    PointF point1 = pdfViewer.GetClientPoint(position1);
                    PointF point2 = pdfViewer.GetClientPoint(position2);
                    using (GraphicsCache cache = new GraphicsCache(e)) {
                        cache.FillRectangle(Color.FromArgb(128, SystemColors.Highlight), RectangleF.FromLTRB(point1.X, point1.Y, point2.X, point2.Y));
                    }
                }
            }
        }

        /// <summary>
        /// Saves what the viewer shows, which includes the processor's changes only after a reload
        /// has run.
        /// </summary>
        void OnButtonSaveAsClick(object sender, EventArgs e) {
            var command = new PdfSaveAsFileCommand(pdfViewer);
            command.Execute();
        }

        /// <summary>
        /// A page row makes the as-cast yield null, so the grid is cleared for it.
        /// </summary>
        void OnFocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e) {
            if (e.Node != null) {
                propertyGridControl.SelectedObject = e.Node[annotationDataPropertyName] as PdfTextMarkupAnnotationData;
                UpdateSelectedAnnotation();
            }
            else
                propertyGridControl.SelectedObject = null;
        }

        void OnTreeListKeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Delete)
                DeleteAnnotation();
        }

        /// <summary>
        /// Focuses the node under the cursor before opening the menu, so the menu's delete acts on
        /// the clicked row and not on the one focused before.
        /// </summary>
        void OnTreeListMouseDown(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Right) {
                TreeListHitInfo hitInfo = treeList.CalcHitInfo(e.Location);
                if (hitInfo.Node != null) {
                    treeList.SetFocusedNode(hitInfo.Node);
                    popupMenu.ShowPopup(Control.MousePosition);
                }
            }
        }

        /// <summary>
        /// The grid edits the annotation data object, and the reload makes the viewer show the
        /// document with the change.
        /// </summary>
        void OnCellValueChanged(object sender, DevExpress.XtraVerticalGrid.Events.CellValueChangedEventArgs e) {
            ReloadDocument();
            UpdateSelectedAnnotation();
        }

        void OnDeleteAnnotationItemClick(object sender, ItemClickEventArgs e) {
            DeleteAnnotation();
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null)
                    components.Dispose();
                _documentProcessor.Dispose();
                _fileHelper.Dispose();
                // Removes the handlers attached in the constructor.
                pdfViewer.Paint -= OnPdfViewerPaint;
                propertyGridControl.DataSourceChanged -= OnPropertyGridControlDataSourceChanged;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// One tree row. Page rows use only Id (the page number). Annotation rows set PageNumber to
        /// their page row's Id and carry the annotation data.
        /// </summary>
        class TreeListItem {
            readonly int _id;
            readonly int _pageNumber;
            readonly PdfMarkupAnnotationData _annotationData;

            public int Id {
                get { return _id; }
            }
            public int PageNumber {
                get { return _pageNumber; }
            }
            public PdfMarkupAnnotationData AnnotationData {
                get { return _annotationData; }
            }
            /// <summary>
            /// Falls back in order through name, subject, contents and author, skipping null or
            /// empty values, then to the bounds. Example: Left 72.4, Top 700.6 gives "X = 72, Y =
            /// 701, …", since the format rounds to whole numbers.
            /// </summary>
            public string Title {
                get {
                    if (_annotationData == null)
                        return "Page " + _id;
                    if (!string.IsNullOrEmpty(_annotationData.Name))
                        return _annotationData.Name;
                    if (!string.IsNullOrEmpty(_annotationData.Subject))
                        return _annotationData.Subject;
                    if (!string.IsNullOrEmpty(_annotationData.Contents))
                        return _annotationData.Contents;
                    if (!string.IsNullOrEmpty(_annotationData.Author))
                        return _annotationData.Author;
                    return string.Format("X = {0:0}, Y = {1:0}, Width = {2:0}, Height = {3:0}", _annotationData.Bounds.Left, _annotationData.Bounds.Top, _annotationData.Bounds.Width, _annotationData.Bounds.Height);
                }
            }

            /// <summary>
            /// Page row: PageNumber stays 0 and AnnotationData stays null, which Title and the
            /// focus handlers treat as "not an annotation".
            /// </summary>
            public TreeListItem(int pageNumber) {
                this._id = pageNumber;
            }
            public TreeListItem(int id, int pageNumber, PdfMarkupAnnotationData annotationData) {
                this._id = id;
                this._pageNumber = pageNumber;
                this._annotationData = annotationData;
            }
        }
    }
}
