/*
 * Drives the text markup annotations module through its private handlers and fields, reached with
 * the Call and Field helpers, against the TextMarkup.pdf sample. Results are checked by saving a
 * copy and reading it back with PdfPig or a fresh PdfDocumentProcessor. Most tests build the
 * module on a shown form with Shown, then work with the tree, whose root nodes are pages and whose
 * child nodes are annotations. The find dialog is answered from a timer that polls for it while
 * the find handler runs. The last two tests call the private item title rule and the processor's
 * FindText directly, without the module.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Docs.Demos;
using DevExpress.Docs.Demos.Pdf.Forms;
using DevExpress.Pdf;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraVerticalGrid;
using UglyToad.PdfPig.Annotations;
using Xunit;
using static Tests.ModuleAccess;

namespace Tests {
    public class PdfTextMarkupTests {
        /// <summary>
        /// Path to the sample that the last two tests load into their own PdfDocumentProcessor.
        /// </summary>
        static readonly string sample = DemoUtils.GetRelativePath("TextMarkup.pdf");

        /// <summary>The module on a shown form, as the main window shows it (the tree raises focus changes only then).</summary>
        static PdfTextMarkupAnnotations Shown() {
            Form form = new Form();
            PdfTextMarkupAnnotations module = new PdfTextMarkupAnnotations { Dock = DockStyle.Fill };
            form.Controls.Add(module);
            form.Show();
            // Disposing the module at the end of each using block also disposes the host form, so
            // no shown window outlives the test.
            module.Disposed += (s, e) => form.Dispose();
            return module;
        }
        /// <summary>
        /// Flattens the tree two levels deep: each root is a page node and its children are the
        /// annotation nodes, returned in page order and then child order.
        /// </summary>
        static List<TreeListNode> AnnotationNodes(TreeList tree) => tree.Nodes.Cast<TreeListNode>().SelectMany(page => page.Nodes.Cast<TreeListNode>()).ToList();
        /// <summary>
        /// Gives a new GUID name on each call, so several saves in one test do not overwrite each
        /// other.
        /// </summary>
        static string TempPdf() => Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");

        /// <summary>Answers the find form with the text and markup type, then presses OK.</summary>
        static void Find(PdfTextMarkupAnnotations module, string text, PdfTextMarkupAnnotationType type) {
            // The timer is started before the handler is called because the handler does not
            // return while the find form is open. Its ticks fire inside that form's message loop
            // every 50 ms until the form appears.
            using (Timer timer = new Timer { Interval = 50 }) {
                timer.Tick += (s, e) => {
                    PdfFindAndMarkupForm form = Application.OpenForms.OfType<PdfFindAndMarkupForm>().FirstOrDefault();
                    if (form == null) return;
                    // Stopped before the form is filled so that a later tick cannot answer it
                    // again or press OK a second time.
                    timer.Stop();
                    // Single() needs exactly one TextBox and one ComboBox directly on the form; an
                    // extra or nested one makes it throw.
                    form.Controls.OfType<TextBox>().Single().Text = text;
                    form.Controls.OfType<ComboBox>().Single().SelectedItem = type;
                    ((Button)form.AcceptButton).PerformClick();
                };
                timer.Start();
                Call(module, "OnButtonFindClick", null, EventArgs.Empty);
            }
        }

        static List<Annotation> SavedAnnotations(PdfTextMarkupAnnotations module, out string path) {
            // The out parameter gets the same path, so callers can reopen the saved file with
            // another reader.
            string target = path = TempPdf();
            DialogDriver.Run(() => Call(module, "OnButtonSaveAsClick", null, EventArgs.Empty), target);
            // ToList materializes the annotations of every page, in page order, before the PdfPig
            // document is disposed.
            using (UglyToad.PdfPig.PdfDocument document = UglyToad.PdfPig.PdfDocument.Open(target))
                return document.GetPages().SelectMany(page => page.GetAnnotations()).ToList();
        }

        [Fact]
        public void TreeListsMarkupByPageAndFocusedOneIsShownAndEditedInTheDocument() {
            using (PdfTextMarkupAnnotations module = Shown()) {
                TreeList tree = Field<TreeList>(module, "treeList");
                Assert.Equal(new[] { "Page 1", "Page 2", "Page 3" }, tree.Nodes.Cast<TreeListNode>().Select(n => n.Text));
                // The sample's text note on page 2 is a markup annotation but no text markup, so it is left out.
                Assert.Equal(new[] { "Title", "Reviewer", "Wording", "X = 237, Y = 649, Width = 49, Height = 14" }, AnnotationNodes(tree).Select(n => n.Text));
                Assert.Equal(new[] { 4, 5, 6, 7 }, AnnotationNodes(tree).Select(n => (int)n["Id"]));

                // Index 2 is the "Wording" node, the sample's strikeout markup.
                TreeListNode node = AnnotationNodes(tree)[2];
                tree.SetFocusedNode(node);
                PdfTextMarkupAnnotationData data = (PdfTextMarkupAnnotationData)Field<PropertyGridControl>(module, "propertyGridControl").SelectedObject;
                // The property grid edits the node's own data object, so a change to data is a
                // change to the tree item.
                Assert.Same(node["AnnotationData"], data);
                Assert.Equal(PdfTextMarkupAnnotationType.StrikeOut, data.MarkupType);

                data.Contents = "Checked";
                data.Subject = "Spelling";
                data.Color = new PdfRGBColor(0, 0, 1);
                data.MarkupType = PdfTextMarkupAnnotationType.Underline;
                // The edits go straight to the data object, so the module is told of them through
                // its cell-changed handler, as the grid would tell it. RaiseIdle then lets any
                // work queued for idle run before the node text is read.
                Call(module, "OnCellValueChanged", null, null);
                Application.RaiseIdle(EventArgs.Empty);
                // Subject outranks Contents in the title rule tested below, so the node now reads
                // "Spelling" even though Contents was set too.
                Assert.Equal("Spelling", node.Text);
                // Underline in the saved file shows that the type change reached the document and
                // not just the data object.
                Assert.Equal(AnnotationType.Underline, SavedAnnotations(module, out string path).Single(a => a.Content == "Checked").Type);
                PdfDocumentProcessor saved = new PdfDocumentProcessor();
                saved.LoadDocument(path);
                PdfMarkupAnnotationData reread = saved.GetMarkupAnnotationData(2)[0];
                Assert.Equal(new[] { 0.0, 0, 1 }, new[] { reread.Color.R, reread.Color.G, reread.Color.B });
                Assert.Equal("Editor", reread.Author);
            }
        }

        [Fact]
        public void FindMarksEveryOccurrenceWithEachMarkupTypeAndAMissingWordChangesNothing() {
            using (PdfTextMarkupAnnotations module = Shown()) {
                TreeList tree = Field<TreeList>(module, "treeList");
                // Searches the same word once with each value of the markup type enum.
                foreach (PdfTextMarkupAnnotationType type in Enum.GetValues(typeof(PdfTextMarkupAnnotationType)))
                    Find(module, "annotation", type);
                // 4 + 4 × 8 = 36: the sample's four items plus eight matches of the word for each
                // markup type.
                Assert.Equal(4 + 4 * 8, AnnotationNodes(tree).Count);

                // The same DataSource instance after a failed search shows that the tree was not
                // rebound.
                object items = tree.DataSource;
                Find(module, "zebra", PdfTextMarkupAnnotationType.Highlight);
                Assert.Same(items, tree.DataSource);

                List<Annotation> saved = SavedAnnotations(module, out _);
                foreach (AnnotationType type in new[] { AnnotationType.Highlight, AnnotationType.Underline, AnnotationType.StrikeOut, AnnotationType.Squiggly }) {
                    List<Annotation> marks = saved.Where(a => a.Type == type).ToList();
                    // The sample's one annotation of this type plus the eight new ones.
                    Assert.Equal(1 + 8, marks.Count);
                    // Each match lies on one line, so each annotation has a single quadrilateral
                    // of four points.
                    Assert.All(marks, a => Assert.Equal(4, a.QuadPoints.Single().Points.Length));
                }
            }
        }

        [Fact]
        public void DeleteByKeyAndByMenuThenSaveAndOpenTheSavedFile() {
            using (PdfTextMarkupAnnotations module = Shown()) {
                TreeList tree = Field<TreeList>(module, "treeList");
                tree.SetFocusedNode(AnnotationNodes(tree)[0]);
                // Both the Delete key handler and the context menu item remove the focused node's
                // annotation.
                Call(module, "OnTreeListKeyDown", tree, new KeyEventArgs(Keys.Delete));
                tree.SetFocusedNode(AnnotationNodes(tree).Last());
                Call(module, "OnDeleteAnnotationItemClick", null, null);
                Assert.Equal(new[] { "Reviewer", "Wording" }, AnnotationNodes(tree).Select(n => n.Text));

                List<Annotation> saved = SavedAnnotations(module, out string path);
                // The page 2 text note is never listed in the tree, but it stays in the saved
                // file.
                Assert.Equal("Underline StrikeOut Text", string.Join(" ", saved.Select(a => a.Type)));

                // Reopening the saved copy rebuilds the tree from that file.
                DialogDriver.Run(() => Call(module, "OnButtonOpenClick", null, EventArgs.Empty), path);
                // Page 3 no longer gets a node once the deletions leave it without text markup.
                Assert.Equal(new[] { "Page 1", "Page 2" }, tree.Nodes.Cast<TreeListNode>().Select(n => n.Text));
            }
        }

        [Fact]
        public void ProgressFormCancelStopsTheModulesRetrieval() {
            using (PdfTextMarkupAnnotations module = new PdfTextMarkupAnnotations())
            using (PdfProgressForm form = new PdfProgressForm()) {
                form.Show();
                form.ProcessCommand(WaitFormCommand.CmdId, 50);
                // Registers the module as the cancellation target; its flag stays false until the
                // form's only button is clicked.
                form.ProcessCommand(WaitFormCommand.CancelId, module);
                Assert.False(Field<bool>(module, "_cancelAnnotationsRetrieving"));
                form.Controls.OfType<Button>().Single().PerformClick();
                Assert.True(Field<bool>(module, "_cancelAnnotationsRetrieving"));
            }
        }

        [Fact]
        public void TitleIsNameThenSubjectContentsAuthorThenBounds() {
            PdfDocumentProcessor processor = new PdfDocumentProcessor();
            processor.LoadDocument(sample);
            PdfMarkupAnnotationData data = processor.AddTextMarkupAnnotation(1, new[] { new PdfRectangle(10.4, 20, 50, 32.6) }, PdfTextMarkupAnnotationType.Highlight);
            // The item type is private and nested, so it is found and built through reflection. A
            // one-argument constructor makes a page item and the three-argument one makes an
            // annotation item.
            Type itemType = typeof(PdfTextMarkupAnnotations).GetNestedType("TreeListItem", BindingFlags.NonPublic);
            Func<object, string> title = item => (string)itemType.GetProperty("Title").GetValue(item);
            object annotationItem = Activator.CreateInstance(itemType, 4, 1, data);
            Assert.Equal("Page 2", title(Activator.CreateInstance(itemType, 2)));
            // Bounds are rounded: left 10.4 gives X 10, top 32.6 gives Y 33, width 50 − 10.4 =
            // 39.6 gives 40, and height 32.6 − 20 = 12.6 gives 13.
            Assert.Equal("X = 10, Y = 33, Width = 40, Height = 13", title(annotationItem));
            // Each field set from here on takes over the title, which gives the order Name,
            // Subject, Contents, Author, then bounds.
            data.Author = "Author";
            Assert.Equal("Author", title(annotationItem));
            data.Contents = "Contents";
            Assert.Equal("Contents", title(annotationItem));
            data.Subject = "Subject";
            Assert.Equal("Subject", title(annotationItem));
            data.Name = "Name";
            Assert.Equal("Name", title(annotationItem));
        }

        [Fact]
        public void SearchContinuesAfterEachMatchAndStartsOverAfterTheLast() {
            PdfDocumentProcessor processor = new PdfDocumentProcessor();
            processor.LoadDocument(sample);
            List<PdfTextSearchResults> matches = new List<PdfTextSearchResults>();
            // Each FindText call resumes after the previous match. The loop ends at the first
            // status other than Found, once the last match has been passed.
            for (PdfTextSearchResults result = processor.FindText("Annotation"); result.Status == PdfTextSearchStatus.Found; result = processor.FindText("Annotation"))
                matches.Add(result);
            // Five matches on page 1, one on page 2 and two on page 3.
            Assert.Equal(new[] { 1, 1, 1, 1, 1, 2, 3, 3 }, matches.Select(m => m.PageNumber));
            // Matches on one page go down the page, one rectangle each.
            Assert.True(matches.Take(5).Select(m => m.Rectangles.Single().Top).SequenceEqual(matches.Take(5).Select(m => m.Rectangles.Single().Top).OrderByDescending(t => t)));

            // After the end has been reported, the next call starts over and finds the first match
            // again, with the same Left.
            PdfTextSearchResults again = processor.FindText("Annotation");
            Assert.Equal(PdfTextSearchStatus.Found, again.Status);
            Assert.Equal(matches[0].Rectangles.Single().Left, again.Rectangles.Single().Left);
            Assert.Equal(PdfTextSearchStatus.NotFound, processor.FindText("zebra").Status);

            // A match across a line break has a rectangle on each line.
            IList<PdfRectangle> across = processor.FindText("highlight the text").Rectangles;
            Assert.Equal(2, across.Count);
            // The second line's rectangle lies at or below the first one's bottom, allowing 1
            // point of slack, and starts further left where the line wraps.
            Assert.True(across[1].Top <= across[0].Bottom + 1 && across[1].Left < across[0].Left);
        }
    }
}
