// Replacement for the outside PDF library: the document processor, handing the document work on to PDFsharp.
//
// Design note for the other PDF areas (stamps, markup, forms, content):
// - The open document is a PDFsharp PdfDocument held in memory (PdfSharpDocument), opened in Modify
//   mode from the file's bytes, so no file stays open (the viewer's DetachStreamAfterLoadComplete
//   changes nothing). Document.Pages wraps its pages (PdfPage.PdfSharpPage gives the PDFsharp page).
// - Edit the PDFsharp objects directly (page.PdfSharpPage.Annotations, AcroForm, content streams),
//   then call RaiseDocumentChanged(): a viewer showing this processor re-reads its pages for drawing
//   and repaints. PdfDocumentFacade (DocumentFacade) is the facade over the same document.
// - GlobalFontSettings: call EnsureFontResolver() before drawing text with XGraphics/XFont.
// - Add members in your own partial file (e.g. stubs/Pdf/PdfDocumentProcessor.Markup.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PdfSharp.Fonts;
using PdfSharp.Pdf.IO;
using PdfSharp.Pdf.Security;
using SharpDocument = PdfSharp.Pdf.PdfDocument;
using SharpPage = PdfSharp.Pdf.PdfPage;

namespace DevExpress.Pdf {
    public partial class PdfDocumentProcessor : IDisposable {
        PdfDocument document;
        PdfDocumentFacade facade;

        /// <summary>The open document, or null before LoadDocument or CreateEmptyDocument.</summary>
        public PdfDocument Document => document;
        internal SharpDocument PdfSharpDocument => document?.PdfSharpDocument;
        internal PdfDocumentFacade DocumentFacade => document == null ? null : facade ?? (facade = new PdfDocumentFacade(this));

        /// <summary>Raised after a load, a close or an edit of the document (see RaiseDocumentChanged).</summary>
        internal event EventHandler DocumentChanged;
        /// <summary>Call after changing the PDFsharp document: viewers showing it redraw.</summary>
        internal void RaiseDocumentChanged() => DocumentChanged?.Invoke(this, EventArgs.Empty);

        public void LoadDocument(string path) => LoadDocument(File.ReadAllBytes(path));
        public void LoadDocument(Stream stream) {
            MemoryStream copy = new MemoryStream();
            stream.CopyTo(copy);
            LoadDocument(copy.ToArray());
        }
        internal void LoadDocument(byte[] data) {
            SetDocument(PdfReader.Open(new MemoryStream(data), PdfDocumentOpenMode.Modify));
        }

        public void CreateEmptyDocument() => SetDocument(new SharpDocument());

        /// <summary>Appends a page with the given media box (e.g. PdfPaperSize.A4).</summary>
        public PdfPage AddNewPage(PdfRectangle mediaBox) {
            SharpPage page = PdfSharpDocument.AddPage();
            page.MediaBox = new PdfSharp.Pdf.PdfRectangle(new PdfSharp.Drawing.XPoint(mediaBox.Left, mediaBox.Bottom), new PdfSharp.Drawing.XPoint(mediaBox.Right, mediaBox.Top));
            RaiseDocumentChanged();
            return document.Pages[document.Pages.Count - 1];
        }

        public void SaveDocument(string path) => SaveDocument(path, null);
        public void SaveDocument(string path, PdfSaveOptions options) {
            using (FileStream stream = File.Create(path))
                SaveDocument(stream, options);
        }
        public void SaveDocument(Stream stream, PdfSaveOptions options) {
            if (options?.EncryptionOptions != null)
                options.EncryptionOptions.Apply(PdfSharpDocument.SecuritySettings);
            PdfSharpDocument.Save(stream, false);
        }

        /// <summary>The document's bytes as saved now, without encryption settings applied.</summary>
        internal byte[] SaveToBytes() {
            MemoryStream stream = new MemoryStream();
            PdfSharpDocument.Save(stream, false);
            return stream.ToArray();
        }

        internal void CloseDocument() => SetDocument(null);

        void SetDocument(SharpDocument sharpDocument) {
            document = sharpDocument == null ? null : new PdfDocument(sharpDocument);
            facade = null;
            RaiseDocumentChanged();
        }

        /// <summary>Lets PDFsharp find fonts on a machine where it finds none by itself.</summary>
        internal static void EnsureFontResolver() {
            if (GlobalFontSettings.FontResolver == null)
                GlobalFontSettings.FontResolver = new PdfSharp.Snippets.Font.FailsafeFontResolver();
        }

        public void Dispose() {
            document = null;
            facade = null;
        }
    }

    /// <summary>The document a processor holds: its pages over the PDFsharp document.</summary>
    public partial class PdfDocument {
        internal PdfDocument(SharpDocument document) { PdfSharpDocument = document; }
        internal SharpDocument PdfSharpDocument { get; }
        public IList<PdfPage> Pages => PdfSharpDocument.Pages.Cast<SharpPage>().Select(page => new PdfPage(page)).ToList();
    }

    public partial class PdfPage {
        internal PdfPage(SharpPage page) { PdfSharpPage = page; }
        internal SharpPage PdfSharpPage { get; }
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

        internal void Apply(PdfSecuritySettings settings) {
            throw new NotImplementedException();
        }
    }
}
