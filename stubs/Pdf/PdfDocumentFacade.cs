// Replacement for the outside PDF library: the facade over an open document and its pages, and clearing page content.
//
// Design note for the other PDF areas:
// - A facade works on the PDFsharp document of a PdfDocumentProcessor (Processor; the viewer holds
//   one, see PdfViewer). PdfPageFacade.PdfSharpPage is the PDFsharp page, PageNumber counts from 1.
// - After an edit call Changed() (the processor's RaiseDocumentChanged): the viewer re-reads the
//   pages for its drawing and repaints, which replaces the PDFsharp document (see
//   PdfDocumentProcessor): PdfSharpPage and the like are looked up anew on each use.
// - Stamps, forms: add AddRubberStampAnnotation, Annotations, AcroForm ... in your own partial file
//   of PdfDocumentFacade / PdfPageFacade. The facades of one open document are kept (same objects on
//   every Pages[i] call) until another document is loaded, so you may keep state in them.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SharpDocument = PdfSharp.Pdf.PdfDocument;
using SharpPage = PdfSharp.Pdf.PdfPage;

namespace DevExpress.Pdf {
    public partial class PdfDocumentFacade {
        List<PdfPageFacade> pages;
        internal PdfDocumentFacade(PdfDocumentProcessor processor) { Processor = processor; }
        internal PdfDocumentProcessor Processor { get; }
        internal SharpDocument PdfSharpDocument => Processor.PdfSharpDocument;
        internal void Changed() => Processor.RaiseDocumentChanged();

        public IReadOnlyList<PdfPageFacade> Pages {
            get {
                int count = PdfSharpDocument.PageCount;
                if (pages == null || pages.Count != count)
                    pages = Enumerable.Range(0, count).Select(i => pages != null && i < pages.Count ? pages[i] : new PdfPageFacade(this, i)).ToList();
                return pages;
            }
        }
    }

    public partial class PdfPageFacade {
        readonly int index;
        internal PdfPageFacade(PdfDocumentFacade document, int index) { DocumentFacade = document; this.index = index; }
        internal PdfDocumentFacade DocumentFacade { get; }
        internal SharpPage PdfSharpPage => DocumentFacade.PdfSharpDocument.Pages[index];
        internal int PageNumber => index + 1;

        /// <summary>Takes out of the page what lies in the regions, of each kind the options name.</summary>
        public void ClearContent(PdfClearContentRegions regions, PdfClearContentOptions options) {
            PdfContentEraser.Clear(PdfSharpPage, regions.ToList(), options);
            DocumentFacade.Changed();
        }
    }

    public partial class PdfClearContentRegions : Collection<PdfRectangle> { }

    public partial class PdfClearContentOptions {
        public bool ClearText { get; set; } = true;
        public bool ClearImages { get; set; } = true;
        public bool ClearGraphics { get; set; } = true;
        public bool ClearAnnotations { get; set; } = true;
    }
}
