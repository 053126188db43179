// Replacement for the outside PDF library: markup annotation data, each property read from and written to the annotation's dictionary (PDFsharp).
using System;
using System.ComponentModel;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Annotations;

namespace DevExpress.Pdf {
    /// <summary>
    /// A markup annotation of a page; setting a property changes the annotation in the processor's
    /// document. It is found by its place in the page's annotation list, because the processor's
    /// PDFsharp document is replaced on each save.
    /// </summary>
    public partial class PdfMarkupAnnotationData {
        readonly PdfDocumentProcessor processor;
        readonly int index;

        internal PdfMarkupAnnotationData(PdfDocumentProcessor processor, int pageIndex, int index) {
            this.processor = processor;
            PageIndex = pageIndex;
            this.index = index;
        }
        internal int PageIndex { get; }
        internal PdfAnnotation Annotation => processor.PdfSharpDocument.Pages[PageIndex].Annotations[index];

        /// <summary>The annotation's name, unique on its page (NM).</summary>
        public string Name { get => Get("/NM"); set => Set("/NM", value); }
        /// <summary>The author (T).</summary>
        public string Author { get => Get(PdfAnnotation.Keys.T); set => Set(PdfAnnotation.Keys.T, value); }
        public string Subject { get => Get(PdfAnnotation.Keys.Subj); set => Set(PdfAnnotation.Keys.Subj, value); }
        public string Contents { get => Get(PdfAnnotation.Keys.Contents); set => Set(PdfAnnotation.Keys.Contents, value); }
        public PdfRGBColor Color {
            get {
                PdfArray color = Annotation.Elements.GetArray(PdfAnnotation.Keys.C);
                return color == null || color.Elements.Count != 3 ? null : new PdfRGBColor(color.Elements.GetReal(0), color.Elements.GetReal(1), color.Elements.GetReal(2));
            }
            set {
                Annotation.Elements[PdfAnnotation.Keys.C] = new PdfArray(Annotation.Owner, new PdfReal(value.R), new PdfReal(value.G), new PdfReal(value.B));
                Changed();
            }
        }
        /// <summary>The opacity from 0 (invisible) to 1 (CA).</summary>
        public double Opacity {
            get => Annotation.Elements.ContainsKey(PdfAnnotation.Keys.CA) ? Annotation.Elements.GetReal(PdfAnnotation.Keys.CA) : 1;
            set { Annotation.Elements.SetReal(PdfAnnotation.Keys.CA, value); Changed(); }
        }
        /// <summary>The annotation's rectangle in page units (Rect).</summary>
        public PdfRectangle Bounds {
            get {
                PdfArray rect = Annotation.Elements.GetArray(PdfAnnotation.Keys.Rect);
                double x1 = rect.Elements.GetReal(0), y1 = rect.Elements.GetReal(1), x2 = rect.Elements.GetReal(2), y2 = rect.Elements.GetReal(3);
                return new PdfRectangle(Math.Min(x1, x2), Math.Min(y1, y2), Math.Max(x1, x2), Math.Max(y1, y2));
            }
        }

        string Get(string key) {
            return Annotation.Elements.GetString(key);
        }
        void Set(string key, string value) {
            if (string.IsNullOrEmpty(value))
                Annotation.Elements.Remove(key);
            else
                Annotation.Elements[key] = new PdfString(value, PdfStringEncoding.Unicode);
            Changed();
        }
        /// <summary>
        /// Marks the annotation modified now and drops a stored appearance, which would show the old
        /// look; viewers draw text markup from its type, colour and quadrilaterals.
        /// </summary>
        protected void Changed() {
            Annotation.Elements.SetDateTime(PdfAnnotation.Keys.M, DateTime.Now);
            Annotation.Elements.Remove(PdfAnnotation.Keys.AP);
            processor.RaiseDocumentChanged();
        }
    }

    public partial class PdfTextMarkupAnnotationData : PdfMarkupAnnotationData {
        internal PdfTextMarkupAnnotationData(PdfDocumentProcessor processor, int pageIndex, int index) : base(processor, pageIndex, index) {
        }
        /// <summary>Highlight, underline, strikeout or squiggly (the annotation's Subtype).</summary>
        public PdfTextMarkupAnnotationType MarkupType {
            get => (PdfTextMarkupAnnotationType)Enum.Parse(typeof(PdfTextMarkupAnnotationType), Annotation.Elements.GetName(PdfAnnotation.Keys.Subtype).TrimStart('/'));
            set { Annotation.Elements.SetName(PdfAnnotation.Keys.Subtype, "/" + value); Changed(); }
        }
    }
}
