// Replacement for the outside word-processing library: the document server, handing docx on to NPOI's XWPF.
// Word 97-2003 (.doc) is read by DocumentFormats but not written: no served package writes that format, so saving as .doc
// fails with a message. RTF is read and written by RtfFormat; plain text is read here, one paragraph a line; HTML, MHT,
// Word 2003 XML, ODT and EPUB are read by DocumentFormats.
using System;
using System.IO;
using NPOI.XWPF.UserModel;
using Document = DevExpress.XtraRichEdit.API.Native.Document;

namespace DevExpress.XtraRichEdit {
    public enum DocumentFormat { OpenXml, Rtf, Doc }

    public delegate void RichEditUnhandledExceptionEventHandler(object sender, RichEditUnhandledExceptionEventArgs e);
    public partial class RichEditUnhandledExceptionEventArgs : EventArgs {
        public RichEditUnhandledExceptionEventArgs(Exception exception) { Exception = exception; }
        public Exception Exception { get; }
        /// <summary>Set by a handler that has dealt with the error; otherwise the server throws it on.</summary>
        public bool Handled { get; set; }
    }

    /// <summary>Loads, saves and exports one document without any UI.</summary>
    public partial class RichEditDocumentServer : IDisposable {
        public RichEditDocumentServer() { Document = new Document(new XWPFDocument()); }

        public Document Document { get; private set; }
        /// <summary>Raised when a load fails; the document is then empty.</summary>
        public event RichEditUnhandledExceptionEventHandler UnhandledException;

        /// <summary>Loads a .docx, .rtf, .txt, .html, .mht, .xml (Word 2003), .odt, .epub or .doc file, chosen by its extension.</summary>
        public void LoadDocument(string fileName) {
            try {
                Document = new Document(ReadDocument(fileName));
                title = Path.GetFileNameWithoutExtension(fileName);
            }
            catch (Exception ex) {
                Document = new Document(new XWPFDocument());
                RichEditUnhandledExceptionEventArgs args = new RichEditUnhandledExceptionEventArgs(ex);
                UnhandledException?.Invoke(this, args);
                if (!args.Handled)
                    throw;
            }
        }
        static XWPFDocument ReadDocument(string fileName) {
            string extension = Path.GetExtension(fileName).ToLowerInvariant();
            switch (extension) {
                case ".docx":
                    return new XWPFDocument(new MemoryStream(File.ReadAllBytes(fileName)));
                case ".rtf":
                    return Document.FromParagraphs(RtfFormat.Read(File.ReadAllText(fileName, RtfFormat.Encoding)));
                case ".txt":
                    return Document.FromParagraphs(File.ReadAllLines(fileName));
            }
            if (!DocumentFormats.Readers.TryGetValue(extension, out Action<string, XWPFDocument> read))
                throw new NotSupportedException("The file \"" + fileName + "\" cannot be opened: only .docx, .rtf, .txt, .html, .mht, .xml, .odt, .epub and .doc documents are read.");
            try {
                XWPFDocument package = new XWPFDocument();
                read(fileName, package);
                return package;
            }
            catch (Exception ex) {
                throw new InvalidDataException("The file \"" + fileName + "\" cannot be opened: " + ex.Message, ex);
            }
        }

        public void SaveDocument(string fileName, DocumentFormat format) {
            if (format == DocumentFormat.Doc)
                throw new NotSupportedException("Word 97-2003 documents (.doc) cannot be written here; save as .docx or .rtf instead.");
            if (format == DocumentFormat.Rtf) {
                File.WriteAllText(fileName, RtfFormat.Write(Document), RtfFormat.Encoding);
                return;
            }
            MemoryStream stream = new MemoryStream();
            Document.Package.Write(stream);
            byte[] package = stream.ToArray();
            using (FileStream file = File.Create(fileName)) {
                if (string.IsNullOrEmpty(Document.Encryption.Password))
                    file.Write(package, 0, package.Length);
                else
                    DevExpress.Office.OoxmlEncryption.Write(package, Document.Encryption.Password, Document.Encryption.Type == API.Native.EncryptionType.Strong ? 256 : 0, file);
            }
        }
        public void Dispose() { }
    }
}
