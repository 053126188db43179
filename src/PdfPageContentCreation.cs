/*
 * Lets the user place text, image, shape and path content on the pages of a PDF shown in a
 * PdfViewer, then move, resize, reorder, delete and save it. Mouse and keyboard events from the
 * viewer, the accordion side menu and the property grid all act on shared state: the
 * PageContentController that owns the working document and its content, the selected item with its
 * drag helper, and a pending content type with its cursor. Content is created either by dragging
 * an accordion item onto a page, or, when that drag is cancelled, by clicking the item and then
 * clicking a page. The constructor, New and Open each put a document in a fresh temp file and
 * build a controller over it plus the shared editing temp file; New and Open dispose the previous
 * controller first.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Pdf;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraPdfViewer;
using DevExpress.XtraPdfViewer.CustomTools;

namespace DevExpress.Docs.Demos
{
    public class PdfPageContentCreation : DevExpress.DXperience.Demos.TutorialControlBase
    {
        /// <summary>
        /// The sample is copied to a temp file before loading, so the controller never works on
        /// this path directly.
        /// </summary>
        static readonly string demoDocumentPath = DemoUtils.GetRelativePath("PageContent.pdf");
        /// <summary>
        /// Static, so every instance of this control shares it: each controller receives it, Save
        /// reloads the viewer from it and Dispose deletes it. GetTempFileName creates the empty
        /// file when the type initializes.
        /// </summary>
        static readonly string editingTempFilePath = System.IO.Path.GetTempFileName();

        /// <summary>
        /// Owns the working document and its content list; New and Open replace it.
        /// </summary>
        PageContentController controller;
        /// <summary>
        /// Shown in the property grid and highlighted in the viewer; null when nothing is selected.
        /// SelectContent compares it by reference.
        /// </summary>
        PageContentData selectedItem;
        /// <summary>
        /// Drag and resize helper built from selectedItem in SelectContent; it is null whenever the
        /// selection is null.
        /// </summary>
        PdfPageDragItem dragManager;
        /// <summary>
        /// Set to the cross cursor when an accordion drag is cancelled. While it is non-null, the
        /// viewer shows it over pages and the drag helper no longer sets the cursor.
        /// </summary>
        Cursor currentCursor;
        /// <summary>
        /// One of "text", "image", "shape" or "path" while a content type from the accordion waits
        /// to be placed; null or empty means nothing is pending.
        /// </summary>
        string creatingContentType;

        IContainer components;
        AccordionContentContainer accordionContentContainer1;
        AccordionControlElement accordionControlElement2;
        PdfViewer pdfViewer;
        DevExpress.XtraEditors.SidePanel sidePanel;
        AccordionControl accordionControl;
        AccordionControlElement accordionControlFileElement;
        AccordionControlElement accordionControlNewElement;
        AccordionControlElement accordionControlOpenElement;
        AccordionControlElement accordionControlSaveElement;
        AccordionControlElement accordionControlAddPageElement;
        AccordionControlElement accordionControlFormFieldsElement;
        AccordionControlElement accordionControlTextElement;
        AccordionControlElement accordionControlImageElement;
        AccordionControlElement accordionControlShapeElement;
        AccordionControlElement accordionControlPathElement;
        AccordionControlElement accordionControlLayoutElement;
        AccordionControlElement accordionControlBringToFrontElement;
        AccordionControlElement accordionControlSendToBackElement;
        AccordionControlElement accordionControlBringForwardElement;
        AccordionControlElement accordionControlSendBackwardElement;
        DevExpress.XtraVerticalGrid.PropertyGridControl propertyGridControl;
        DevExpress.XtraLayout.LayoutControl layoutControl1;
        DevExpress.XtraEditors.GroupControl propertyGridGroup;
        DevExpress.XtraLayout.LayoutControlGroup Root;
        DevExpress.XtraLayout.LayoutControlItem accordionLayoutItem;
        DevExpress.XtraLayout.SplitterItem splitter;
        DevExpress.XtraLayout.LayoutControlItem propertyGridLayoutItem;

        public override bool NoGap => true;

        /// <summary>
        /// GetDocumentPosition returns null for points off every page, so this is true only while
        /// the mouse is over a page.
        /// </summary>
        bool CursorIsOverPage => pdfViewer.GetDocumentPosition(pdfViewer.PointToClient(Control.MousePosition), false) != null;

        /// <summary>
        /// Handlers are attached only after the controller has loaded the copy; if the copy or load
        /// throws, the catch leaves the control with no handlers. On the viewer, ProcessCommonKeys
        /// is added before PdfViewerKeyDown, so Ctrl+O and Ctrl+S run first.
        /// </summary>
        public PdfPageContentCreation()
        {
            InitializeComponent();

            try
            {
                
                string tempFileName = System.IO.Path.GetTempFileName();
                
                // Overwrite must be true because GetTempFileName has already created the empty
                // target file.
                System.IO.File.Copy(demoDocumentPath, tempFileName, true);
                controller = new PageContentController(pdfViewer, tempFileName, editingTempFilePath);
                controller.UpdateDocument();
                accordionControl.MouseDown += AccordionControlMouseDown;
                accordionControl.KeyDown += ProcessCommonKeys;
                accordionControl.DragEnter += AccordionControlDragEnter;
                accordionControl.QueryContinueDrag += AccordionControlQueryContinueDrag;
                pdfViewer.Paint += PdfViewerPaint;
                pdfViewer.KeyDown += ProcessCommonKeys;
                pdfViewer.KeyDown += PdfViewerKeyDown;
                pdfViewer.MouseDown += PdfViewerMouseDown;
                pdfViewer.MouseMove += PdfViewerMouseMove;
                pdfViewer.MouseUp += PdfViewerMouseUp;
                pdfViewer.DragEnter += PdfViewerDragEnter;
                pdfViewer.DragOver += PdfViewerDragOver;
                pdfViewer.DragDrop += PdfViewerDragDrop;
                PdfViewerHelpers.EnableCustomToolMouseNavigation(pdfViewer);
                propertyGridControl.CellValueChanged += PropertyGridControlValueChanged;
                propertyGridControl.KeyDown += ProcessCommonKeys;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Passing the item that is already selected changes nothing except the Layout group's
        /// visibility. Focus goes back to the viewer so that arrow keys and Delete reach
        /// PdfViewerKeyDown.
        /// </summary>
        void SelectContent(PageContentData item)
        {
            if (!ReferenceEquals(selectedItem, item))
            {
                selectedItem = item;
                dragManager = item?.CreateDragItem(pdfViewer);
                propertyGridControl.SelectedObject = null;
                propertyGridControl.SelectedObject = item;
                pdfViewer.Focus();
            }

            // The reorder commands are shown only while there is an item for them to act on.
            accordionControlLayoutElement.Visible = selectedItem != null;
        }

        /// <summary>
        /// The location is in viewer client coordinates and is converted to a document position,
        /// which is null off the pages. A null result from Create adds nothing; a new item is added
        /// and then selected, which also builds its drag helper.
        /// </summary>
        void CreateContent(string fieldType, Point location)
        {
            PageContentData item = PageContentData.Create(fieldType, pdfViewer.GetDocumentPosition(location, false), controller);

            if (item != null)
            {
                controller.AddContent(item);
                SelectContent(item);
            }
        }

        /// <summary>
        /// Clears both the pending type and the cross cursor, so the next mouse move lets the drag
        /// helper set the cursor again, and deselects the accordion item.
        /// </summary>
        void EndContentCreation()
        {
            creatingContentType = null;
            currentCursor = null;
            pdfViewer.Cursor = Cursors.Default;
            accordionControl.SelectedElement = null;
        }

        /// <summary>
        /// After a grid edit, the drag helper refreshes from the item's changed values.
        /// </summary>
        void PropertyGridControlValueChanged(object sender, DevExpress.XtraVerticalGrid.Events.CellValueChangedEventArgs e)
        {
            dragManager.Update();
        }

        void PdfViewerMouseDown(object sender, MouseEventArgs e)
        {
            // Ctrl+left click goes only to the drag helper and skips the selection logic below.
            if (dragManager != null && e.Button == MouseButtons.Left && ModifierKeys == Keys.Control)
            {
                dragManager.Click(e.Location);
                return;
            }

            if (e.Button == MouseButtons.Right)
            {
                // The current selection is passed in, so the controller can choose the content at
                // this point relative to it.
                SelectContent(controller.GetNextContentFromPoint(e.Location, selectedItem));
            }

            // Left clicks are ignored while a content type is pending; PdfViewerMouseUp places the
            // content instead.
            if (e.Button == MouseButtons.Left && string.IsNullOrEmpty(creatingContentType))
            {
                // If no drag starts, the selection changes only when HasContentAtPoint is false
                // for this point and the current item. Clicking empty space selects whatever
                // GetContentFromPoint returns, possibly null.
                if (dragManager == null || !dragManager.StartDrag(e.Location))
                {
                    if (!controller.HasContentAtPoint(e.Location, selectedItem))
                    {
                        SelectContent(controller.GetContentFromPoint(e.Location));
                    }

                    pdfViewer.Invalidate();
                }
            }
        }

        void PdfViewerMouseMove(object sender, MouseEventArgs e)
        {
            // The drag helper picks the resize or move cursor unless a pending placement has armed
            // the cross cursor.
            if (dragManager != null && currentCursor == null)
            {
                dragManager.UpdateCursor(e.Location);
            }
            else
            {
                pdfViewer.Cursor = currentCursor != null && CursorIsOverPage ? currentCursor : Cursors.Default;
            }

            if (e.Button == MouseButtons.Left && dragManager != null && string.IsNullOrEmpty(creatingContentType))
            {
                dragManager.ContinueDrag(e.Location);
            }
        }

        /// <summary>
        /// With a type pending and the pointer over a page, releasing the button places the content
        /// at that point and ends placement mode without ending a drag. Otherwise, UpdateData makes
        /// the grid show the geometry left by the drag.
        /// </summary>
        void PdfViewerMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (CursorIsOverPage && !string.IsNullOrEmpty(creatingContentType))
                {
                    CreateContent(creatingContentType, e.Location);
                    EndContentCreation();
                    return;
                }
                
                if (dragManager != null)
                {
                    dragManager.EndDrag(e.Location);
                    propertyGridControl.UpdateData();
                }
            }
        }

        void PdfViewerDragDrop(object sender, DragEventArgs e)
        {
            // The text data is the type string passed to DoDragDrop in AccordionControlMouseDown;
            // e.X and e.Y are screen coordinates.
            CreateContent(e.Data.GetData(DataFormats.Text) as string, pdfViewer.PointToClient(new Point(e.X, e.Y)));
        }

        void PdfViewerDragOver(object sender, DragEventArgs e)
        {
            // A drop is allowed only when IsValidType accepts the dragged text and the pointer is
            // over a page.
            e.Effect = FormFieldType.IsValidType(e.Data.GetData(DataFormats.Text) as string) &&
                pdfViewer.GetDocumentPosition(pdfViewer.PointToClient(new Point(e.X, e.Y)), false) != null ? DragDropEffects.All : DragDropEffects.None;
        }

        void PdfViewerDragEnter(object sender, DragEventArgs e)
        {
            // Reuses the DragOver check so the effect is correct from the moment the drag enters.
            PdfViewerDragOver(sender, e);
        }

        void PdfViewerKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Escape:
                    EndContentCreation();
                    break;

                // The item is disposed and removed from the controller; then the selection is
                // cleared, which also drops its drag helper.
                case Keys.Delete:
                    if (selectedItem != null)
                    {
                        selectedItem.Dispose();
                        controller.RemoveContent(selectedItem);
                        SelectContent(null);
                    }

                    break;

                case Keys.Next:
                    // Clamped to the page range: on page 3 of 3, Page Down stays on 3, and on page
                    // 1, Page Up stays on 1.
                    pdfViewer.CurrentPageNumber = Math.Min(pdfViewer.CurrentPageNumber + 1, pdfViewer.PageCount);
                    break;

                case Keys.Prior:
                    pdfViewer.CurrentPageNumber = Math.Max(pdfViewer.CurrentPageNumber - 1, 1);
                    break;
            }
            
            if (selectedItem != null)
            {
                switch (e.KeyCode)
                {
                    case Keys.Left:
                        selectedItem.Rectangle.Move(-1, 0);
                        break;

                    case Keys.Right:
                        selectedItem.Rectangle.Move(1, 0);
                        break;

                    case Keys.Up:
                        // Up adds 1 to y and Down subtracts 1 because PDF page coordinates grow
                        // upward.
                        selectedItem.Rectangle.Move(0, 1);
                        break;

                    case Keys.Down:
                        selectedItem.Rectangle.Move(0, -1);
                        break;
                }

                // Runs after any key while an item is selected, not only after arrow keys; after
                // Delete the selection is already null, so it is skipped.
                dragManager.Update();
            }
        }

        /// <summary>
        /// Content is drawn first and overlays after it. Without a drag helper the controller draws
        /// the selection frame; otherwise the helper draws its handles in the Highlight color and
        /// its own selection.
        /// </summary>
        void PdfViewerPaint(object sender, PaintEventArgs e)
        {
            controller.Draw(e.Graphics);

            if (dragManager == null && selectedItem != null)
            {
                controller.DrawSelectedItem(e.Graphics, selectedItem.GetClientRectangle(pdfViewer));
            }

            if (dragManager != null)
            {
                dragManager.DrawDragPoints(e.Graphics, SystemBrushes.Highlight);
                dragManager.DrawSelectedItem(e.Graphics);
            }
        }

        void AccordionControlMouseDown(object sender, MouseEventArgs e)
        {
            AccordionControlHitInfo hitInfo = accordionControl.CalcHitInfo(e.Location);
            AccordionElementBaseViewInfo viewInfo = hitInfo.ItemInfo;

            // Only hits on an item that has an element are handled; clicks on headers and empty
            // space are ignored.
            if (hitInfo.HitTest.HasFlag(AccordionControlHitTest.Item) && viewInfo?.Element != null)
            {
                string elementName = viewInfo.Element.Name;

                creatingContentType = null;
                if (elementName == accordionControlTextElement.Name)
                {
                    creatingContentType = "text";
                }
                else
                if (elementName == accordionControlImageElement.Name)
                {
                    creatingContentType = "image";
                }
                else
                if (elementName == accordionControlShapeElement.Name)
                {
                    creatingContentType = "shape";
                }
                else
                if (elementName == accordionControlPathElement.Name)
                {
                    creatingContentType = "path";
                }

                // Any other item, such as New or Bring To Front, cancels a pending placement
                // before that item's own Click handler runs.
                if (string.IsNullOrEmpty(creatingContentType))
                {
                    EndContentCreation();
                    return;
                }

                // DoDragDrop blocks until the drop or cancel. A plain click releases the button
                // over the accordion, so AccordionControlQueryContinueDrag cancels it and arms
                // click-to-place mode.
                accordionControl.DoDragDrop(creatingContentType, DragDropEffects.All);
            }
        }

        void AccordionControlDragEnter(object sender, DragEventArgs e)
        {
            // The accordion never accepts its own drag, so releasing over it drops nothing here.
            e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// A drop over a page ends placement mode at once, and PdfViewerDragDrop creates the
        /// content from the drag data. A drop elsewhere is turned into a cancel. Every cancel keeps
        /// creatingContentType and arms the cross cursor, so the next left click on a page places
        /// the content.
        /// </summary>
        void AccordionControlQueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            if (e.Action == DragAction.Drop)
            {
                if (!CursorIsOverPage)
                {
                    e.Action = DragAction.Cancel;
                }
                else
                {
                    EndContentCreation();
                }
            }

            if (e.Action == DragAction.Cancel)
            {
                currentCursor = Cursors.Cross;
            }
        }

        /// <summary>
        /// Cancelling the dialog does nothing. After a load, the document is saved to a new temp
        /// file and a controller is built over it. Clearing the selection leaves no item from the
        /// old document in the grid. Only failures in this step show the message box.
        /// </summary>
        void AccordionControlOpenElementClick(object sender, EventArgs e)
        {
            using (PdfDocumentProcessor processor = new PdfDocumentProcessor())
            using (PdfDocumentProcessorAndViewerFileHelper fileHelper = new PdfDocumentProcessorAndViewerFileHelper(processor, pdfViewer))
            {
                if (fileHelper.LoadDocumentWithDialog())
                {
                    try
                    {
                        string tempFileName = System.IO.Path.GetTempFileName();
                        
                        processor.SaveDocument(tempFileName);
                        controller?.Dispose();
                        controller = new PageContentController(pdfViewer, tempFileName, editingTempFilePath);
                        controller.UpdateDocument();
                        SelectContent(null);
                        pdfViewer.ZoomMode = PdfZoomMode.ActualSize;
                    }
                    catch
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("An error occurred while processing the PDF document", "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
            }
        }

        void AccordionControlSaveElementClick(object sender, EventArgs e)
        {
            // After a save succeeds, the viewer reloads the shared editing temp file, not the file
            // the user chose.
            if (new PdfViewerFileHelper(pdfViewer).SaveDocument())
            {
                pdfViewer.LoadDocument(editingTempFilePath);
            }
        }

        void AccordionControlRemoveElementClick(object sender, EventArgs e)
        {
            controller.RemoveAllContent();
        }

        /// <summary>
        /// Attached to the viewer, the accordion and the grid, so Ctrl+O and Ctrl+S work wherever
        /// the focus is.
        /// </summary>
        void ProcessCommonKeys(object sender, KeyEventArgs e)
        {
            if (e.Control)
            {
                switch (e.KeyCode)
                {
                    case Keys.O:
                        AccordionControlOpenElementClick(this, EventArgs.Empty);
                        break;

                    case Keys.S:
                        AccordionControlSaveElementClick(this, EventArgs.Empty);
                        break;
                }
            }
        }

        /// <summary>
        /// Detaches every handler the constructor attaches; any new subscription must be added in
        /// both places.
        /// </summary>
        void UnsubscribeFromEvents()
        {
            if (pdfViewer != null)
            {
                pdfViewer.Paint -= PdfViewerPaint;
                pdfViewer.KeyDown -= PdfViewerKeyDown;
                pdfViewer.KeyDown -= ProcessCommonKeys;
                pdfViewer.MouseDown -= PdfViewerMouseDown;
                pdfViewer.MouseMove -= PdfViewerMouseMove;
                pdfViewer.MouseUp -= PdfViewerMouseUp;
                pdfViewer.DragEnter -= PdfViewerDragEnter;
                pdfViewer.DragDrop -= PdfViewerDragDrop;
                pdfViewer.DragOver -= PdfViewerDragOver;
            }

            if (accordionControl != null)
            {
                accordionControl.MouseDown -= AccordionControlMouseDown;
                accordionControl.KeyDown -= ProcessCommonKeys;
                accordionControl.DragEnter -= AccordionControlDragEnter;
                accordionControl.QueryContinueDrag -= AccordionControlQueryContinueDrag;
            }

            if (propertyGridControl != null)
            {
                propertyGridControl.CellValueChanged -= PropertyGridControlValueChanged;
                propertyGridControl.KeyDown -= ProcessCommonKeys;
            }
        }

        /// <summary>
        /// Escape is caught at the command-key stage, before the focused control's KeyDown, so it
        /// cancels a pending placement even when the grid or accordion has focus; the base call
        /// keeps normal key handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                EndContentCreation();
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Each reorder command does nothing when no item is selected; the controller changes the
        /// stacking order.
        /// </summary>
        void AccordionControlSendToBackElementClick(object sender, EventArgs e)
        {
            if (selectedItem != null)
            {
                controller.SendToBack(selectedItem);
            }
        }

        void AccordionControlBringToFrontElementClick(object sender, EventArgs e)
        {
            if (selectedItem != null)
            {
                controller.BringToFront(selectedItem);
            }
        }

        void accordionControlBringForwardElement_Click(object sender, EventArgs e)
        {
            if (selectedItem != null)
            {
                controller.BringForward(selectedItem);
            }
        }

        void accordionControlSendBackwardElement_Click(object sender, EventArgs e)
        {
            if (selectedItem != null)
            {
                controller.SendBackward(selectedItem);
            }
        }

        /// <summary>
        /// Builds an empty document with one A4 page, saves it to a temp file and swaps controllers
        /// as Open does, but without Open's error handling.
        /// </summary>
        void accordionControlNewElement_Click(object sender, EventArgs e)
        {
            using (PdfDocumentProcessor processor = new PdfDocumentProcessor())
            {
                processor.CreateEmptyDocument();
                processor.AddNewPage(PdfPaperSize.A4);

                string tempFileName = System.IO.Path.GetTempFileName();

                processor.SaveDocument(tempFileName);
                controller?.Dispose();
                controller = new PageContentController(pdfViewer, tempFileName, editingTempFilePath);
                controller.UpdateDocument();
                SelectContent(null);
                pdfViewer.ZoomMode = PdfZoomMode.ActualSize;
            }
        }

        void accordionControlAddPageElement_Click(object sender, EventArgs e)
        {
            controller.AddNewPage(PdfPaperSize.A4);
        }

        /// <summary>
        /// The viewer's document is closed before the editing temp file is deleted, since Save may
        /// have loaded the viewer from that same file. The controller is disposed last.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                UnsubscribeFromEvents();

                if (pdfViewer != null)
                {
                    pdfViewer.CloseDocument();
                }

                System.IO.File.Delete(editingTempFilePath);
                if (components != null)
                {
                    components.Dispose();
                }

                if (controller != null)
                {
                    controller.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The viewer fills the control, and a right-docked side panel holds the accordion above a
        /// splitter and the property grid group. Text, Image, Shape and Path have no Click handlers
        /// because AccordionControlMouseDown handles them by name. The Layout group starts hidden
        /// until SelectContent shows it.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PdfPageContentCreation));
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
            this.accordionContentContainer1 = new DevExpress.XtraBars.Navigation.AccordionContentContainer();
            this.accordionControlElement2 = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.pdfViewer = new DevExpress.XtraPdfViewer.PdfViewer();
            this.sidePanel = new DevExpress.XtraEditors.SidePanel();
            this.accordionControl = new DevExpress.XtraBars.Navigation.AccordionControl();
            this.accordionControlFileElement = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.accordionControlNewElement = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.accordionControlOpenElement = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.accordionControlSaveElement = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.accordionControlAddPageElement = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.accordionControlFormFieldsElement = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.accordionControlTextElement = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.accordionControlImageElement = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.accordionControlShapeElement = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.accordionControlPathElement = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.accordionControlLayoutElement = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.accordionControlBringToFrontElement = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.accordionControlSendToBackElement = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.accordionControlBringForwardElement = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.accordionControlSendBackwardElement = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.propertyGridControl = new DevExpress.XtraVerticalGrid.PropertyGridControl();
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this.accordionLayoutItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.splitter = new DevExpress.XtraLayout.SplitterItem();
            this.propertyGridGroup = new DevExpress.XtraEditors.GroupControl();
            this.propertyGridLayoutItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.sidePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.accordionControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.propertyGridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.accordionLayoutItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.propertyGridGroup)).BeginInit();
            this.propertyGridGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.propertyGridLayoutItem)).BeginInit();
            this.SuspendLayout();
            // 
            // accordionContentContainer1
            // 
            this.accordionContentContainer1.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.accordionContentContainer1.Appearance.Options.UseBackColor = true;
            this.accordionContentContainer1.Name = "accordionContentContainer1";
            this.accordionContentContainer1.Size = new System.Drawing.Size(216, 76);
            this.accordionContentContainer1.TabIndex = 1;
            // 
            // accordionControlElement2
            // 
            this.accordionControlElement2.ContentContainer = this.accordionContentContainer1;
            this.accordionControlElement2.Name = "accordionControlElement2";
            this.accordionControlElement2.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.accordionControlElement2.Text = "Element2";
            // 
            // pdfViewer
            // 
            this.pdfViewer.AllowDrop = true;
            this.pdfViewer.CursorMode = DevExpress.XtraPdfViewer.PdfCursorMode.Custom;
            this.pdfViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pdfViewer.Location = new System.Drawing.Point(0, 0);
            this.pdfViewer.Name = "pdfViewer";
            this.pdfViewer.NavigationPanePageVisibility = DevExpress.XtraPdfViewer.PdfNavigationPanePageVisibility.None;
            this.pdfViewer.Size = new System.Drawing.Size(423, 564);
            this.pdfViewer.TabIndex = 0;
            this.pdfViewer.ZoomMode = DevExpress.XtraPdfViewer.PdfZoomMode.ActualSize;
            // 
            // sidePanel
            // 
            this.sidePanel.Controls.Add(this.layoutControl1);
            this.sidePanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.sidePanel.Location = new System.Drawing.Point(423, 0);
            this.sidePanel.MinimumSize = new System.Drawing.Size(200, 0);
            this.sidePanel.Name = "sidePanel";
            this.sidePanel.Size = new System.Drawing.Size(314, 564);
            this.sidePanel.TabIndex = 4;
            // 
            // accordionControl
            // 
            this.accordionControl.AllowDrop = true;
            this.accordionControl.AllowItemSelection = true;
            this.accordionControl.Elements.AddRange(new DevExpress.XtraBars.Navigation.AccordionControlElement[] {
            this.accordionControlFileElement,
            this.accordionControlFormFieldsElement,
            this.accordionControlLayoutElement});
            this.accordionControl.Location = new System.Drawing.Point(12, 12);
            this.accordionControl.Name = "accordionControl";
            this.accordionControl.ScrollBarMode = DevExpress.XtraBars.Navigation.ScrollBarMode.Simple;
            this.accordionControl.Size = new System.Drawing.Size(289, 383);
            this.accordionControl.StyleController = this.layoutControl1;
            this.accordionControl.TabIndex = 1;
            // 
            // accordionControlFileElement
            // 
            this.accordionControlFileElement.Elements.AddRange(new DevExpress.XtraBars.Navigation.AccordionControlElement[] {
            this.accordionControlNewElement,
            this.accordionControlOpenElement,
            this.accordionControlSaveElement,
            this.accordionControlAddPageElement});
            this.accordionControlFileElement.Expanded = true;
            this.accordionControlFileElement.Name = "accordionControlFileElement";
            this.accordionControlFileElement.Text = "File";
            // 
            // accordionControlNewElement
            // 
            this.accordionControlNewElement.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("accordionControlNewElement.ImageOptions.Image")));
            this.accordionControlNewElement.Name = "accordionControlNewElement";
            this.accordionControlNewElement.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.accordionControlNewElement.Text = "New";
            this.accordionControlNewElement.Click += new System.EventHandler(this.accordionControlNewElement_Click);
            // 
            // accordionControlOpenElement
            // 
            this.accordionControlOpenElement.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("accordionControlOpenElement.ImageOptions.Image")));
            this.accordionControlOpenElement.Name = "accordionControlOpenElement";
            this.accordionControlOpenElement.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            toolTipTitleItem1.Text = "Open... (Ctrl+O)";
            superToolTip1.Items.Add(toolTipTitleItem1);
            this.accordionControlOpenElement.SuperTip = superToolTip1;
            this.accordionControlOpenElement.Text = "Open...";
            this.accordionControlOpenElement.Click += new System.EventHandler(this.AccordionControlOpenElementClick);
            // 
            // accordionControlSaveElement
            // 
            this.accordionControlSaveElement.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("accordionControlSaveElement.ImageOptions.Image")));
            this.accordionControlSaveElement.Name = "accordionControlSaveElement";
            this.accordionControlSaveElement.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            toolTipTitleItem2.Text = "Save as... (Ctrl+S)";
            superToolTip2.Items.Add(toolTipTitleItem2);
            this.accordionControlSaveElement.SuperTip = superToolTip2;
            this.accordionControlSaveElement.Text = "Save As...";
            this.accordionControlSaveElement.Click += new System.EventHandler(this.AccordionControlSaveElementClick);
            // 
            // accordionControlAddPageElement
            // 
            this.accordionControlAddPageElement.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("accordionControlAddPageElement.ImageOptions.Image")));
            this.accordionControlAddPageElement.Name = "accordionControlAddPageElement";
            this.accordionControlAddPageElement.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.accordionControlAddPageElement.Text = "Add page";
            this.accordionControlAddPageElement.Click += new System.EventHandler(this.accordionControlAddPageElement_Click);
            // 
            // accordionControlFormFieldsElement
            // 
            this.accordionControlFormFieldsElement.Elements.AddRange(new DevExpress.XtraBars.Navigation.AccordionControlElement[] {
            this.accordionControlTextElement,
            this.accordionControlImageElement,
            this.accordionControlShapeElement,
            this.accordionControlPathElement});
            this.accordionControlFormFieldsElement.Expanded = true;
            this.accordionControlFormFieldsElement.Name = "accordionControlFormFieldsElement";
            this.accordionControlFormFieldsElement.Text = "Add Content";
            // 
            // accordionControlTextElement
            // 
            this.accordionControlTextElement.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("accordionControlTextElement.ImageOptions.Image")));
            this.accordionControlTextElement.Name = "accordionControlTextElement";
            this.accordionControlTextElement.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.accordionControlTextElement.Text = "Text";
            // 
            // accordionControlImageElement
            // 
            this.accordionControlImageElement.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("accordionControlImageElement.ImageOptions.Image")));
            this.accordionControlImageElement.Name = "accordionControlImageElement";
            this.accordionControlImageElement.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.accordionControlImageElement.Text = "Image";
            // 
            // accordionControlShapeElement
            // 
            this.accordionControlShapeElement.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("accordionControlShapeElement.ImageOptions.Image")));
            this.accordionControlShapeElement.Name = "accordionControlShapeElement";
            this.accordionControlShapeElement.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.accordionControlShapeElement.Text = "Shape";
            // 
            // accordionControlPathElement
            // 
            this.accordionControlPathElement.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("accordionControlPathElement.ImageOptions.Image")));
            this.accordionControlPathElement.Name = "accordionControlPathElement";
            this.accordionControlPathElement.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.accordionControlPathElement.Text = "Path";
            // 
            // accordionControlLayoutElement
            // 
            this.accordionControlLayoutElement.Elements.AddRange(new DevExpress.XtraBars.Navigation.AccordionControlElement[] {
            this.accordionControlBringToFrontElement,
            this.accordionControlSendToBackElement,
            this.accordionControlBringForwardElement,
            this.accordionControlSendBackwardElement});
            this.accordionControlLayoutElement.Name = "accordionControlLayoutElement";
            this.accordionControlLayoutElement.Text = "Layout";
            this.accordionControlLayoutElement.Visible = false;
            // 
            // accordionControlBringToFrontElement
            // 
            this.accordionControlBringToFrontElement.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("accordionControlBringToFrontElement.ImageOptions.Image")));
            this.accordionControlBringToFrontElement.Name = "accordionControlBringToFrontElement";
            this.accordionControlBringToFrontElement.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.accordionControlBringToFrontElement.Text = "Bring To Front";
            this.accordionControlBringToFrontElement.Click += new System.EventHandler(this.AccordionControlBringToFrontElementClick);
            // 
            // accordionControlSendToBackElement
            // 
            this.accordionControlSendToBackElement.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("accordionControlSendToBackElement.ImageOptions.Image")));
            this.accordionControlSendToBackElement.Name = "accordionControlSendToBackElement";
            this.accordionControlSendToBackElement.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.accordionControlSendToBackElement.Text = "Send To Back";
            this.accordionControlSendToBackElement.Click += new System.EventHandler(this.AccordionControlSendToBackElementClick);
            // 
            // accordionControlBringForwardElement
            // 
            this.accordionControlBringForwardElement.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("accordionControlBringForwardElement.ImageOptions.Image")));
            this.accordionControlBringForwardElement.Name = "accordionControlBringForwardElement";
            this.accordionControlBringForwardElement.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.accordionControlBringForwardElement.Text = "Bring Forward";
            this.accordionControlBringForwardElement.Click += new System.EventHandler(this.accordionControlBringForwardElement_Click);
            // 
            // accordionControlSendBackwardElement
            // 
            this.accordionControlSendBackwardElement.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("accordionControlSendBackwardElement.ImageOptions.Image")));
            this.accordionControlSendBackwardElement.Name = "accordionControlSendBackwardElement";
            this.accordionControlSendBackwardElement.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.accordionControlSendBackwardElement.Text = "Send Backward";
            this.accordionControlSendBackwardElement.Click += new System.EventHandler(this.accordionControlSendBackwardElement_Click);
            // 
            // propertyGridControl
            // 
            this.propertyGridControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.propertyGridControl.Cursor = System.Windows.Forms.Cursors.Default;
            this.propertyGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGridControl.Location = new System.Drawing.Point(2, 23);
            this.propertyGridControl.Name = "propertyGridControl";
            this.propertyGridControl.OptionsView.AllowReadOnlyRowAppearance = DevExpress.Utils.DefaultBoolean.True;
            this.propertyGridControl.OptionsView.ShowRootCategories = false;
            this.propertyGridControl.Size = new System.Drawing.Size(285, 118);
            this.propertyGridControl.TabIndex = 2;
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.propertyGridGroup);
            this.layoutControl1.Controls.Add(this.accordionControl);
            this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl1.Location = new System.Drawing.Point(1, 0);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(537, 426, 650, 400);
            this.layoutControl1.Root = this.Root;
            this.layoutControl1.Size = new System.Drawing.Size(313, 564);
            this.layoutControl1.TabIndex = 5;
            this.layoutControl1.Text = "layoutControl1";
            // 
            // Root
            // 
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.accordionLayoutItem,
            this.splitter,
            this.propertyGridLayoutItem});
            this.Root.Name = "Root";
            this.Root.Size = new System.Drawing.Size(313, 564);
            this.Root.TextVisible = false;
            // 
            // accordionLayoutItem
            // 
            this.accordionLayoutItem.Control = this.accordionControl;
            this.accordionLayoutItem.Location = new System.Drawing.Point(0, 0);
            this.accordionLayoutItem.Name = "accordionLayoutItem";
            this.accordionLayoutItem.Size = new System.Drawing.Size(293, 387);
            this.accordionLayoutItem.TextSize = new System.Drawing.Size(0, 0);
            this.accordionLayoutItem.TextVisible = false;
            // 
            // splitter
            // 
            this.splitter.AllowHotTrack = true;
            this.splitter.Location = new System.Drawing.Point(0, 387);
            this.splitter.Name = "splitter";
            this.splitter.ShowSplitGlyph = DevExpress.Utils.DefaultBoolean.True;
            this.splitter.Size = new System.Drawing.Size(293, 10);
            // 
            // propertyGridGroup
            // 
            this.propertyGridGroup.Controls.Add(this.propertyGridControl);
            this.propertyGridGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGridGroup.Location = new System.Drawing.Point(12, 409);
            this.propertyGridGroup.Name = "propertyGridGroup";
            this.propertyGridGroup.Size = new System.Drawing.Size(289, 143);
            this.propertyGridGroup.TabIndex = 4;
            this.propertyGridGroup.Text = "Content Properties";
            // 
            // propertyGridLayoutItem
            // 
            this.propertyGridLayoutItem.Control = this.propertyGridGroup;
            this.propertyGridLayoutItem.Location = new System.Drawing.Point(0, 397);
            this.propertyGridLayoutItem.Name = "propertyGridLayoutItem";
            this.propertyGridLayoutItem.Size = new System.Drawing.Size(293, 147);
            this.propertyGridLayoutItem.TextSize = new System.Drawing.Size(0, 0);
            this.propertyGridLayoutItem.TextVisible = false;
            // 
            // PdfPageContentCreation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pdfViewer);
            this.Controls.Add(this.sidePanel);
            this.Name = "PdfPageContentCreation";
            this.Size = new System.Drawing.Size(737, 564);
            this.sidePanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.accordionControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.propertyGridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.accordionLayoutItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.propertyGridGroup)).EndInit();
            this.propertyGridGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.propertyGridLayoutItem)).EndInit();
            this.ResumeLayout(false);

        }
    }
};
