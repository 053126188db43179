/*
 * Drives the PdfClearPageContent module through its private handlers as a user would: a drag over
 * the viewer marks a region in page points, the clear handler removes content there, and the save
 * handler writes the file to a path that DialogDriver types into the save dialog. Each test then
 * opens the saved file with PdfPig and checks its letters, images, paths and annotations, mostly
 * against the original file. A letter counts as inside the region by the center of its box. Small
 * PDFs built by WritePdf cover inline images and form XObjects.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Docs.Demos;
using DevExpress.Pdf;
using DevExpress.XtraPdfViewer;
using UglyToad.PdfPig.Content;
using Xunit;
using PigDocument = UglyToad.PdfPig.PdfDocument;
using static Tests.ModuleAccess;

namespace Tests {
    public class PdfClearPageContentTests {
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        // On page 1 of PageContent.pdf: both paragraphs of the top column, the figure, its caption and the note.
        static readonly PdfRectangle region = new PdfRectangle(50, 590, 545, 745);

        /// <summary>
        /// Handlers take a sender and event args; the sender passed is null, and e falls back to
        /// EventArgs.Empty.
        /// </summary>
        static void Call(object module, string handler, EventArgs e = null) => module.GetType().GetMethod(handler, Private).Invoke(module, new object[] { null, e ?? EventArgs.Empty });

        static PdfClearPageContent CreateModule() => new PdfClearPageContent { Size = new Size(1000, 900) };

        /// <summary>Drags over the page from one page point to another, as the mouse does.</summary>
        static void Drag(PdfClearPageContent module, double x1, double y1, double x2, double y2) {
            PdfViewer viewer = Field<PdfViewer>(module, "pdfViewer");
            MouseEventArgs At(double x, double y) {
                // Goes through the viewer's own mapping from a page 1 point to a client pixel,
                // rounded to the nearest pixel because MouseEventArgs takes ints.
                PointF p = viewer.GetClientPoint(new PdfDocumentPosition(1, new PdfPoint(x, y)));
                return new MouseEventArgs(MouseButtons.Left, 1, (int)Math.Round(p.X), (int)Math.Round(p.Y), 0);
            }
            // The module sees the drag as a mouse gives it: down at the start, moves through the
            // midpoint to the end, then up at the end.
            Call(module, "OnViewerMouseDown", At(x1, y1));
            Call(module, "OnViewerMouseMove", At((x1 + x2) / 2, (y1 + y2) / 2));
            Call(module, "OnViewerMouseMove", At(x2, y2));
            Call(module, "OnViewerMouseUp", At(x2, y2));
        }

        static string Clear(PdfClearPageContent module, string name) {
            // Deleting first keeps a file left from an earlier run from passing for this one; the
            // clear runs before the save so the saved file holds the cleared page.
            string path = Path.Combine(Path.GetTempPath(), "pdfcore-" + name + ".pdf");
            File.Delete(path);
            Call(module, "OnButtonClearContentClick");
            DialogDriver.Run(() => Call(module, "OnSaveButtonClick"), path);
            return path;
        }

        /// <summary>
        /// Edges count as inside; a letter with Left 60 and Right 66 has x 63, which lies in
        /// 50..545.
        /// </summary>
        static bool Inside(Letter l) {
            double x = (l.BoundingBox.Left + l.BoundingBox.Right) / 2, y = (l.BoundingBox.Bottom + l.BoundingBox.Top) / 2;
            return x >= region.Left && x <= region.Right && y >= region.Bottom && y <= region.Top;
        }
        static string Text(Page page) => string.Concat(page.Letters.Select(l => l.Value));

        /// <summary>
        /// The four cases are one rectangle dragged from each of its corners, so the region must
        /// come out the same whatever the direction of the drag.
        /// </summary>
        [Theory]
        [InlineData(50, 590, 545, 745)]
        [InlineData(545, 745, 50, 590)]
        [InlineData(50, 745, 545, 590)]
        [InlineData(545, 590, 50, 745)]
        public void DraggedRegionIsClearedOfTextImageAndNoteAndTheRestStays(double x1, double y1, double x2, double y2) {
            string path;
            using (PdfClearPageContent module = CreateModule()) {
                Drag(module, x1, y1, x2, y2);
                Assert.True(Field<Button>(module, "clearContentBtn").Enabled);
                path = Clear(module, "cleared");
            }
            using (PigDocument original = PigDocument.Open(DemoUtils.GetRelativePath("PageContent.pdf")))
            using (PigDocument cleared = PigDocument.Open(path)) {
                Page before = original.GetPage(1), after = cleared.GetPage(1);
                Assert.Contains(before.Letters, Inside);
                Assert.DoesNotContain(after.Letters, Inside);
                Assert.Equal(before.Letters.Where(l => !Inside(l)).Select(l => l.Value), after.Letters.Select(l => l.Value));
                // The figure and the note lie in the region, so no image or annotation may be left
                // on the page.
                Assert.Empty(after.GetImages());
                Assert.Empty(after.GetAnnotations());
                Assert.Equal(before.Paths.Count, after.Paths.Count);
                Assert.Equal(Text(original.GetPage(2)), Text(cleared.GetPage(2)));
            }
        }

        /// <summary>Each box keeps its kind of content; the unchecked kinds in a region over the whole page go.</summary>
        [Theory]
        [InlineData("checkTextOpt")]
        [InlineData("checkImagesOpt")]
        [InlineData("checkGraphicsOpt")]
        [InlineData("checkAnnotationsOpt")]
        public void AKeepBoxKeepsItsKindAndTheOthersGo(string keep) {
            string path;
            using (PdfClearPageContent module = CreateModule()) {
                Field<CheckBox>(module, keep).Checked = true;
                // From 1,1 to 594,841 the drag covers the page, so only the checked kind can
                // remain.
                Drag(module, 1, 1, 594, 841);
                path = Clear(module, "kept-" + keep);
            }
            using (PigDocument original = PigDocument.Open(DemoUtils.GetRelativePath("PageContent.pdf")))
            using (PigDocument cleared = PigDocument.Open(path)) {
                Page before = original.GetPage(1), after = cleared.GetPage(1);
                // After Trim, a page left with only whitespace letters counts as empty.
                Assert.Equal(keep == "checkTextOpt" ? Text(before) : "", Text(after).Trim());
                Assert.Equal(keep == "checkImagesOpt" ? 1 : 0, after.GetImages().Count());
                // Only filled or stroked paths are counted, so paths left behind that paint
                // nothing do not count as kept graphics.
                Assert.Equal(keep == "checkGraphicsOpt" ? before.Paths.Count : 0, after.Paths.Count(p => p.IsFilled || p.IsStroked));
                Assert.Equal(keep == "checkAnnotationsOpt" ? 1 : 0, after.GetAnnotations().Count());
            }
        }

        [Fact]
        public void GlyphsLeftOnALineKeepTheirPlaces() {
            string path;
            using (PdfClearPageContent module = CreateModule()) {
                // The drag spans x 50..200 and y 720..740, taking the left part of the line whose
                // baseline is near y 727.
                Drag(module, 50, 720, 200, 740);
                path = Clear(module, "half-line");
            }
            using (PigDocument original = PigDocument.Open(DemoUtils.GetRelativePath("PageContent.pdf")))
            using (PigDocument cleared = PigDocument.Open(path)) {
                Letter[] line = original.GetPage(1).Letters.Where(l => Math.Abs(l.StartBaseLine.Y - 727) < 3).ToArray();
                Letter[] left = cleared.GetPage(1).Letters.Where(l => Math.Abs(l.StartBaseLine.Y - 727) < 3).ToArray();
                Assert.InRange(left.Length, 1, line.Length - 10);
                // Centers must lie right of x 199, a point of slack from the region's edge at 200.
                Assert.All(left, l => Assert.True((l.BoundingBox.Left + l.BoundingBox.Right) / 2 > 199));
                // Each letter left must match a letter of the line by value and by start x within
                // 0.01, so removing some letters must not shift the rest.
                Assert.All(left, l => Assert.Contains(line, o => o.Value == l.Value && Math.Abs(o.StartBaseLine.X - l.StartBaseLine.X) < 0.01));
            }
        }

        /// <summary>Writes a PDF of the objects (1 the catalog, 2 the pages) with its cross-reference table; "%s" stands for a stream's length.</summary>
        static string WritePdf(string name, params string[] objects) {
            // Offsets come from pdf.Length, which equals the byte count because the file is
            // written in code page 28591, one byte per char.
            string path = Path.Combine(Path.GetTempPath(), "pdfcore-" + name + ".pdf"), pdf = "%PDF-1.4\n", xref = "";
            for (int i = 0; i < objects.Length; i++) {
                xref += pdf.Length.ToString("D10") + " 00000 n \n";
                // For "<</Length %s>>stream\nABC\nendstream", the text from "stream\n" to the end
                // is 7 + 3 + 10 = 20 chars; taking 17 for "stream\n" and "\nendstream" leaves 3,
                // the stream's length.
                int stream = objects[i].IndexOf("stream\n");
                pdf += $"{i + 1} 0 obj\n{objects[i].Replace("%s", stream < 0 ? "" : (objects[i].Length - stream - 17).ToString())}\nendobj\n";
            }
            // Entry 0 is the free entry, so the table has one entry more than there are objects;
            // startxref is the offset of "xref", the body's length.
            File.WriteAllText(path, pdf + $"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n{xref}trailer\n<</Size {objects.Length + 1}/Root 1 0 R>>\nstartxref\n{pdf.Length}\n%%EOF", System.Text.Encoding.GetEncoding(28591));
            return path;
        }

        static Page[] OpenAndClear(string source, string name, bool keepImages, params double[] drag) {
            string path;
            using (PdfClearPageContent module = CreateModule()) {
                DialogDriver.Run(() => Call(module, "OnButtonOpenClick"), source);
                Field<CheckBox>(module, "checkImagesOpt").Checked = keepImages;
                Drag(module, drag[0], drag[1], drag[2], drag[3]);
                path = Clear(module, name);
            }
            using (PigDocument cleared = PigDocument.Open(File.ReadAllBytes(path)))
                return cleared.GetPages().ToArray();
        }

        const string Font = "/Font<</F1<</Type/Font/Subtype/Type1/BaseFont/Helvetica>>>>";

        [Fact]
        public void InlineImagesOutsideTheRegionStayByteForByteAndWhatFollowsThem() {
            // Two by two grey pixels at 8 bits make 4 data bytes, which include "(" and "E"; the Q
            // after EI closes the q before each image's cm.
            const string image = "BI /W 2 /H 2 /CS /G /BPC 8 ID \u0000\u00ff(E EI Q\n";
            // On a 300 by 300 page, one image sits at 20,220 and one at 200,50, each 40 wide, then
            // "Kept" at 20,100 and, 180 further right, "Gone" at 200,100.
            string source = WritePdf("inline-source", "<</Type/Catalog/Pages 2 0 R>>", "<</Type/Pages/Kids[3 0 R]/Count 1>>",
                "<</Type/Page/Parent 2 0 R/MediaBox[0 0 300 300]/Contents 4 0 R/Resources<<" + Font + ">>>>",
                "<</Length %s>>stream\nq 40 0 0 40 20 220 cm " + image + "q 40 0 0 40 200 50 cm " + image + "BT /F1 12 Tf 20 100 Td (Kept) Tj 180 0 Td (Gone) Tj ET\nendstream");
            // The region 150..290 by 20..150 holds the second image and "Gone" but neither the
            // first image nor "Kept".
            Page after = OpenAndClear(source, "inline", false, 150, 20, 290, 150)[0];
            Assert.Equal("Kept", Text(after));
            using (PigDocument original = PigDocument.Open(source))
                Assert.Equal(original.GetPage(1).GetImages().First().RawBytes.ToArray(), after.GetImages().Single().RawBytes.ToArray());
            Assert.Equal(220, after.GetImages().Single().BoundingBox.Bottom, 3);
            Assert.Equal(2, OpenAndClear(source, "inline-kept", true, 150, 20, 290, 150)[0].GetImages().Count());
        }

        [Fact]
        public void AFormIsClearedUnderItsMatrixOnThisPageOnly() {
            string page = "<</Type/Page/Parent 2 0 R/MediaBox[0 0 300 300]/Contents 5 0 R/Resources<</XObject<</Fm1 6 0 R>>>>>>";
            // The page's stream moves the form down 50 and its Matrix moves it by 100,100, so its
            // origin is page 100,50: squares at form x 0 and 120 land at page x 100 and 220,
            // "Left" and "Right" at 100,200 and 220,200.
            string source = WritePdf("form-source", "<</Type/Catalog/Pages 2 0 R>>", "<</Type/Pages/Kids[3 0 R 4 0 R]/Count 2>>", page, page,
                "<</Length %s>>stream\nq 1 0 0 1 0 -50 cm /Fm1 Do Q\nendstream",
                "<</Type/XObject/Subtype/Form/BBox[0 0 200 200]/Matrix[1 0 0 1 100 100]/Resources<<" + Font + ">>/Length %s>>stream\n" +
                "0 0 40 40 re f 120 0 40 40 re f BT /F1 12 Tf 0 150 Td (Left) Tj 120 0 Td (Right) Tj ET\nendstream");
            // The region x 200..299 takes the right square and "Right" on page 1 only; page 2
            // draws the same form and must keep both.
            Page[] after = OpenAndClear(source, "form", false, 200, 1, 299, 299);
            Assert.Equal("Left", Text(after[0]));
            Assert.Equal(100, after[0].Paths.Single(p => p.IsFilled).GetBoundingRectangle().Value.Left, 3);
            Assert.Equal("LeftRight", Text(after[1]));
            Assert.Equal(2, after[1].Paths.Count(p => p.IsFilled));
        }

        [Fact]
        public void AnotherDocumentOpensAndSavesAs() {
            string path = Path.Combine(Path.GetTempPath(), "pdfcore-saved-as.pdf");
            File.Delete(path);
            using (PdfClearPageContent module = CreateModule()) {
                // With no region marked after opening, the clear button must stay off while Save
                // As is on.
                DialogDriver.Run(() => Call(module, "OnButtonOpenClick"), DemoUtils.GetRelativePath("PasswordProtection.pdf"));
                Assert.Equal(2, Field<PdfViewer>(module, "pdfViewer").PageCount);
                Assert.True(Field<Button>(module, "saveAsBtn").Enabled);
                Assert.False(Field<Button>(module, "clearContentBtn").Enabled);
                DialogDriver.Run(() => Call(module, "OnSaveButtonClick"), path);
            }
            using (PigDocument saved = PigDocument.Open(path))
                Assert.Contains("Confidential Report", saved.GetPage(1).Text);
        }
    }
}
