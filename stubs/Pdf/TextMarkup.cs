// Replacement for the outside PDF library: text search and text markup annotations of the document processor, read with PdfPig and written with PDFsharp.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Annotations;
using SharpPage = PdfSharp.Pdf.PdfPage;
using DevExpress.Pdf.Native;
using UglyToad.PdfPig.Content;

namespace DevExpress.Pdf {
    public enum PdfTextMarkupAnnotationType { Highlight, Underline, StrikeOut, Squiggly }
    public enum PdfTextSearchStatus { NotFound, Found, Finished }

    public partial class PdfTextSearchResults {
        internal PdfTextSearchResults(PdfTextSearchStatus status, int pageNumber, IList<PdfRectangle> rectangles) {
            Status = status;
            PageNumber = pageNumber;
            Rectangles = rectangles;
        }
        public PdfTextSearchStatus Status { get; }
        public int PageNumber { get; }
        /// <summary>The match's rectangles in page units, one per line of text it covers.</summary>
        public IList<PdfRectangle> Rectangles { get; }
    }

    public partial class PdfDocumentProcessor {
        const string markupSubtypes = "/Text/FreeText/Line/Square/Circle/Polygon/PolyLine/Highlight/Underline/Squiggly/StrikeOut/Stamp/Caret/Ink/FileAttachment/Sound/Redact/";
        /// <summary>The colour a new annotation gets, by type: yellow, blue, red, green.</summary>
        static readonly double[][] markupColors = { new[] { 1.0, 1, 0 }, new[] { 0.0, 0, 1 }, new[] { 1.0, 0, 0 }, new[] { 0.0, 0.6, 0 } };

        string searchText;
        PdfDocument searchDocument;
        List<PdfPageText> searchPages;
        int searchPage, searchIndex;
        bool searchFound;

        /// <summary>
        /// Finds the next occurrence of the text (ignoring case), continuing after the previous match
        /// of the same text; after the last one the status is Finished and the next call starts over.
        /// </summary>
        public PdfTextSearchResults FindText(string text) {
            if (text != searchText || Document != searchDocument) {
                searchText = text;
                searchDocument = Document;
                using (UglyToad.PdfPig.PdfDocument document = UglyToad.PdfPig.PdfDocument.Open(SaveToBytes()))
                    searchPages = document.GetPages().Select(page => new PdfPageText(page)).ToList();
                searchPage = searchIndex = 0;
                searchFound = false;
            }
            for (; searchPage < searchPages.Count; searchPage++, searchIndex = 0) {
                PdfPageText page = searchPages[searchPage];
                int start = page.Text.IndexOf(text, searchIndex, StringComparison.OrdinalIgnoreCase);
                if (start >= 0) {
                    searchIndex = start + text.Length;
                    searchFound = true;
                    return new PdfTextSearchResults(PdfTextSearchStatus.Found, searchPage + 1, page.GetRectangles(start, text.Length));
                }
            }
            searchText = null;
            return new PdfTextSearchResults(searchFound ? PdfTextSearchStatus.Finished : PdfTextSearchStatus.NotFound, 0, new PdfRectangle[0]);
        }

        /// <summary>Adds a text markup annotation over the rectangles (one quadrilateral each) to the page (from 1).</summary>
        public PdfTextMarkupAnnotationData AddTextMarkupAnnotation(int pageNumber, IList<PdfRectangle> rectangles, PdfTextMarkupAnnotationType type) {
            SharpPage page = PdfSharpDocument.Pages[pageNumber - 1];
            MarkupAnnotation annotation = new MarkupAnnotation(PdfSharpDocument);
            annotation.Elements.SetName(PdfAnnotation.Keys.Subtype, "/" + type);
            PdfArray quadPoints = new PdfArray(PdfSharpDocument);
            foreach (PdfRectangle r in rectangles)
                foreach (double value in new[] { r.Left, r.Top, r.Right, r.Top, r.Left, r.Bottom, r.Right, r.Bottom })
                    quadPoints.Elements.Add(new PdfReal(value));
            annotation.Elements["/QuadPoints"] = quadPoints;
            annotation.Elements[PdfAnnotation.Keys.Rect] = new PdfArray(PdfSharpDocument, new PdfReal(rectangles.Min(r => r.Left)), new PdfReal(rectangles.Min(r => r.Bottom)),
                new PdfReal(rectangles.Max(r => r.Right)), new PdfReal(rectangles.Max(r => r.Top)));
            double[] color = markupColors[(int)type];
            annotation.Elements[PdfAnnotation.Keys.C] = new PdfArray(PdfSharpDocument, new PdfReal(color[0]), new PdfReal(color[1]), new PdfReal(color[2]));
            annotation.Elements.SetInteger(PdfAnnotation.Keys.F, (int)PdfAnnotationFlags.Print);
            annotation.Elements.SetDateTime(PdfAnnotation.Keys.M, DateTime.Now);
            page.Annotations.Add(annotation);
            RaiseDocumentChanged();
            return new PdfTextMarkupAnnotationData(this, pageNumber - 1, page.Annotations.Count - 1);
        }

        /// <summary>The markup annotations of the page (from 1); text markup ones as PdfTextMarkupAnnotationData.</summary>
        public IList<PdfMarkupAnnotationData> GetMarkupAnnotationData(int pageNumber) {
            SharpPage page = PdfSharpDocument.Pages[pageNumber - 1];
            List<PdfMarkupAnnotationData> list = new List<PdfMarkupAnnotationData>();
            for (int i = 0; i < page.Annotations.Count; i++) {
                PdfAnnotation annotation = page.Annotations[i];
                string subtype = annotation.Elements.GetName(PdfAnnotation.Keys.Subtype);
                if (Enum.GetNames(typeof(PdfTextMarkupAnnotationType)).Contains(subtype.TrimStart('/')))
                    list.Add(new PdfTextMarkupAnnotationData(this, pageNumber - 1, i));
                else if (subtype.Length > 1 && markupSubtypes.Contains(subtype + "/"))
                    list.Add(new PdfMarkupAnnotationData(this, pageNumber - 1, i));
            }
            return list;
        }

        public void DeleteMarkupAnnotation(PdfMarkupAnnotationData data) {
            PdfSharpDocument.Pages[data.PageIndex].Annotations.Remove(data.Annotation);
            RaiseDocumentChanged();
        }

        /// <summary>A new annotation; PDFsharp's own annotation classes cover no text markup.</summary>
        sealed class MarkupAnnotation : PdfAnnotation {
            public MarkupAnnotation(PdfSharp.Pdf.PdfDocument document) : base(document) {
                Elements.SetName(Keys.Type, "/Annot");
                // PDFsharp names each new annotation with a GUID; a found match is better known by its place.
                Elements.Remove(Keys.NM);
            }
        }
    }
}

namespace DevExpress.Pdf.Native {
    /// <summary>A page's text as read from its letters, with the letter behind each character.</summary>
    internal sealed class PdfPageText {
        readonly List<Letter> letters = new List<Letter>();
        public readonly string Text;

        public PdfPageText(Page page) {
            StringBuilder text = new StringBuilder();
            Letter previous = null;
            foreach (Letter letter in page.Letters) {
                // A new line, or a gap wider than a quarter of the font size, reads as a space.
                if (previous != null && text.Length > 0 && !char.IsWhiteSpace(text[text.Length - 1]) && !string.IsNullOrWhiteSpace(letter.Value)
                    && (!OnLine(previous, letter) || letter.StartBaseLine.X - previous.EndBaseLine.X > previous.PointSize / 4)) {
                    text.Append(' ');
                    letters.Add(null);
                }
                text.Append(letter.Value);
                letters.AddRange(Enumerable.Repeat(letter, letter.Value.Length));
                previous = letter;
            }
            Text = text.ToString();
        }

        static bool OnLine(Letter first, Letter letter) {
            return Math.Abs(letter.StartBaseLine.Y - first.StartBaseLine.Y) < first.PointSize / 2;
        }

        /// <summary>One rectangle per line the characters cover: the letters' loose boxes (font ascent to descent) joined.</summary>
        public IList<PdfRectangle> GetRectangles(int start, int length) {
            List<PdfRectangle> rectangles = new List<PdfRectangle>();
            Letter first = null;
            double left = 0, bottom = 0, right = 0, top = 0;
            foreach (Letter letter in letters.Skip(start).Take(length).Where(l => l != null && !string.IsNullOrWhiteSpace(l.Value)).Distinct()) {
                UglyToad.PdfPig.Core.PdfRectangle box = letter.GlyphRectangleLoose;
                if (first != null && OnLine(first, letter)) {
                    left = Math.Min(left, box.Left);
                    bottom = Math.Min(bottom, box.Bottom);
                    right = Math.Max(right, box.Right);
                    top = Math.Max(top, box.Top);
                    continue;
                }
                if (first != null)
                    rectangles.Add(new PdfRectangle(left, bottom, right, top));
                first = letter;
                left = box.Left;
                bottom = box.Bottom;
                right = box.Right;
                top = box.Top;
            }
            if (first != null)
                rectangles.Add(new PdfRectangle(left, bottom, right, top));
            return rectangles;
        }
    }
}
