/*
 * Hosts the page-content module in a shown form and drives its private mouse, key, accordion and
 * create handlers by reflection. Items are created or dropped at page points, then selected,
 * moved, resized, reordered and deleted. Each change is checked in two places: in the controller's
 * items list, whose order is the drawing order from the bottom up, and in the module's temporary
 * editing file, which EditedPage reads back with PdfPig. Page points map to client pixels through
 * the viewer, so the checks are in page units. A rectangle's Y is its lower edge, and Y + Height
 * is its top.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Docs.Demos;
using DevExpress.Drawing;
using DevExpress.Pdf;
using DevExpress.XtraPdfViewer;
using UglyToad.PdfPig.Content;
using Xunit;
using PigDocument = UglyToad.PdfPig.PdfDocument;

namespace Tests {
    public class PdfPageContentTests : IDisposable {
        /// <summary>
        /// Static is included so that the same flags also reach the module's static temp-file path.
        /// </summary>
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own module and form;
        /// Dispose disposes the form and, with it, the module it contains.
        /// </summary>
        readonly PdfPageContentCreation module = new PdfPageContentCreation { Dock = DockStyle.Fill };
        readonly Form form = new Form { ClientSize = new Size(1000, 900) };
        public PdfPageContentTests() {
            // Shown, so the viewer scrolls.
            form.Controls.Add(module);
            form.Show();
        }
        PdfViewer Viewer => Get<PdfViewer>("pdfViewer");
        PageContentController Controller => Get<PageContentController>("controller");
        /// <summary>
        /// The controller's private list of items, in drawing order: the last item is in front.
        /// </summary>
        List<PageContentData> Items => (List<PageContentData>)typeof(PageContentController).GetField("items", Private).GetValue(Controller);
        /// <summary>
        /// The module's selected item, or null when nothing is selected.
        /// </summary>
        PageContentData Selected => Get<PageContentData>("selectedItem");
        /// <summary>
        /// A static field, so GetValue is given null for the instance.
        /// </summary>
        static string EditingPath => (string)typeof(PdfPageContentCreation).GetField("editingTempFilePath", Private).GetValue(null);

        T Get<T>(string field) => (T)typeof(PdfPageContentCreation).GetField(field, Private).GetValue(module);
        void Call(string method, params object[] args) => typeof(PdfPageContentCreation).GetMethod(method, Private).Invoke(module, args);
        void Click(string handler) => Call(handler, null, EventArgs.Empty);
        /// <summary>
        /// Maps a point on page 1 to client pixels, rounded to the nearest pixel.
        /// </summary>
        Point At(double x, double y) => Point.Round(Viewer.GetClientPoint(new PdfDocumentPosition(1, new PdfPoint(x, y))));
        /// <summary>
        /// Raises a module handler with the viewer as its sender.
        /// </summary>
        void Mouse(string handler, MouseButtons button, Point p) => Call(handler, Viewer, new MouseEventArgs(button, 1, p.X, p.Y, 0));
        /// <summary>
        /// A drag is one press, one move to the end point and one release there.
        /// </summary>
        void Drag(Point from, Point to) {
            Mouse("PdfViewerMouseDown", MouseButtons.Left, from);
            Mouse("PdfViewerMouseMove", MouseButtons.Left, to);
            Mouse("PdfViewerMouseUp", MouseButtons.Left, to);
        }
        void Key(Keys key) => Call("PdfViewerKeyDown", Viewer, new KeyEventArgs(key));
        /// <summary>
        /// Creates an item through the module's own create method and returns it as the newest in
        /// the list.
        /// </summary>
        PageContentData Add(string type, double x, double y) {
            Call("CreateContent", type, At(x, y));
            return Items.Last();
        }
        PageContentData Drop(string type, double x, double y) {
            // Drop coordinates are screen pixels, so the client point is converted first; the text
            // data names the kind of content.
            Point screen = Viewer.PointToScreen(At(x, y));
            Call("PdfViewerDragDrop", Viewer, new DragEventArgs(new DataObject(DataFormats.Text, type), 0, screen.X, screen.Y, DragDropEffects.All, DragDropEffects.All));
            return Items.Last();
        }
        /// <summary>The document is left open: images are read from it lazily.</summary>
        static Page EditedPage() => PigDocument.Open(File.ReadAllBytes(EditingPath)).GetPage(1);
        /// <summary>
        /// Rounds each edge to whole page units, so that RectangleF comparisons are exact.
        /// </summary>
        static RectangleF Rounded(PageContentData item) {
            RectangleF r = item.Rectangle.InnerRectangle;
            return RectangleF.FromLTRB((float)Math.Round(r.Left), (float)Math.Round(r.Top), (float)Math.Round(r.Right), (float)Math.Round(r.Bottom));
        }
        public void Dispose() => form.Dispose();
        /// <summary>Picks the file for the item's Image in the grid's image editor; the texts of the messages shown.</summary>
        static List<string> Pick(PageImageContent item, string path) => DialogDriver.Run(() =>
            item.Image = (DXImage)((UITypeEditor)TypeDescriptor.GetEditor(typeof(DXImage), typeof(UITypeEditor))).EditValue(null, null, item.Image), path);

        [Fact]
        public void EachKindOfContentIsWrittenWhereItWasDropped() {
            // Before New, the viewer holds a document of at least three pages.
            Assert.True(Viewer.PageCount >= 3);
            Click("accordionControlNewElement_Click");
            Drop("text", 50, 800);
            PageImageContent image = (PageImageContent)Drop("image", 300, 800);
            Drop("shape", 50, 500);
            Drop("path", 300, 500);
            // An image item with no picture yet is written to the page as the text No Image.
            Assert.Contains("No Image", EditedPage().Text);
            // text is a file that is not a picture; png is its name with a .png suffix.
            string text = Path.GetTempFileName(), png = text + ".png";
            File.WriteAllText(text, "text");
            // A 4x4 PNG of 2-bit palette colours.
            File.WriteAllBytes(png, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAQAAAAEAgMAAADUn3btAAAACVBMVEUAAP//AAAA/wBmtfVOAAAAEElEQVQI12MQZUhlCGUIBQAD6AElKpiW8wAAAABJRU5ErkJggg=="));
            // The text file is refused with exactly one message.
            Assert.StartsWith("The file is not a picture", Assert.Single(Pick(image, text)));
            // The PNG is taken without any message.
            Assert.Empty(Pick(image, png));

            Page page = EditedPage();
            // Only one word is left, so the No Image text is gone once a picture is set.
            Word word = page.GetWords().Single();
            Assert.Equal("Text", word.Text);
            // The word's left edge is at the drop's x; its box sits within 20 units below the
            // drop's y.
            Assert.InRange(word.BoundingBox.Left, 49, 51);
            Assert.InRange(word.BoundingBox.Top, 780, 800);
            var bounds = page.GetImages().Single().BoundingBox;
            // With precision 0, both values are rounded to whole units before they are compared.
            Assert.Equal(300, bounds.Left, 0);
            Assert.Equal(800, bounds.Top, 0);
            // The shape is the first filled path, and the path item is the last stroked one.
            var shape = page.Paths.First(p => p.IsFilled).GetBoundingRectangle().Value;
            Assert.Equal(50, shape.Left, 0);
            Assert.Equal(500, shape.Top, 0);
            var line = page.Paths.Last(p => p.IsStroked).GetBoundingRectangle().Value;
            Assert.Equal(300, line.Left, 0);
            Assert.Equal(500, line.Top, 0);
        }

        [Fact]
        public void SelectedContentIsDraggedResizedNudgedEditedAndDeleted() {
            Click("accordionControlNewElement_Click");
            // over is added second, overlapping shape, and is selected as the newest item.
            PageShapeContent shape = (PageShapeContent)Add("shape", 100, 700);
            PageShapeContent over = (PageShapeContent)Add("shape", 140, 680);
            Assert.Same(over, Selected);
            // Right clicks cycle through the items at the point, from the top one down.
            Mouse("PdfViewerMouseDown", MouseButtons.Right, At(150, 670));
            Assert.Same(shape, Selected);
            Mouse("PdfViewerMouseDown", MouseButtons.Right, At(150, 670));
            Assert.Same(over, Selected);
            // A left click on empty page clears the selection; a left click inside shape's part
            // selects it.
            Mouse("PdfViewerMouseDown", MouseButtons.Left, At(400, 300));
            Assert.Null(Selected);
            Mouse("PdfViewerMouseDown", MouseButtons.Left, At(110, 690));
            Assert.Same(shape, Selected);

            // Dragging from inside the shape by (+40, −60) moves it. It was created 120×80, with
            // its left at 100 and its top at 700, and now spans x 140..260 and y 560..640.
            Drag(At(160, 660), At(200, 600));
            Assert.Equal(new RectangleF(140, 560, 120, 80), Rounded(shape));
            // (260, 560) is the lower-right corner, so this drag resizes: width 120 + 40 = 160,
            // height 80 + 60 = 140, lower edge 500.
            Drag(At(260, 560), At(300, 500));
            Assert.Equal(new RectangleF(140, 500, 160, 140), Rounded(shape));
            // Arrow keys nudge one unit each: left 140 → 139, lower edge 500 → 501.
            Key(Keys.Left);
            Key(Keys.Up);
            Assert.Equal(new RectangleF(139, 501, 160, 140), Rounded(shape));
            // Setting the fill colour rewrites the editing file; the filled path's top is 501 +
            // 140 = 641.
            shape.FillColor = Color.Red;
            var filled = EditedPage().Paths.Where(p => p.IsFilled).ToList();
            Assert.Equal(139, filled[0].GetBoundingRectangle().Value.Left, 0);
            Assert.Equal(641, filled[0].GetBoundingRectangle().Value.Top, 0);
            Assert.Equal((1.0, 0.0, 0.0), filled[0].FillColor.ToRGBValues());

            // Delete removes the selected item from the list and from the page, so only over is
            // left.
            Key(Keys.Delete);
            Assert.Null(Selected);
            Assert.Equal(new[] { over }, Items);
            Assert.Single(EditedPage().Paths.Where(p => p.IsFilled));
        }

        [Fact]
        public void ZOrderMovesChangeTheDrawingOrder() {
            Click("accordionControlNewElement_Click");
            // All three are made at the same point and listed a, b, c in creation order.
            PageContentData a = Add("shape", 100, 700), b = Add("text", 100, 700), c = Add("path", 100, 700);
            // Each move selects a, runs the handler and compares the whole list.
            void Move(string handler, params PageContentData[] expected) {
                Call("SelectContent", a);
                Click(handler);
                Assert.Equal(expected, Items);
            }
            // To the front gives b, c, a; to the back gives a, b, c; backward at the back changes
            // nothing; forward steps a up one place at a time and stops at the top; backward then
            // puts it below c again.
            Move("AccordionControlBringToFrontElementClick", b, c, a);
            Move("AccordionControlSendToBackElementClick", a, b, c);
            Move("accordionControlSendBackwardElement_Click", a, b, c);
            Move("accordionControlBringForwardElement_Click", b, a, c);
            Move("accordionControlBringForwardElement_Click", b, c, a);
            Move("accordionControlBringForwardElement_Click", b, c, a);
            Move("accordionControlSendBackwardElement_Click", b, a, c);
            // The document draws them in that order: the text before the shape's fill.
            List<string> operators = EditedPage().Operations.Select(o => o.Operator).ToList();
            // BT begins the text object and f fills the shape.
            Assert.True(operators.IndexOf("BT") < operators.IndexOf("f"));
        }

        [Fact]
        public void CreateMakesTheNamedKindOnlyOnAPage() {
            // A page-1 position; Create needs one, as the null case below shows.
            PdfDocumentPosition position = new PdfDocumentPosition(1, new PdfPoint(10, 10));
            Assert.IsType<PageTextContent>(PageContentData.Create("text", position, Controller));
            Assert.IsType<PageImageContent>(PageContentData.Create("image", position, Controller));
            Assert.IsType<PageShapeContent>(PageContentData.Create("shape", position, Controller));
            Assert.IsType<PagePathContent>(PageContentData.Create("path", position, Controller));
            // An unknown kind or a missing position gives null instead of an item.
            Assert.Null(PageContentData.Create("circle", position, Controller));
            Assert.Null(PageContentData.Create("text", null, Controller));
            // IsValidType accepts the same names that Create does.
            Assert.True(FormFieldType.IsValidType("path"));
            Assert.False(FormFieldType.IsValidType("circle"));
        }

        [Fact]
        public void CtrlClickOnAPathAddsAPointOrRemovesOneButKeepsTwo() {
            Click("accordionControlNewElement_Click");
            PagePathContent path = (PagePathContent)Add("path", 100, 700);
            // The drag item takes clicks on the path's points directly.
            PdfPageDragItem handles = Get<PdfPageDragItem>("dragManager");
            // A click away from the path adds a third point, and the bounds grow to x 100..300 and
            // y 400..700, that is 200 by 300 from (100, 400).
            handles.Click(At(300, 400));
            Assert.Equal(3, path.Points.Count);
            Assert.Equal(new RectangleF(100, 400, 200, 300), Rounded(path));
            // A click on the start point removes it, leaving the points with Y 620 and 400.
            handles.Click(At(100, 700));
            Assert.Equal(new[] { 620.0, 400.0 }, path.Points.Select(p => Math.Round(p.Y)));
            // A click on the point at (220, 620) removes nothing, since two points must remain.
            handles.Click(At(220, 620));
            Assert.Equal(2, path.Points.Count);
            // A point is dragged by its handle.
            Drag(At(300, 400), At(300, 300));
            // The second point followed the drag down to 300, and so did the lower edge of the
            // path written to the page.
            Assert.Equal(300, path.Points[1].Y, 0);
            Assert.Equal(300, EditedPage().Paths.Single().GetBoundingRectangle().Value.Bottom, 0);
        }

        [Fact]
        public void NewOpenSaveAddPageAndPageKeys() {
            string saved = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
            Click("accordionControlNewElement_Click");
            Assert.Equal(1, Viewer.PageCount);
            // Add Page appends a page; it reads back 595 units wide.
            Click("accordionControlAddPageElement_Click");
            Assert.Equal(2, Viewer.PageCount);
            Add("text", 100, 700);
            // Ctrl+S goes through the common key handler and the save dialog; the shape added
            // after it must not be in the saved file.
            DialogDriver.Run(() => Call("ProcessCommonKeys", Viewer, new KeyEventArgs(Keys.Control | Keys.S)), saved);
            Add("shape", 100, 500);
            Assert.Equal(2, Viewer.PageCount);
            using (PigDocument document = PigDocument.Open(saved)) {
                Assert.Equal(2, document.NumberOfPages);
                Assert.Equal(595, document.GetPage(2).Width, 0);
                Assert.Equal("Text", document.GetPage(1).Text);
                Assert.Empty(document.GetPage(1).Paths);
            }
            // Page keys move the viewer one page at a time.
            Key(Keys.PageDown);
            Assert.Equal(2, Viewer.CurrentPageNumber);
            Key(Keys.PageUp);
            Assert.Equal(1, Viewer.CurrentPageNumber);

            // Ctrl+O reopens the saved file; its text is now page content, not an editable item,
            // so the list is empty.
            DialogDriver.Run(() => Call("ProcessCommonKeys", Viewer, new KeyEventArgs(Keys.Control | Keys.O)), saved);
            Assert.Empty(Items);
            Assert.Equal("Text", EditedPage().Text);
            File.Delete(saved);
        }
    }
}
