// Replacement for the outside PDF library: the document processor, handing the document work on to PDFsharp.
//
// Design note for the other PDF areas (stamps, markup, forms, content):
// - The open document is a PDFsharp PdfDocument held in memory (PdfSharpDocument), opened in Modify
//   mode from the file's bytes, so no file stays open (the viewer's DetachStreamAfterLoadComplete
//   changes nothing).
// - PDFsharp can save a document object only once. So SaveToBytes() (used by SaveDocument and by the
//   viewer to draw) saves it and REPLACES PdfSharpDocument with a fresh copy opened from those bytes.
//   Never keep PDFsharp objects (pages, annotations, fields) across RaiseDocumentChanged() or a save:
//   look them up again (page index, annotation /NM, field name). Our wrappers (PdfDocument, PdfPage,
//   PdfDocumentFacade, PdfPageFacade) resolve them on each use, so they stay valid.
// - To edit: change the PDFsharp objects (PdfPage.PdfSharpPage, PdfPageFacade.PdfSharpPage,
//   PdfSharpDocument.AcroForm ...), then call RaiseDocumentChanged(): a viewer showing this
//   processor re-reads its pages for drawing and repaints. To read the current document with PdfPig
//   (text search, annotation data), open SaveToBytes().
// - Call EnsureFontResolver() before drawing text with XGraphics/XFont.
// - Add members in your own partial file (e.g. stubs/Pdf/PdfDocumentProcessor.Markup.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf.IO;
using PdfSharp.Pdf.Security;
using SharpDocument = PdfSharp.Pdf.PdfDocument;
using SharpPage = PdfSharp.Pdf.PdfPage;

namespace DevExpress.Pdf {
    public partial class PdfDocumentProcessor : IDisposable {
        PdfDocumentFacade facade;

        /// <summary>The open document, or null before LoadDocument or CreateEmptyDocument.</summary>
        public PdfDocument Document { get; private set; }
        internal SharpDocument PdfSharpDocument { get; private set; }
        internal PdfDocumentFacade DocumentFacade => Document == null ? null : facade ?? (facade = new PdfDocumentFacade(this));

        /// <summary>Raised after a load, a close or an edit of the document (see RaiseDocumentChanged).</summary>
        internal event EventHandler DocumentChanged;
        /// <summary>Call after changing the PDFsharp document: viewers showing it redraw.</summary>
        internal void RaiseDocumentChanged() => DocumentChanged?.Invoke(this, EventArgs.Empty);

        public void LoadDocument(string path) => LoadDocument(File.ReadAllBytes(path));
        internal void LoadDocument(byte[] data) => SetDocument(Open(data));

        public void CreateEmptyDocument() => SetDocument(new SharpDocument());

        /// <summary>Appends a page with the given media box (e.g. PdfPaperSize.A4).</summary>
        public PdfPage AddNewPage(PdfRectangle mediaBox) {
            SharpPage page = PdfSharpDocument.AddPage();
            page.MediaBox = new PdfSharp.Pdf.PdfRectangle(new XPoint(mediaBox.Left, mediaBox.Bottom), new XPoint(mediaBox.Right, mediaBox.Top));
            RaiseDocumentChanged();
            return Document.Pages[Document.Pages.Count - 1];
        }

        public void SaveDocument(string path) => SaveDocument(path, null);
        public void SaveDocument(string path, PdfSaveOptions options) {
            byte[] data = SaveToBytes();
            if (options?.EncryptionOptions != null) {
                SharpDocument copy = Open(data);
                options.EncryptionOptions.Apply(copy);
                using (FileStream stream = File.Create(path))
                    copy.Save(stream, false);
            }
            else
                File.WriteAllBytes(path, data);
        }

        /// <summary>The document's bytes as it is now; PdfSharpDocument is replaced by a copy opened from them.</summary>
        internal byte[] SaveToBytes() {
            MemoryStream stream = new MemoryStream();
            PdfSharpDocument.Save(stream, false);
            byte[] data = stream.ToArray();
            PdfSharpDocument = Open(data);
            return data;
        }

        internal void CloseDocument() => SetDocument(null);

        static SharpDocument Open(byte[] data) => PdfReader.Open(new MemoryStream(data), PdfDocumentOpenMode.Modify);

        void SetDocument(SharpDocument sharpDocument) {
            PdfSharpDocument = sharpDocument;
            Document = sharpDocument == null ? null : new PdfDocument(this);
            facade = null;
            RaiseDocumentChanged();
        }

        /// <summary>Lets PDFsharp find the installed fonts, which it finds none of by itself.</summary>
        internal static void EnsureFontResolver() {
            if (GlobalFontSettings.FontResolver == null)
                GlobalFontSettings.FontResolver = new SystemFontResolver();
        }

        public void Dispose() {
            PdfSharpDocument = null;
            Document = null;
            facade = null;
        }
    }

    /// <summary>The document a processor holds; its pages resolve to the processor's current PDFsharp document.</summary>
    public partial class PdfDocument {
        internal PdfDocument(PdfDocumentProcessor processor) { Processor = processor; }
        internal PdfDocumentProcessor Processor { get; }
        internal SharpDocument PdfSharpDocument => Processor.PdfSharpDocument;
        public IList<PdfPage> Pages => Enumerable.Range(0, PdfSharpDocument.PageCount).Select(i => new PdfPage(this, i)).ToList();
    }

    public partial class PdfPage {
        readonly int index;
        internal PdfPage(PdfDocument document, int index) { Document = document; this.index = index; }
        internal PdfDocument Document { get; }
        internal SharpPage PdfSharpPage => Document.PdfSharpDocument.Pages[index];
        public PdfRectangle MediaBox => Convert(PdfSharpPage.MediaBox);
        /// <summary>The visible part of the page; the media box when the page sets none.</summary>
        public PdfRectangle CropBox => PdfSharpPage.Elements.ContainsKey("/CropBox") ? Convert(PdfSharpPage.CropBox) : MediaBox;
        static PdfRectangle Convert(PdfSharp.Pdf.PdfRectangle r) => new PdfRectangle(r.X1, r.Y1, r.X2, r.Y2);
    }

    public partial class PdfSaveOptions {
        public PdfEncryptionOptions EncryptionOptions { get; set; }
    }

    public enum PdfEncryptionAlgorithm { ARC4, AES128, AES256 }
    public enum PdfDocumentPrintingPermissions { NotAllowed, LowQuality, Allowed }
    public enum PdfDocumentDataExtractionPermissions { NotAllowed, Accessibility, Allowed }
    public enum PdfDocumentModificationPermissions { NotAllowed, DocumentAssembling, Allowed }
    public enum PdfDocumentInteractivityPermissions { NotAllowed, FormFillingAndSigning, Allowed }

    /// <summary>What SaveDocument writes into the file's encryption dictionary.</summary>
    public partial class PdfEncryptionOptions {
        public string OwnerPasswordString { get; set; }
        public string UserPasswordString { get; set; }
        public PdfEncryptionAlgorithm Algorithm { get; set; } = PdfEncryptionAlgorithm.AES128;
        public PdfDocumentPrintingPermissions PrintingPermissions { get; set; } = PdfDocumentPrintingPermissions.Allowed;
        public PdfDocumentDataExtractionPermissions DataExtractionPermissions { get; set; } = PdfDocumentDataExtractionPermissions.Allowed;
        public PdfDocumentModificationPermissions ModificationPermissions { get; set; } = PdfDocumentModificationPermissions.Allowed;
        public PdfDocumentInteractivityPermissions InteractivityPermissions { get; set; } = PdfDocumentInteractivityPermissions.Allowed;

        /// <summary>Sets the passwords, the algorithm and the permission bits (/P) on the document.</summary>
        internal void Apply(SharpDocument document) {
            PdfSecuritySettings settings = document.SecuritySettings;
            settings.OwnerPassword = OwnerPasswordString ?? "";
            settings.UserPassword = UserPasswordString ?? "";
            PdfStandardSecurityHandler handler = document.SecurityHandler;
            if (Algorithm == PdfEncryptionAlgorithm.ARC4)
                handler.SetEncryptionToV2With128Bits();
            else if (Algorithm == PdfEncryptionAlgorithm.AES128)
                handler.SetEncryptionToV4UsingAES(true);
            else
                handler.SetEncryptionToV5(true);
            handler.Elements.SetInteger("/P", Permissions);
        }

        /// <summary>
        /// The /P value: reserved bits set, and for each kind the full bit (high-quality print 12,
        /// extract 5, modify 4, annotations 6) only when Allowed, the partial bit (print 3,
        /// accessibility 10, assemble 11, form filling 9) unless NotAllowed. PDFsharp sets bit 10 in
        /// any case when it saves (PDF 2.0 no longer uses it), so extraction NotAllowed and
        /// Accessibility differ in the file by nothing.
        /// </summary>
        internal int Permissions {
            get {
                int p = unchecked((int)0xFFFFF0C0);
                p |= Bits(PrintingPermissions == PdfDocumentPrintingPermissions.NotAllowed, PrintingPermissions == PdfDocumentPrintingPermissions.Allowed, 1 << 11, 1 << 2);
                p |= Bits(DataExtractionPermissions == PdfDocumentDataExtractionPermissions.NotAllowed, DataExtractionPermissions == PdfDocumentDataExtractionPermissions.Allowed, 1 << 4, 1 << 9);
                p |= Bits(ModificationPermissions == PdfDocumentModificationPermissions.NotAllowed, ModificationPermissions == PdfDocumentModificationPermissions.Allowed, 1 << 3, 1 << 10);
                p |= Bits(InteractivityPermissions == PdfDocumentInteractivityPermissions.NotAllowed, InteractivityPermissions == PdfDocumentInteractivityPermissions.Allowed, 1 << 5, 1 << 8);
                return p;
            }
        }
        static int Bits(bool notAllowed, bool allowed, int fullBit, int partialBit) => (allowed ? fullBit : 0) | (notAllowed ? 0 : partialBit);
    }
}
