/*
 * Shows the rubber-stamp module in a form at the screen's origin and drives it as a user would.
 * Accordion elements arm a stamp type, kept in the private creatingAnnotationType field, and a
 * click or drop on a page places that stamp and clears the field. Clicks reach the viewer through
 * Control's protected mouse methods, with the real pointer moved to the point first. Placed stamps
 * are then edited in the property grid, dragged, deleted and saved, and the saved file is read
 * back with PdfPig.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Docs.Demos;
using DevExpress.Pdf;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraPdfViewer;
using DevExpress.XtraVerticalGrid;
using UglyToad.PdfPig.Annotations;
using Xunit;
using static Tests.ModuleAccess;

namespace Tests {
    public class PdfRubberStampTests {
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// A single left-button press at p, with no wheel movement.
        /// </summary>
        static MouseEventArgs Left(Point p) => new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0);
        /// <summary>Raises the viewer's OnMouseDown, OnMouseMove or OnMouseUp, as the pointer would.</summary>
        static void Mouse(Control control, string method, Point p) => typeof(Control).GetMethod(method, Private).Invoke(control, new object[] { Left(p) });
        /// <summary>
        /// A point on the given page in client pixels, rounded to the nearest pixel.
        /// </summary>
        static Point ClientPoint(PdfViewer viewer, int page, double x, double y) => Point.Round(viewer.GetClientPoint(new PdfDocumentPosition(page, new PdfPoint(x, y))));

        /// <summary>The module shown in a form, so that the viewer lays out its pages and client points map to the screen.</summary>
        static PdfRubberStampAnnotations Show(Form form) {
            PdfRubberStampAnnotations module = new PdfRubberStampAnnotations { Dock = DockStyle.Fill };
            // Inside the 640x480 screen xvfb-run gives, so that the pointer can be put on any point of the viewer.
            form.StartPosition = FormStartPosition.Manual;
            form.Location = Point.Empty;
            form.ClientSize = new Size(630, 470);
            form.Controls.Add(module);
            form.Show();
            // Pumps pending messages so the form is laid out before any client points are read.
            Application.DoEvents();
            return module;
        }

        /// <summary>
        /// Presses the left button on the element in the accordion, as a click that does not drag. The module
        /// starts a drag there, whose loop runs until an Escape key press reaches it: posted here as the user's
        /// key would be, through the toolkit's own queue (nothing public posts a message). The press is made
        /// from a timer, as the toolkit's timers tick in the drag loop only when it runs inside a message loop.
        /// Through the accordion, the press is the accordion's own, with the pointer resting on the element.
        /// </summary>
        static string Arm(PdfRubberStampAnnotations module, AccordionControlElement element, bool throughAccordion = false) {
            AccordionControl accordion = Field<AccordionControl>(module, "accordionControl");
            foreach (AccordionControlElement group in accordion.Elements)
                group.Expanded = group.Elements.Contains(element) || group.Expanded;
            // The element is found as the tree node whose Tag it is, searched at every depth.
            TreeNode node = Nodes(accordion.Nodes).First(n => n.Tag == element);
            node.EnsureVisible();
            Rectangle bounds = node.Bounds;
            // The node's centre, in the accordion's client pixels.
            Point center = new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
            if (throughAccordion) MoveCursor(accordion.PointToScreen(center));
            Type msg = typeof(Control).Assembly.GetType("System.Windows.Forms.Msg");
            // The toolkit's internal PostMessage, picked out by its exact parameter types.
            MethodInfo post = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI").GetMethod("PostMessage", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public, null, new[] { typeof(IntPtr), msg, typeof(IntPtr), typeof(IntPtr) }, null);
            // Set only once the press handler returns, which happens after the drag loop has
            // ended.
            bool pressed = false;
            using (Timer press = new Timer { Interval = 10 })
            using (Timer escape = new Timer { Interval = 100 }) {
                // Stops itself first, so Escape is posted only once.
                escape.Tick += (s, e) => {
                    escape.Stop();
                    post.Invoke(null, new object[] { accordion.Handle, Enum.ToObject(msg, 0x0100), (IntPtr)(int)Keys.Escape, IntPtr.Zero });
                };
                // Starting escape before the press lets its tick fire inside the drag loop that
                // the press begins.
                press.Tick += (s, e) => {
                    press.Stop();
                    escape.Start();
                    if (throughAccordion) Mouse(accordion, "OnMouseDown", center);
                    else Call(module, "AccordionControlMouseDown", accordion, Left(center));
                    pressed = true;
                };
                press.Start();
                // Pumps messages so that the timers tick, until the press has been made and has
                // returned.
                while (!pressed)
                    Application.DoEvents();
            }
            // The armed stamp type, or null when the element arms none.
            return Field<string>(module, "creatingAnnotationType");
        }
        /// <summary>Moves the pointer and waits until the X server reports it there.</summary>
        static void MoveCursor(Point screen) {
            Cursor.Position = screen;
            // Gives up after five seconds, even if the pointer never arrives.
            for (DateTime end = DateTime.Now.AddSeconds(5); Cursor.Position != screen && DateTime.Now < end; )
                Application.DoEvents();
        }
        /// <summary>
        /// Flattens the tree, each node before its children.
        /// </summary>
        static IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes) => nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Nodes(n.Nodes)));

        /// <summary>"page:icon" of each stamp of a saved file, each with its appearance.</summary>
        static List<string> SavedStamps(string path) {
            using (UglyToad.PdfPig.PdfDocument document = UglyToad.PdfPig.PdfDocument.Open(path))
                return document.GetPages().SelectMany(page => page.ExperimentalAccess.GetAnnotations().Where(a => a.Type == AnnotationType.Stamp && a.HasNormalAppearance)
                    .Select(a => page.Number + ":" + a.AnnotationDictionary.Data["Name"].ToString().TrimStart('/'))).ToList();
        }

        [Fact]
        public void StampsArePresetPlacedByClickSelectedEditedDraggedAndSaved() {
            string path = Path.Combine(Path.GetTempPath(), "stamps.pdf");
            File.Delete(path);
            using (Form form = new Form()) {
                PdfRubberStampAnnotations module = Show(form);
                PdfViewer viewer = Field<PdfViewer>(module, "pdfViewer");
                PropertyGridControl grid = Field<PropertyGridControl>(module, "propertyGridControl");
                Assert.Equal("Draft", Arm(module, Field<AccordionControlElement>(module, "accordionControlDraftElement")));
                Point place = ClientPoint(viewer, 2, 100, 500);
                MoveCursor(viewer.PointToScreen(place));
                Mouse(viewer, "OnMouseDown", place);
                Mouse(viewer, "OnMouseUp", place);
                // Placing the stamp clears the armed type.
                Assert.Null(Field<string>(module, "creatingAnnotationType"));

                PdfRubberStampAnnotationFacadeWrapper stamp = Assert.IsType<PdfRubberStampAnnotationFacadeWrapper>(grid.SelectedObject);
                // The stamp's top-left corner is at the clicked page point (100, 500): Left, and
                // Bottom plus Height.
                Assert.Equal(("Draft", 100, 500), (stamp.IconName, Math.Round(stamp.Left), Math.Round(stamp.Bottom + stamp.Height)));
                stamp.IconName = "Final";
                // The colour is typed as text into the grid's Color row.
                Type(grid, "Color", "30, 60, 200");
                Assert.Equal(Color.FromArgb(30, 60, 200), stamp.Color);

                // Dragging the focused stamp 60 pixels to the right moves it by 60 pixels in page units, to a pixel.
                double pixelsPerUnit = (ClientPoint(viewer, 2, 200, 0).X - ClientPoint(viewer, 2, 100, 0).X) / 100.0;
                // The press lands 5 pixels inside the stamp and keeps it selected.
                Mouse(viewer, "OnMouseDown", new Point(place.X + 5, place.Y + 5));
                Assert.Same(stamp, grid.SelectedObject);
                Mouse(viewer, "OnMouseMove", new Point(place.X + 65, place.Y + 5));
                Mouse(viewer, "OnMouseUp", new Point(place.X + 65, place.Y + 5));
                // The expected left edge in page units, within one pixel: at 1.5 pixels per unit,
                // 60 pixels are 40 units, so Left must be 140 ± 0.67.
                Assert.Equal(100 + 60 / pixelsPerUnit, stamp.Left, 1 / pixelsPerUnit);

                DialogDriver.Run(() => Call(module, "AccordionControlSaveElementClick", null, EventArgs.Empty), path);
            }
            // The stamps of all three pages in file order: the moved one now reads Final,
            // alongside those the document already held.
            Assert.Equal(new[] { "1:Approved", "1:#DReviewed", "2:#DReviewed", "2:Final", "3:#DReviewed", "3:SHSignHere" }, SavedStamps(path));
        }
        [Fact]
        public void EachAccordionElementArmsItsStampAndOtherElementsEndCreation() {
            // Each key is the part of the element's field name that differs, and each value is the
            // type it arms; File and Standard arm none.
            Dictionary<string, string> icons = new Dictionary<string, string> {
                ["Draft"] = "Draft", ["AsIs"] = "AsIs", ["Approved"] = "Approved", ["DConfidential"] = "#DConfidential",
                ["NotApproved"] = "NotApproved", ["InitialHere"] = "SHInitialHere", ["SignHere"] = "SHSignHere", ["TopSecret"] = "TopSecret",
                ["DApproved"] = "#DApproved", ["DRevised"] = "#DRevised", ["DReviewed"] = "#DReviewed", ["DReceived"] = "#DReceived",
                ["SignHeres"] = "SHSignHere", ["WitnessHere"] = "SHWitness", ["SHAccepted"] = "SHAccepted", ["SHRejected"] = "SHRejected",
                ["Experimental"] = "Experimental", ["Expired"] = "Expired", ["Final"] = "Final", ["Sold"] = "Sold",
                ["Departmental"] = "Departmental", ["ForComment"] = "ForComment", ["NotForPublicRelease"] = "NotForPublicRelease",
                ["ForPublicRelease"] = "ForPublicRelease", ["File"] = null, ["Standard"] = null,
            };
            using (Form form = new Form()) {
                PdfRubberStampAnnotations module = Show(form);
                foreach (KeyValuePair<string, string> pair in icons) {
                    // SignHeres and Standard are group headers, whose field names end in Elements;
                    // SignHeres maps to the SignHere header's field.
                    string field = pair.Key == "SignHeres" ? "accordionControlSignHereElements" : "accordionControl" + pair.Key + (pair.Key == "Standard" ? "Elements" : "Element");
                    Assert.Equal(pair.Value, Arm(module, Field<AccordionControlElement>(module, field)));
                }
                // A click on the Sign Here header arms its stamp and, as on any header, opens or folds its group.
                AccordionControlElement signHeres = Field<AccordionControlElement>(module, "accordionControlSignHereElements");
                // Two rounds, so the group is seen both opening and folding.
                for (int i = 0; i < 2; i++) {
                    bool expanded = signHeres.Expanded;
                    Assert.Equal("SHSignHere", Arm(module, signHeres, true));
                    Assert.Equal(!expanded, signHeres.Expanded);
                }
            }
        }

        [Fact]
        public void StampsAreDroppedOnlyOverAPage() {
            using (Form form = new Form()) {
                PdfRubberStampAnnotations module = Show(form);
                PdfViewer viewer = Field<PdfViewer>(module, "pdfViewer");
                // A point over page 1 at (300, 400), in screen pixels.
                Point onPage = viewer.PointToScreen(ClientPoint(viewer, 1, 300, 400));
                Point belowPage = ClientPoint(viewer, 1, 300, 0);
                // Four pixels below page 1's lower edge, between the pages.
                Point inGap = viewer.PointToScreen(new Point(belowPage.X, belowPage.Y + 4));
                // Drag data that names Sold, with every effect allowed and none chosen yet.
                DragEventArgs Drag(Point screen) => new DragEventArgs(new DataObject(DataFormats.Text, "Sold"), 0, screen.X, screen.Y, DragDropEffects.All, DragDropEffects.None);
                DragEventArgs over = Drag(onPage), off = Drag(inGap);
                Call(module, "PdfViewerDragOver", viewer, over);
                Call(module, "PdfViewerDragOver", viewer, off);
                // DragOver allows the drop only over a page.
                Assert.Equal((DragDropEffects.All, DragDropEffects.None), (over.Effect, off.Effect));

                // Released between the pages the drop is cancelled and the stamp stays armed; over a page it goes ahead.
                AccordionControl accordion = Field<AccordionControl>(module, "accordionControl");
                Arm(module, Field<AccordionControlElement>(module, "accordionControlSoldElement"));
                QueryContinueDragEventArgs release = new QueryContinueDragEventArgs(0, false, DragAction.Drop);
                MoveCursor(inGap);
                // The handler reads the real pointer position, which is why MoveCursor comes
                // before each call.
                Call(module, "AccordionControlQueryContinueDrag", accordion, release);
                Assert.Equal((DragAction.Cancel, "Sold"), (release.Action, Field<string>(module, "creatingAnnotationType")));
                release = new QueryContinueDragEventArgs(0, false, DragAction.Drop);
                MoveCursor(onPage);
                Call(module, "AccordionControlQueryContinueDrag", accordion, release);
                Assert.Equal((DragAction.Drop, null), (release.Action, Field<string>(module, "creatingAnnotationType")));

                // The drop places Sold as the last annotation of page 1, with its top-left at
                // (300, 400).
                Call(module, "PdfViewerDragDrop", viewer, over);
                PdfRubberStampAnnotationFacade stamp = viewer.GetDocumentFacade().Pages[0].Annotations.OfType<PdfRubberStampAnnotationFacade>().Last();
                Assert.Equal(("Sold", 300, 400), (stamp.IconName, Math.Round(stamp.Rectangle.Left), Math.Round(stamp.Rectangle.Top)));
            }
        }

        [Fact]
        public void KeysNewAndOpenActAsTheCodeSays() {
            using (Form form = new Form()) {
                PdfRubberStampAnnotations module = Show(form);
                PdfViewer viewer = Field<PdfViewer>(module, "pdfViewer");
                PropertyGridControl grid = Field<PropertyGridControl>(module, "propertyGridControl");
                void Key(Keys key) => Call(module, "PdfViewerKeyDown", viewer, new KeyEventArgs(key));

                Arm(module, Field<AccordionControlElement>(module, "accordionControlExpiredElement"));
                // Escape disarms the pending stamp.
                Key(Keys.Escape);
                Assert.Null(Field<string>(module, "creatingAnnotationType"));

                viewer.SelectAnnotation(3, viewer.GetDocumentFacade().Pages[2].Annotations.Last().Name);
                Assert.Equal("SHSignHere", Assert.IsType<PdfRubberStampAnnotationFacadeWrapper>(grid.SelectedObject).IconName);
                // Delete goes through the viewer's own key handling; the stamp is removed, the
                // grid is cleared, and one stamp is left on page 3.
                typeof(Control).GetMethod("OnKeyDown", Private).Invoke(viewer, new object[] { new KeyEventArgs(Keys.Delete) });
                Assert.Null(grid.SelectedObject);
                Assert.Equal("#DReviewed", Assert.Single(viewer.GetDocumentFacade().Pages[2].Annotations.OfType<PdfRubberStampAnnotationFacade>()).IconName);

                // Page keys stop at the ends: two PageDowns from page 2 end on page 3, and three
                // PageUps end on page 1.
                viewer.CurrentPageNumber = 2;
                Key(Keys.PageDown);
                Key(Keys.PageDown);
                Assert.Equal(3, viewer.CurrentPageNumber);
                Key(Keys.PageUp);
                Key(Keys.PageUp);
                Key(Keys.PageUp);
                Assert.Equal(1, viewer.CurrentPageNumber);

                Call(module, "accordionControlNewElement_Click", null, EventArgs.Empty);
                // New leaves one blank page with no annotations.
                Assert.Equal((1, 0), (viewer.PageCount, viewer.GetDocumentFacade().Pages[0].Annotations.Count));

                string text = Path.Combine(Path.GetTempPath(), "text.pdf");
                File.WriteAllText(text, "text");
                // A file that is not a PDF shows one message and keeps the current document.
                Assert.StartsWith("The file cannot be opened", Assert.Single(DialogDriver.Run(() => Call(module, "AccordionControlOpenElementClick", null, EventArgs.Empty), text)));
                Assert.Equal(1, viewer.PageCount);
                string other = DemoUtils.GetRelativePath("PasswordProtection.pdf");
                // The temp files before opening; opening another document must add none.
                string[] temp = Directory.GetFiles(Path.GetTempPath());
                DialogDriver.Run(() => Call(module, "AccordionControlOpenElementClick", null, EventArgs.Empty), other);
                Assert.Empty(Directory.GetFiles(Path.GetTempPath()).Except(temp));
                using (UglyToad.PdfPig.PdfDocument document = UglyToad.PdfPig.PdfDocument.Open(other))
                    Assert.Equal(document.NumberOfPages, viewer.PageCount);
            }
        }
    }
}
