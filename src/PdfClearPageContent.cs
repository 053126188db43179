/*
 * Lets the user drag a rectangle on one page of the PDF viewer and erase the chosen kinds of
 * content inside it. The mouse handlers store the drag's start and end as page positions, which
 * the paint handler draws as an outline (dashed while dragging) and the clear button turns into a
 * region for the page's ClearContent call. Loading another document resets the selection.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Pdf;
using DevExpress.XtraPdfViewer;

namespace DevExpress.Docs.Demos {
	public partial class PdfClearPageContent : PdfTutorialControl {
		public override bool UseEmptyRootPadding => true;
		public override bool NoGap => true;

		/// <summary>
		/// Pen for the outline while a drag is under way; Dispose releases it.
		/// </summary>
		readonly Pen selectionInProgresPen = new Pen(SystemColors.Highlight, 1.0f) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash };
		PdfDocumentPosition startPos;
		PdfDocumentPosition endPos;
		bool selectionInProgress;

		public PdfClearPageContent() {
			InitializeComponent();

			pdfViewer.DetachStreamAfterLoadComplete = true;
			pdfViewer.ZoomMode = PdfZoomMode.FitToVisible;
			pdfViewer.CursorMode = PdfCursorMode.Custom;

			pdfViewer.MouseDown += OnViewerMouseDown;
			pdfViewer.MouseMove += OnViewerMouseMove;
			pdfViewer.MouseUp += OnViewerMouseUp;
			pdfViewer.Paint += OnViewerPaint;
			pdfViewer.EnableCustomToolMouseNavigation();

			// Preset selection on page 1 in page coordinates, so the clear button has a region
			// before any drag.
			startPos = new PdfDocumentPosition(1, new PdfPoint(100, 500));
			endPos = new PdfDocumentPosition(1, new PdfPoint(400, 750));

			// If the bundled sample fails to load, the whole control is disabled.
			try {
				pdfViewer.LoadDocument(DemoUtils.GetRelativePath("PageContent.pdf"));
			} catch {
				Enabled = false;
			}
		}

		void OnViewerPaint(object sender, PaintEventArgs e) {
			if(startPos != null && endPos != null) {
				PointF start = pdfViewer.GetClientPoint(startPos);
				PointF end = pdfViewer.GetClientPoint(endPos);
				// A drag can run in any direction, so the corners are sorted: start (300,200) and
				// end (100,50) give left 100, top 50, right 300, bottom 200.
				RectangleF rect = RectangleF.FromLTRB(Math.Min(start.X, end.X), Math.Min(start.Y, end.Y), Math.Max(start.X, end.X), Math.Max(start.Y, end.Y));
				e.Graphics.DrawRectangle(selectionInProgress ? selectionInProgresPen : SystemPens.Highlight, rect.X, rect.Y, rect.Width, rect.Height);
			}
		}

		void UpdateButton() {
			clearContentBtn.Enabled = endPos != null && startPos != null;
		}

		void OnViewerMouseMove(object sender, MouseEventArgs e) {
			PdfDocumentPosition pos = pdfViewer.GetDocumentPosition(e.Location, false);
			pdfViewer.Cursor = pos != null ? Cursors.Cross : Cursors.Arrow;
			// The end only follows the cursor while it stays on the start page; off the page,
			// endPos keeps its last value.
			if(selectionInProgress && pos != null && pos.PageNumber == startPos.PageNumber) {
				endPos = pos;
				pdfViewer.Invalidate();
			}
			UpdateButton();
		}

		void OnViewerMouseDown(object sender, MouseEventArgs e) {
			// Null when the press is outside any page, so no drag starts and the button stays
			// disabled.
			startPos = pdfViewer.GetDocumentPosition(e.Location, false);
			selectionInProgress = startPos != null;
			endPos = null;
			pdfViewer.Invalidate();
			UpdateButton();
		}

		void OnViewerMouseUp(object sender, MouseEventArgs e) {
			selectionInProgress = false;
			pdfViewer.Invalidate();
			UpdateButton();
		}

		void OnButtonClearContentClick(object sender, EventArgs e) {
			if(startPos != null && endPos != null) {
				// PageNumber counts from 1, while Pages is indexed from 0.
				int index = startPos.PageNumber - 1;
				PdfRectangle regionToClear = new PdfRectangle(Math.Min(startPos.Point.X, endPos.Point.X), Math.Min(startPos.Point.Y, endPos.Point.Y), Math.Max(startPos.Point.X, endPos.Point.X), Math.Max(startPos.Point.Y, endPos.Point.Y));
				// Both ends are reset before clearing, so the outline is not drawn again and
				// UpdateButton disables the button.
				startPos = null;
				endPos = null;
				PdfClearContentRegions regions = new PdfClearContentRegions();
				regions.Add(regionToClear);
				// The boxes mean "keep", so each Clear flag is the negation of its box.
				pdfViewer.GetDocumentFacade().Pages[index].ClearContent(regions, new PdfClearContentOptions() { ClearAnnotations = !checkAnnotationsOpt.Checked, ClearGraphics = !checkGraphicsOpt.Checked, ClearImages = !checkImagesOpt.Checked, ClearText = !checkTextOpt.Checked });
				UpdateButton();
			}
		}

		void OnButtonOpenClick(object sender, EventArgs e) {
			if(pdfViewer.LoadDocument()) {
				pdfViewer.ZoomMode = PdfZoomMode.FitToVisible;
				// Save As is enabled only after a successful load.
				saveAsBtn.Enabled = pdfViewer.IsDocumentOpened;
				startPos = null;
				endPos = null;
				UpdateButton();
			}
		}

		void OnSaveButtonClick(object sender, EventArgs e) {
			pdfViewer.SaveDocument();
		}

		protected override void Dispose(bool disposing) {
			if(disposing) {
				selectionInProgresPen.Dispose();
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
	}
}
