// Replacement for the outside word-processing library: the document, its encryption and protection, kept in NPOI's XWPF model.
using System.Collections.Generic;
using System.Linq;
using NPOI.POIFS.Crypt;
using NPOI.XWPF.UserModel;

namespace DevExpress.XtraRichEdit.API.Native {
    /// <summary>Compatible is ECMA-376 standard encryption (AES-128), Strong is agile encryption (AES-256, SHA-512).</summary>
    public enum EncryptionType { Compatible, Strong }
    public enum DocumentProtectionType { ReadOnly, AllowComments }

    public partial class DocumentEncryption {
        /// <summary>The password to open the saved .docx; empty saves it unencrypted.</summary>
        public string Password { get; set; }
        public EncryptionType Type { get; set; } = EncryptionType.Strong;
    }

    public partial class Document {
        internal Document(XWPFDocument package) {
            Package = package;
            WatermarkManager = new WatermarkManager(this);
        }
        internal XWPFDocument Package { get; }
        public DocumentEncryption Encryption { get; } = new DocumentEncryption();
        public WatermarkManager WatermarkManager { get; }

        /// <summary>Enforces the protection in the document's settings, with a SHA-512 password hash when a password is given.</summary>
        public void Protect(string password, DocumentProtectionType type) {
            bool readOnly = type == DocumentProtectionType.ReadOnly;
            if (string.IsNullOrEmpty(password)) {
                if (readOnly) Package.EnforceReadonlyProtection(); else Package.EnforceCommentsProtection();
            }
            else {
                if (readOnly) Package.EnforceReadonlyProtection(password, HashAlgorithm.sha512);
                else Package.EnforceCommentsProtection(password, HashAlgorithm.sha512);
                ProtectionPassword = password;
            }
        }
        /// <summary>Kept for the RTF writer, which stores its own legacy hash of it.</summary>
        internal string ProtectionPassword { get; private set; }

        /// <summary>The text of each body paragraph; a table gives one line per row, its cells separated by tabs.</summary>
        internal IEnumerable<string> Paragraphs => Blocks.Select(block => block.Text);
        /// <summary>Each paragraph's text with the paragraph itself (null for a table row), and a table row's cell texts (null for a paragraph).</summary>
        internal IEnumerable<(string Text, XWPFParagraph Paragraph, string[] Cells)> Blocks =>
            Package.BodyElements.SelectMany(element => element is XWPFTable table
                ? table.Rows.Select(row => row.GetTableCells().Select(cell => cell.GetText()).ToArray()).Select(cells => (string.Join("\t", cells), (XWPFParagraph)null, cells))
                : new[] { ((element as XWPFParagraph)?.Text ?? "", element as XWPFParagraph, (string[])null) });

        internal static XWPFDocument FromParagraphs(IEnumerable<string> paragraphs) {
            XWPFDocument package = new XWPFDocument();
            foreach (string text in paragraphs)
                package.CreateParagraph().CreateRun().SetText(text);
            return package;
        }
    }
}
