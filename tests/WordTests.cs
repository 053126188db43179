/*
 * Exercises the Word and RTF demo modules by setting their controls and calling their handlers by
 * name, then checking the files they write with separate readers: PdfPig for PDF, NPOI for docx
 * and Office encryption, SharpZipLib for zip parts, and plain text for RTF. Each test instance
 * works in its own temporary folder, created in the constructor and deleted recursively by
 * Dispose; since xUnit builds one instance per test, every test starts with an empty folder.
 * Documents are loaded through the file-path box's Enter handling, and Paragraphs and HeaderXml
 * reduce a document to strings for comparison.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DevExpress.Docs.Demos;
using DevExpress.XtraEditors;
using DevExpress.XtraRichEdit;
using ICSharpCode.SharpZipLib.Zip;
using NPOI.POIFS.Crypt;
using NPOI.POIFS.FileSystem;
using NPOI.XWPF.UserModel;
using Xunit;
using PdfDocument = UglyToad.PdfPig.PdfDocument;
using static Tests.ModuleAccess;

namespace Tests {
    public class WordTests : IDisposable {
        /// <summary>
        /// The GUID in "N" form is 32 hex digits without hyphens, so parallel or repeated runs
        /// never share a folder.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "word-tests-" + Guid.NewGuid().ToString("N"));

        public WordTests() { Directory.CreateDirectory(folder); }
        public void Dispose() => Directory.Delete(folder, true);

        /// <summary>
        /// Page texts are joined with no separator, so text that ends one block runs straight into
        /// the next.
        /// </summary>
        static string PdfText(string path) { using (PdfDocument pdf = PdfDocument.Open(path)) return string.Concat(pdf.GetPages().Select(p => p.Text)); }

        /// <summary>The PDF/A and PDF/UA claims themselves are written by the print-preview export (tested there).</summary>
        [Fact]
        public void AccessiblePdfButtonsWriteTheLoadedDocumentTaggedAndTitled() {
            using (WordRTFAccessiblePDF module = new WordRTFAccessiblePDF()) {
                Field<ButtonEdit>(module, "edtSaveTo").Text = folder;
                string path = Path.Combine(folder, "Scientific.pdf");
                // All four buttons write the same Scientific.pdf; deleting it first keeps a file
                // from an earlier button from passing the checks.
                foreach (string button in new[] { "btnA1A", "btnA2A", "btnA3A", "btnUA" }) {
                    File.Delete(path);
                    Call(module, "btnExport_Click", Field<SimpleButton>(module, button), EventArgs.Empty);
                    // The expected string has the title and the start of the abstract adjacent
                    // with no separator between them.
                    Assert.Contains("On the Thermal Conductivity of Layered MaterialsAbstract. We measure", PdfText(path));
                    using (PdfDocument pdf = PdfDocument.Open(path)) {
                        Assert.Equal("Scientific", pdf.Information.Title);
                        // A StructTreeRoot entry in the catalog marks the PDF as tagged, and the
                        // title comes from the loaded file's name.
                        Assert.True(pdf.Structure.Catalog.CatalogDictionary.ContainsKey(UglyToad.PdfPig.Tokens.NameToken.Create("StructTreeRoot")));
                    }
                }
            }
        }

        [Fact]
        public void EnterInThePathBoxLoadsRtfAndTextAndAnUnreadableFileShowsAMessage() {
            string rtf = Path.Combine(folder, "Notes.rtf"), txt = Path.Combine(folder, "Notes.txt"), odt = Path.Combine(folder, "Notes.odt");
            File.WriteAllText(rtf, @"{\rtf1\ansi{\fonttbl{\f0 Arial;}}{\*\generator Hidden;}{\info{\title Hidden}}\pard First \b bold\b0  caf\'e9\par " +
                @"\uc1\u8364?5 \{x\}\tab end\line next{\header Hidden}\par}");
            File.WriteAllText(txt, "Line one\r\nLine two");
            File.WriteAllText(odt, "not a document");
            using (WordRTFAccessiblePDF module = new WordRTFAccessiblePDF()) {
                ButtonEdit path = Field<ButtonEdit>(module, "edtFilePath");
                Field<ButtonEdit>(module, "edtSaveTo").Text = folder;
                RichEditDocumentServer server = Field<RichEditDocumentServer>(module, "documentServer");
                Assert.Equal(new[] { "First bold caf\u00e9", "\u20ac5 {x}\tend", "next" }, Paragraphs(module, rtf));
                Assert.Equal(new[] { "Line one", "Line two" }, Paragraphs(module, txt));
                server.SaveDocument(Path.Combine(folder, "Out.rtf"), DocumentFormat.Rtf);
                // Re-saving the text-loaded document as RTF must write plain paragraphs in the
                // default font at \fs22, which is half-points, so 11 pt.
                Assert.Contains(@"\pard\f0\fs22 Line one\par", File.ReadAllText(Path.Combine(folder, "Out.rtf")));

                path.Text = odt;
                // Calls the protected Control.OnKeyUp by reflection so the key reaches the module
                // through the control's own KeyUp event, not through a direct handler call.
                var messages = DialogDriver.Run(() => typeof(Control).GetMethod("OnKeyUp", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(path, new object[] { new KeyEventArgs(Keys.Return) }));
                Assert.Contains(messages, m => m.Contains("cannot be opened"));
                // The failed load must leave an empty document rather than the text loaded before
                // it.
                Assert.Equal("", string.Concat(server.CreatePages().Pages.SelectMany(p => p.Items).Select(i => i.Text)));
                path.Text = "";
                // An empty path must be ignored silently, with no message shown.
                Assert.Empty(DialogDriver.Run(() => Call(module, "edtFilePath_KeyUp", path, new KeyEventArgs(Keys.Return))));
            }
        }
        /// <summary>One file of each other format the open dialog offers, read by Enter in the path box: a heading, two paragraphs and a table.</summary>
        [Fact]
        public void HtmlMhtWordXmlOdtEpubAndDocAreReadWithHeadingParagraphsAndTable() {
            string F(string name) => Path.Combine(folder, name);
            string W(string text) => "<w:p><w:r><w:t>" + text + "</w:t></w:r></w:p>";
            string T(string text) => "<table:table-cell><text:p>" + text + "</text:p></table:table-cell>";
            // The bare "Two" must still become a paragraph, and the th cell must come out as an
            // ordinary TD cell.
            const string html = "<h1>Title</h1><p>One</p>Two<table><tr><td>A</td><th>B</th></tr></table>";
            File.WriteAllText(F("S.html"), "<html><head><title>Hidden</title></head><body>" + html + "</body></html>");
            // The quoted-printable body uses "=\r\n" as a soft line break and "=65" for 'e', so
            // the decoded text still reads "One".
            File.WriteAllText(F("S.mht"), "Content-Type: multipart/related; boundary=\"b\"\r\n\r\n--b\r\nContent-Type: text/html; charset=\"utf-8\"\r\n" +
                "Content-Transfer-Encoding: quoted-printable\r\n\r\n" + html.Replace("One", "O=\r\nn=65") + "\r\n--b--\r\n");
            // The Heading1 paragraph style is what must turn into the H1 role.
            File.WriteAllText(F("S.xml"), "<w:wordDocument xmlns:w=\"http://schemas.microsoft.com/office/word/2003/wordml\"><w:body><w:p><w:pPr><w:pStyle w:val=\"Heading1\"/></w:pPr><w:r><w:t>Title</w:t></w:r></w:p>" +
                W("One") + W("Two") + "<w:tbl><w:tr><w:tc>" + W("A") + "</w:tc><w:tc>" + W("B") + "</w:tc></w:tr></w:tbl></w:body></w:wordDocument>");
            Zip(F("S.odt"), "content.xml", "<office:document-content xmlns:office=\"urn:oasis:names:tc:opendocument:xmlns:office:1.0\" xmlns:text=\"urn:oasis:names:tc:opendocument:xmlns:text:1.0\" " +
                "xmlns:table=\"urn:oasis:names:tc:opendocument:xmlns:table:1.0\"><office:body><office:text><text:h>Title</text:h><text:p>One</text:p><text:list><text:list-item><text:p>Two</text:p></text:list-item></text:list>" +
                "<table:table><table:table-row>" + T("A") + T("B") + "</table:table-row></table:table></office:text></office:body></office:document-content>");
            // The manifest lists b before a, but the spine orders a then b, so the expected
            // reading order proves the spine is followed.
            Zip(F("S.epub"), "META-INF/container.xml", "<container xmlns=\"urn:oasis:names:tc:opendocument:xmlns:container\"><rootfiles><rootfile full-path=\"OEBPS/p.opf\"/></rootfiles></container>",
                "OEBPS/p.opf", "<package xmlns=\"http://www.idpf.org/2007/opf\"><manifest><item id=\"b\" href=\"b.xhtml\"/><item id=\"a\" href=\"a.xhtml\"/></manifest><spine><itemref idref=\"a\"/><itemref idref=\"b\"/></spine></package>",
                "OEBPS/a.xhtml", "<html><body><h1>Title</h1><p>One</p></body></html>", "OEBPS/b.xhtml", "<html><body><p>Two</p><table><tr><td>A</td><td>B</td></tr></table></body></html>");
            // Sample.doc is read from the Data folder beside the test binaries and must hold the
            // same heading, paragraphs and table.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Sample.doc"), F("S.doc"));
            using (WordRTFAccessiblePDF module = new WordRTFAccessiblePDF()) {
                ButtonEdit path = Field<ButtonEdit>(module, "edtFilePath");
                foreach (string file in new[] { "S.html", "S.mht", "S.xml", "S.odt", "S.epub", "S.doc" }) {
                    path.Text = F(file);
                    Assert.Empty(DialogDriver.Run(() => Call(module, "edtFilePath_KeyUp", path, new KeyEventArgs(Keys.Return))));
                    // Every format must give the same flat item sequence on the first page: one
                    // heading, two paragraphs, then the two table cells in order.
                    Assert.Equal("H1 Title|P One|P Two|TD A|TD B", string.Join("|", Field<RichEditDocumentServer>(module, "documentServer").CreatePages().Pages[0].Items.Select(i => i.Role + " " + i.Text)));
                }
            }
        }
        /// <summary>
        /// Entries alternate name and content, so an odd number of strings makes entries[i + 1] run
        /// past the array.
        /// </summary>
        static void Zip(string path, params string[] entries) {
            using (ZipOutputStream zip = new ZipOutputStream(File.Create(path)))
                for (int i = 0; i < entries.Length; i += 2) {
                    zip.PutNextEntry(new ZipEntry(entries[i]));
                    byte[] bytes = Encoding.UTF8.GetBytes(entries[i + 1]);
                    zip.Write(bytes, 0, bytes.Length);
                }
        }

        [Fact]
        public void DocxTableIsExportedAsTableRowsOfTaggedCells() {
            XWPFDocument document = new XWPFDocument();
            XWPFTable table = document.CreateTable(2, 2);
            string[] cells = { "Destination", "Time", "Isle", "08:15" };
            for (int i = 0; i < cells.Length; i++)
                table.GetRow(i / 2).GetCell(i % 2).SetText(cells[i]);
            string docx = Path.Combine(folder, "Ferry.docx"), pdf = Path.Combine(folder, "Ferry.pdf");
            using (FileStream stream = File.Create(docx))
                document.Write(stream);
            using (WordRTFAccessiblePDF module = new WordRTFAccessiblePDF()) {
                Field<ButtonEdit>(module, "edtSaveTo").Text = folder;
                // Loads the docx through the path box; the returned paragraphs are not used here.
                Paragraphs(module, docx);
                Call(module, "btnExport_Click", Field<SimpleButton>(module, "btnUA"), EventArgs.Empty);
            }
            using (PdfDocument read = PdfDocument.Open(pdf))
                Assert.Equal(cells, read.GetPage(1).GetWords().Select(w => w.Text));
            // ISO-8859-1 maps each byte to one character, so the raw PDF can be searched as text
            // without decoding errors.
            string raw = File.ReadAllText(pdf, Encoding.GetEncoding("ISO-8859-1"));
            // A 2×2 table must give one Table, two TR and four TD structure elements; \b keeps a
            // tag from also matching a longer name that starts with it.
            Assert.Equal(new[] { 1, 2, 4 }, new[] { "Table", "TR", "TD" }.Select(tag => System.Text.RegularExpressions.Regex.Matches(raw, @"/S\s*/" + tag + @"\b").Count));
        }
        /// <summary>Loads the file by Enter in the module's path box and reads the paragraphs back from a saved docx.</summary>
        string[] Paragraphs(WordRTFAccessiblePDF module, string file) {
            ButtonEdit path = Field<ButtonEdit>(module, "edtFilePath");
            path.Text = file;
            Call(module, "edtFilePath_KeyUp", path, new KeyEventArgs(Keys.Return));
            string docx = Path.Combine(folder, "Loaded.docx");
            Field<RichEditDocumentServer>(module, "documentServer").SaveDocument(docx, DocumentFormat.OpenXml);
            using (FileStream stream = File.OpenRead(docx))
                return new XWPFDocument(stream).Paragraphs.Select(p => p.Text).ToArray();
        }

        [Fact]
        public void EncryptedCopyOpensOnlyWithItsPasswordForEachTypeAndDocIsRefused() {
            using (WordRTFDocumentEncryption module = new WordRTFDocumentEncryption()) {
                Field<TextEdit>(module, "edPasswordToOpen").Text = "s3cret";
                ComboBoxEdit type = Field<ComboBoxEdit>(module, "edEncryptionType");
                // The encryption type list must offer exactly these two entries, in this order.
                Assert.Equal(new[] { "Compatible", "Strong" }, type.Properties.Items.Cast<string>());
                foreach ((string name, int minor) in new[] { ("Compatible", 2), ("Strong", 4) }) {
                    type.SelectedItem = name;
                    string path = Path.Combine(folder, name + ".docx");
                    // The target path is handed to the dialog driver together with the save call.
                    DialogDriver.Run(() => Call(module, "btnSave_Click", null, EventArgs.Empty), path);
                    POIFSFileSystem fileSystem = new POIFSFileSystem(File.OpenRead(path));
                    EncryptionInfo info = new EncryptionInfo(fileSystem);
                    // The expected minor version of the encryption header tells the Compatible and
                    // Strong schemes apart.
                    Assert.Equal(minor, info.VersionMinor);
                    Decryptor decryptor = Decryptor.GetInstance(info);
                    Assert.False(decryptor.VerifyPassword("wrong"));
                    Assert.True(decryptor.VerifyPassword("s3cret"));
                    // Decrypting with the right password must give back the module's document,
                    // whose first paragraph is "Service Agreement".
                    Assert.Equal("Service Agreement", new XWPFDocument(decryptor.GetDataStream(fileSystem)).Paragraphs[0].Text);
                }
                string doc = Path.Combine(folder, "Old.doc");
                var messages = DialogDriver.Run(() => Call(module, "btnSave_Click", null, EventArgs.Empty), doc);
                // Saving to a .doc path must be refused with a message naming the extension, and
                // no file may be created.
                Assert.Contains(messages, m => m.Contains(".doc"));
                Assert.False(File.Exists(doc));
            }
        }

        [Fact]
        public void ProtectedCopiesCarryTheChosenProtectionInDocxAndRtf() {
            using (WordRTFDocumentProtection module = new WordRTFDocumentProtection()) {
                TextEdit password = Field<TextEdit>(module, "edDocumentPassword"), confirm = Field<TextEdit>(module, "edConfirmPassword");
                SimpleButton save = Field<SimpleButton>(module, "btnProtectAndSave");
                CheckEdit readOnly = Field<CheckEdit>(module, "cbReadOnly"), comments = Field<CheckEdit>(module, "cbAllowComments");
                password.Text = "abc";
                // The confirm box turns on once a password is typed; a mismatched confirmation
                // disables the save button until the two match.
                Assert.True(confirm.Enabled);
                confirm.Text = "ab";
                Assert.False(save.Enabled);
                confirm.Text = "abc";
                Assert.True(save.Enabled);
                string docx = Path.Combine(folder, "ReadOnly.docx"), rtf = Path.Combine(folder, "ReadOnly.rtf");
                DialogDriver.Run(() => Call(module, "btnProtectAndSave_Click", null, EventArgs.Empty), docx);
                DialogDriver.Run(() => Call(module, "btnProtectAndSave_Click", null, EventArgs.Empty), rtf);
                using (FileStream stream = File.OpenRead(docx)) {
                    XWPFDocument document = new XWPFDocument(stream);
                    Assert.True(document.IsEnforcedReadonlyProtection());
                    Assert.True(document.ValidateProtectionPassword("abc"));
                    Assert.False(document.ValidateProtectionPassword("ab"));
                }
                // The RTF password is the XOR verifier of the password written as eight lowercase
                // hex digits.
                string hash = CryptoFunctions.CreateXorVerifier2("abc").ToString("x8");
                // Read-only protection writes \readprot with enforcement at protection level 3,
                // followed by the password group.
                Assert.Contains(@"\readprot\enforceprot1\protlevel3{\*\password " + hash + "}", File.ReadAllText(rtf));

                comments.Checked = true;
                // Checking comments must clear the read-only option, so the two choices exclude
                // each other.
                Assert.False(readOnly.Checked);
                password.Text = confirm.Text = "";
                docx = Path.Combine(folder, "Comments.docx");
                rtf = Path.Combine(folder, "Comments.rtf");
                DialogDriver.Run(() => Call(module, "btnProtectAndSave_Click", null, EventArgs.Empty), docx);
                DialogDriver.Run(() => Call(module, "btnProtectAndSave_Click", null, EventArgs.Empty), rtf);
                using (FileStream stream = File.OpenRead(docx)) {
                    XWPFDocument document = new XWPFDocument(stream);
                    Assert.True(document.IsEnforcedCommentsProtection());
                }
                string text = File.ReadAllText(rtf);
                Assert.Contains(@"\annotprot\enforceprot1\protlevel1", text);
                // With both password boxes empty, the comments-only RTF must carry no password
                // group while still holding the document text.
                Assert.DoesNotContain(@"\password", text);
                Assert.Contains(@"\pard\f0\fs22 Service Agreement\par", text);
            }
        }

        [Fact]
        public void WatermarksGoIntoTheHeaderAndTheExportedPdfAndAreDeleted() {
            using (WordRtfDocumentWatermark module = new WordRtfDocumentWatermark()) {
                RichEditDocumentServer server = Field<RichEditDocumentServer>(module, "documentServer");
                string pdf = Path.Combine(folder, "Text.pdf"), docx = Path.Combine(folder, "Watermarks.docx");
                Field<ComboBoxEdit>(module, "cmbboxWatermarkText").SelectedItem = "DRAFT";
                Field<CheckEdit>(module, "chckedtDiagonal").Checked = true;
                Field<CheckEdit>(module, "chckedtSemitransparent").Checked = true;
                Field<ComboBoxEdit>(module, "cmbboxFontSize").Text = "50";
                Field<ColorEdit>(module, "clredtTextColor").EditValue = System.Drawing.Color.Red;
                // The watermark settings are set before the watermark is applied, since the set
                // handler reads them when it runs.
                Field<FontEdit>(module, "fntedtFontName").EditValue = "DejaVu Serif";
                Call(module, "OnButtonSetTextWatermarkClick", null, EventArgs.Empty);
                DialogDriver.Run(() => Call(module, "OnButtonExportToPdfClick", null, EventArgs.Empty), pdf);
                // The page text must begin with the watermark, so the first letter checked below
                // belongs to it.
                Assert.StartsWith("DRAFT", PdfText(pdf));
                using (PdfDocument document = PdfDocument.Open(pdf))
                    Assert.EndsWith("+DejaVu Serif", document.GetPage(1).Letters[0].FontName);
                Assert.Contains("Quarterly Sales Report", PdfText(pdf));
                server.SaveDocument(docx, DocumentFormat.OpenXml);
                string header = HeaderXml(docx);
                // Diagonal gives rotation 315, semitransparent gives opacity .5, and the font size
                // of 50 shows up both as the shape height and as the font size.
                foreach (string part in new[] { "string=\"DRAFT\"", "width:150pt;height:50pt;rotation:315", "fillcolor=\"#FF0000\"", "opacity=\".5\"", "font-size:50pt" })
                    Assert.Contains(part, header);

                // Washout is turned on before the image watermark is set, so the image carries the
                // washout attributes checked below.
                Field<CheckEdit>(module, "chckedtWashout").Checked = true;
                Call(module, "OnButtonSetImageWatermarkClick", null, EventArgs.Empty);
                pdf = Path.Combine(folder, "Image.pdf");
                DialogDriver.Run(() => Call(module, "OnButtonExportToPdfClick", null, EventArgs.Empty), pdf);
                using (PdfDocument document = PdfDocument.Open(pdf))
                    Assert.Single(document.GetPage(1).GetImages());
                // Setting the image watermark must replace the text one in both the PDF and the
                // header.
                Assert.DoesNotContain("DRAFT", PdfText(pdf));
                server.SaveDocument(docx, DocumentFormat.OpenXml);
                header = HeaderXml(docx);
                Assert.Contains("gain=\"19661f\" blacklevel=\"22938f\" o:relid=\"rId1\"", header);
                Assert.DoesNotContain("DRAFT", header);

                Call(module, "OnButtonDeleteWatermarkClick", null, EventArgs.Empty);
                pdf = Path.Combine(folder, "None.pdf");
                DialogDriver.Run(() => Call(module, "OnButtonExportToPdfClick", null, EventArgs.Empty), pdf);
                using (PdfDocument document = PdfDocument.Open(pdf))
                    Assert.Empty(document.GetPage(1).GetImages());
                server.SaveDocument(docx, DocumentFormat.OpenXml);
                // After deletion the header must hold no VML shape at all.
                Assert.DoesNotContain("<v:shape ", HeaderXml(docx));
            }
        }
        /// <summary>
        /// Watermarks are stored in the first header part of the docx package, so only
        /// word/header1.xml is read.
        /// </summary>
        static string HeaderXml(string docx) {
            using (ZipFile zip = new ZipFile(docx))
            using (StreamReader reader = new StreamReader(zip.GetInputStream(zip.GetEntry("word/header1.xml")), Encoding.UTF8))
                return reader.ReadToEnd();
        }
    }
}
