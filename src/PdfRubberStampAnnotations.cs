/*
 * Lets the user place rubber stamp annotations on a PDF shown in the viewer and edit the selected
 * stamp in a property grid. Choosing a stamp in the accordion stores its icon name in
 * creatingAnnotationType and starts a drag. The stamp is then created either by dropping on a page
 * or by a later left click on a page. Viewer focus events keep selectedItem and the grid in step,
 * and the same Ctrl+O and Ctrl+S shortcuts are wired to the viewer, accordion and grid. Every
 * document the viewer edits is written to one temp file, which Dispose deletes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using DevExpress.Pdf;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraPdfViewer;
using DevExpress.XtraVerticalGrid;

namespace DevExpress.Docs.Demos {
	public partial class PdfRubberStampAnnotations: PdfTutorialControl {
		/// <summary>
		/// One temp path per process, created when the type initializes and shared by every
		/// instance; the constructor and the New command both write the editing document here.
		/// </summary>
		static readonly string editingTempFilePath = Path.GetTempFileName();
		/// <summary>
		/// The annotation currently shown in the property grid, compared by reference in
		/// SelectContent; null when nothing is selected.
		/// </summary>
		PdfAnnotationFacade selectedItem;
		/// <summary>
		/// Icon name of the stamp waiting to be placed, such as "Draft" or "#DReviewed"; null when
		/// no creation is pending.
		/// </summary>
		string creatingAnnotationType;

		public override bool UseEmptyRootPadding { get { return true; } }
		public override bool NoGap { get { return true; } }
		/// <summary>
		/// True only when the mouse is over a page: GetDocumentPosition returns null for points
		/// outside every page.
		/// </summary>
		bool CursorIsOverPage {
			get { return pdfViewer.GetDocumentPosition(pdfViewer.PointToClient(MousePosition), false) != null; }
		}

		public PdfRubberStampAnnotations() {
			InitializeComponent();
			try {
				File.Copy(DemoUtils.GetRelativePath("PageContent.pdf"), editingTempFilePath, true);
				pdfViewer.LoadDocument(editingTempFilePath);
				// Starts with a copy of the sample file, then adds stamps to the first three
				// pages. One is placed by point and the others by rectangle.
				pdfViewer.GetDocumentFacade().Pages[0].AddRubberStampAnnotation(new PdfPoint(400, 40), "Approved");
				pdfViewer.GetDocumentFacade().Pages[0].AddRubberStampAnnotation(new PdfRectangle(340, 740, 440, 780), "#DReviewed");
				pdfViewer.GetDocumentFacade().Pages[1].AddRubberStampAnnotation(new PdfRectangle(420, 740, 520, 780), "#DReviewed");
				pdfViewer.GetDocumentFacade().Pages[2].AddRubberStampAnnotation(new PdfRectangle(420, 740, 520, 780), "#DReviewed");
				pdfViewer.GetDocumentFacade().Pages[2].AddRubberStampAnnotation(new PdfRectangle(350, 130, 450, 190), "SHSignHere");

				accordionControl.MouseDown += AccordionControlMouseDown;
				accordionControl.KeyDown += ProcessCommonKeys;
				accordionControl.DragEnter += AccordionControlDragEnter;
				accordionControl.QueryContinueDrag += AccordionControlQueryContinueDrag;
				pdfViewer.KeyDown += ProcessCommonKeys;
				pdfViewer.KeyDown += PdfViewerKeyDown;
				pdfViewer.MouseMove += PdfViewerMouseMove;
				pdfViewer.MouseUp += PdfViewerMouseUp;
				pdfViewer.DragEnter += PdfViewerDragEnter;
				pdfViewer.DragOver += PdfViewerDragOver;
				pdfViewer.DragDrop += PdfViewerDragDrop;

				pdfViewer.AnnotationGotFocus += PdfViewer_AnnotationGotFocus;
				pdfViewer.AnnotationLostFocus += PdfViewer_AnnotationLostFocus;
				pdfViewer.AnnotationChanged += PdfViewer_AnnotationChanged;

				pdfViewer.EnableCustomToolMouseNavigation();
				propertyGridControl.KeyDown += ProcessCommonKeys;
			} catch { }
		}
		/// <summary>
		/// Shows a cross cursor and the custom tool only while a stamp is pending and the mouse is
		/// over a page; otherwise it returns to the hand tool.
		/// </summary>
		void PdfViewerMouseMove(object sender, MouseEventArgs e) {
			if (creatingAnnotationType != null && CursorIsOverPage) {
				pdfViewer.CursorMode = PdfCursorMode.CustomTool;
				pdfViewer.Cursor = Cursors.Cross;
			} else
				pdfViewer.CursorMode = PdfCursorMode.HandTool;
		}
		/// <summary>
		/// The dragged data is the icon name passed to DoDragDrop, not the field, so the drop still
		/// works after EndContentCreation has cleared the field.
		/// </summary>
		void PdfViewerDragDrop(object sender, DragEventArgs e) {
			CreateContent(e.Data.GetData(DataFormats.Text) as string, pdfViewer.PointToClient(new Point(e.X, e.Y)));
		}
		void PdfViewerDragOver(object sender, DragEventArgs e) {
			// Refusing the drop off a page keeps CreateContent from ever getting a null position
			// from a drop.
			e.Effect = pdfViewer.GetDocumentPosition(pdfViewer.PointToClient(new Point(e.X, e.Y)), false) == null ?
				DragDropEffects.None : DragDropEffects.All;
		}
		void PdfViewerDragEnter(object sender, DragEventArgs e) {
			PdfViewerDragOver(sender, e);
		}

		void PdfViewer_AnnotationChanged(object sender, PdfAnnotationChangedEventArgs e) {
			propertyGridControl.UpdateData();
		}
		void PdfViewer_AnnotationLostFocus(object sender, PdfAnnotationLostFocusEventArgs e) {
			SelectContent(null);
		}
		void PdfViewer_AnnotationGotFocus(object sender, PdfAnnotationGotFocusEventArgs e) {
			// Viewer page numbers start at 1 while Pages is indexed from 0. A name that matches
			// nothing gives null, which clears the selection.
			SelectContent(pdfViewer.GetDocumentFacade().Pages[e.Annotation.PageNumber - 1].Annotations.FirstOrDefault(
				a => a.Name == e.Annotation.Name));
		}
		void SelectContent(PdfAnnotationFacade item) {
			// Acts only on a real change. The grid is cleared first, and only rubber stamps get a
			// wrapper, so any other annotation type leaves the grid empty.
			if (selectedItem != item) {
				selectedItem = item;
				propertyGridControl.SelectedObject = null;
				if (item is PdfRubberStampAnnotationFacade)
					propertyGridControl.SelectedObject = new PdfRubberStampAnnotationFacadeWrapper((PdfRubberStampAnnotationFacade)item);
				pdfViewer.SelectAnnotation(1, "");
				// Gives focus back to the viewer so its key handlers, including Escape and the
				// page keys, receive the next keystrokes.
				pdfViewer.Focus();
			}
		}
		/// <summary>
		/// Expects a client point over a page. Callers check this first, because a null position
		/// would fail on PageNumber.
		/// </summary>
		void CreateContent(string iconName, Point location) {
			PdfDocumentPosition position = pdfViewer.GetDocumentPosition(location, false);
			PdfPageFacade page = pdfViewer.GetDocumentFacade().Pages[position.PageNumber - 1];
			PdfRubberStampAnnotationFacade annotation = page.AddRubberStampAnnotation(position.Point, iconName);
			// Selects the new stamp by name on its 1-based page.
			pdfViewer.SelectAnnotation(position.PageNumber, annotation.Name);
			pdfViewer.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Clears the pending stamp, the cursor and the accordion highlight, so the next click on a
		/// page only navigates.
		/// </summary>
		void EndContentCreation() {
			creatingAnnotationType = null;
			pdfViewer.Cursor = Cursors.Default;
			accordionControl.SelectedElement = null;
		}
		void PdfViewerMouseUp(object sender, MouseEventArgs e) {
			// Covers a click in the accordion that ends without a drop: the pending type stays
			// set, and the next left click on a page places the stamp and ends creation.
			if (e.Button == MouseButtons.Left && CursorIsOverPage && !string.IsNullOrEmpty(creatingAnnotationType)) {
				CreateContent(creatingAnnotationType, e.Location);
				EndContentCreation();
			}
		}
		void PdfViewerKeyDown(object sender, KeyEventArgs e) {
			switch (e.KeyCode) {
				case Keys.Escape:
					EndContentCreation();
					break;
				case Keys.Delete:
					if(selectedItem != null)
						SelectContent(null);
					break;
				case Keys.Next:
					// Clamps page moves to the range 1 to PageCount; on page 3 of 3, for example,
					// PageDown stays on 3.
					pdfViewer.CurrentPageNumber = Math.Min(pdfViewer.CurrentPageNumber + 1, pdfViewer.PageCount);
					break;
				case Keys.Prior:
					pdfViewer.CurrentPageNumber = Math.Max(pdfViewer.CurrentPageNumber - 1, 1);
					break;
			}
		}
		void AccordionControlMouseDown(object sender, MouseEventArgs e) {
			AccordionControlHitInfo hitInfo = accordionControl.CalcHitInfo(e.Location);
			AccordionElementBaseViewInfo item = hitInfo.ItemInfo;
			// Group headers and the File items map to no icon here, except the Sign Here group
			// header, which maps to "SHSignHere". For unmapped items the pending type stays null
			// and creation ends without a drag; New, Open and Save still run through their Click
			// handlers.
			if (hitInfo.HitTest.HasFlag(AccordionControlHitTest.Item) && item != null && item.Element != null) {
				creatingAnnotationType = null;
				if (item.Element == accordionControlDraftElement)
					creatingAnnotationType = "Draft";
				if (item.Element == accordionControlAsIsElement)
					creatingAnnotationType = "AsIs";
				if (item.Element == accordionControlApprovedElement)
					creatingAnnotationType = "Approved";
				if (item.Element == accordionControlDConfidentialElement)
					creatingAnnotationType = "#DConfidential";
				if (item.Element == accordionControlNotApprovedElement)
					creatingAnnotationType = "NotApproved";
				if (item.Element == accordionControlInitialHereElement)
					creatingAnnotationType = "SHInitialHere";
				if (item.Element == accordionControlSignHereElement)
					creatingAnnotationType = "SHSignHere";
				if (item.Element == accordionControlTopSecretElement)
					creatingAnnotationType = "TopSecret";
				if (item.Element == accordionControlDApprovedElement)
					creatingAnnotationType = "#DApproved";
				if (item.Element == accordionControlDRevisedElement)
					creatingAnnotationType = "#DRevised";
				if (item.Element == accordionControlDReviewedElement)
					creatingAnnotationType = "#DReviewed";
				if (item.Element == accordionControlDReceivedElement)
					creatingAnnotationType = "#DReceived";
				if (item.Element == accordionControlSignHereElements)
					creatingAnnotationType = "SHSignHere";
				if (item.Element == accordionControlWitnessHereElement)
					creatingAnnotationType = "SHWitness";
				if (item.Element == accordionControlSHAcceptedElement)
					creatingAnnotationType = "SHAccepted";
				if (item.Element == accordionControlSHRejectedElement)
					creatingAnnotationType = "SHRejected";
				if (item.Element == accordionControlExperimentalElement)
					creatingAnnotationType = "Experimental";
				if (item.Element == accordionControlExpiredElement)
					creatingAnnotationType = "Expired";
				if (item.Element == accordionControlFinalElement)
					creatingAnnotationType = "Final";
				if (item.Element == accordionControlSoldElement)
					creatingAnnotationType = "Sold";
				if (item.Element == accordionControlDepartmentalElement)
					creatingAnnotationType = "Departmental";
				if (item.Element == accordionControlForCommentElement)
					creatingAnnotationType = "ForComment";
				if (item.Element == accordionControlNotForPublicReleaseElement)
					creatingAnnotationType = "NotForPublicRelease";
				if (item.Element == accordionControlForPublicReleaseElement)
					creatingAnnotationType = "ForPublicRelease";

				if (string.IsNullOrEmpty(creatingAnnotationType)) {
					EndContentCreation();
					return;
				}
				// Starts dragging the icon name; the viewer's drag handlers decide where it may
				// land.
				accordionControl.DoDragDrop(creatingAnnotationType, DragDropEffects.All);
			}
		}
		void AccordionControlDragEnter(object sender, DragEventArgs e) {
			// Refuses drops back onto the accordion itself.
			e.Effect = DragDropEffects.None;
		}
		void AccordionControlQueryContinueDrag(object sender, QueryContinueDragEventArgs e) {
			// At drop time the drag is cancelled unless the cursor is over a page. If it is over a
			// page, pending creation is cleared and PdfViewerDragDrop creates the stamp from the
			// dragged text.
			if (e.Action == DragAction.Drop) {
				if (!CursorIsOverPage)
					e.Action = DragAction.Cancel;
				else
					EndContentCreation();
			}
		}
		void AccordionControlOpenElementClick(object sender, EventArgs e) {
			// The helper loads the chosen file into the processor. The processor saves it to a new
			// temp file, the viewer loads that copy, and the copy is then deleted. The selection
			// is reset and the zoom is restored.
			using(PdfDocumentProcessor dp = new PdfDocumentProcessor()) {
				using (PdfDocumentProcessorAndViewerFileHelper helper = new PdfDocumentProcessorAndViewerFileHelper(dp, pdfViewer)) {
					if (helper.LoadDocumentWithDialog())
						try {
							string path = Path.GetTempFileName();
							dp.SaveDocument(path);
							pdfViewer.LoadDocument(path);
							File.Delete(path);
							SelectContent(null);
							pdfViewer.ZoomMode = PdfZoomMode.FitToVisible;
						}
						catch {
							// Any failure while saving, loading or deleting is reported in a
							// message box instead of being thrown.
							XtraMessageBox.Show("An error occurred while processing the PDF document", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						}
				}
			}
		}
		void AccordionControlSaveElementClick(object sender, EventArgs e) {
			new PdfViewerFileHelper(pdfViewer).SaveDocument();
		}
		/// <summary>
		/// Shared by the viewer, the accordion and the property grid, so Ctrl+S and Ctrl+O work
		/// whichever of them has focus.
		/// </summary>
		void ProcessCommonKeys(object sender, KeyEventArgs e) {
			if (e.Control) {
				switch(e.KeyCode) {
					case Keys.S:
						AccordionControlSaveElementClick(this, EventArgs.Empty);
						break;
					case Keys.O:
						AccordionControlOpenElementClick(this, EventArgs.Empty);
						break;
				}
			}
		}
		void UnsubscribeFromEvents() {
			if (pdfViewer != null) {
				pdfViewer.KeyDown -= PdfViewerKeyDown;
				pdfViewer.KeyDown -= ProcessCommonKeys;
				pdfViewer.MouseUp -= PdfViewerMouseUp;
			}
			if (accordionControl != null) {
				accordionControl.MouseDown -= AccordionControlMouseDown;
				accordionControl.KeyDown -= ProcessCommonKeys;
				accordionControl.DragEnter -= AccordionControlDragEnter;
				accordionControl.QueryContinueDrag -= AccordionControlQueryContinueDrag;
			}
			if (propertyGridControl != null) {
				propertyGridControl.KeyDown -= ProcessCommonKeys;
			}
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
			// Catches Escape at the control level before any child handles it, so a pending stamp
			// is cancelled whichever child has focus.
			if (keyData == Keys.Escape)
				EndContentCreation();
			return base.ProcessCmdKey(ref msg, keyData);
		}

		private void accordionControlNewElement_Click(object sender, EventArgs e) {
			// The constructor's document was loaded from this same temp path, so the viewer closes
			// its document before the file is overwritten with a blank single-page A4 document.
			pdfViewer.CloseDocument();
			using (PdfDocumentProcessor pdf = new PdfDocumentProcessor()) {
				pdf.CreateEmptyDocument();
				pdf.AddNewPage(PdfPaperSize.A4);
				pdf.SaveDocument(editingTempFilePath);
			}

			pdfViewer.LoadDocument(editingTempFilePath);
			SelectContent(null);
			pdfViewer.ZoomMode = PdfZoomMode.FitToVisible;
		}

		protected override void Dispose(bool disposing) {
			if(disposing) {
				UnsubscribeFromEvents();
				try {
					// Removes the shared temp file; any error from the delete is ignored so
					// disposal continues.
					File.Delete(editingTempFilePath);
				}
				catch {
				}
				if(components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
