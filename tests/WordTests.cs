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
        readonly string folder = Path.Combine(Path.GetTempPath(), "word-tests-" + Guid.NewGuid().ToString("N"));

        public WordTests() { Directory.CreateDirectory(folder); }
        public void Dispose() => Directory.Delete(folder, true);

        static string PdfText(string path) { using (PdfDocument pdf = PdfDocument.Open(path)) return string.Concat(pdf.GetPages().Select(p => p.Text)); }

        /// <summary>The PDF/A and PDF/UA claims themselves are written by the print-preview export (tested there).</summary>
        [Fact]
        public void AccessiblePdfButtonsWriteTheLoadedDocumentTaggedAndTitled() {
            using (WordRTFAccessiblePDF module = new WordRTFAccessiblePDF()) {
                Field<ButtonEdit>(module, "edtSaveTo").Text = folder;
                string path = Path.Combine(folder, "Scientific.pdf");
                foreach (string button in new[] { "btnA1A", "btnA2A", "btnA3A", "btnUA" }) {
                    File.Delete(path);
                    Call(module, "btnExport_Click", Field<SimpleButton>(module, button), EventArgs.Empty);
                    Assert.Contains("On the Thermal Conductivity of Layered MaterialsAbstract. We measure", PdfText(path));
                    using (PdfDocument pdf = PdfDocument.Open(path)) {
                        Assert.Equal("Scientific", pdf.Information.Title);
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
                Assert.Contains(@"\pard\f0\fs22 Line one\par", File.ReadAllText(Path.Combine(folder, "Out.rtf")));

                path.Text = odt;
                var messages = DialogDriver.Run(() => Call(module, "edtFilePath_KeyUp", path, new KeyEventArgs(Keys.Return)));
                Assert.Contains(messages, m => m.Contains("cannot be opened"));
                Assert.Equal("", string.Concat(server.CreatePages().Pages.SelectMany(p => p.Items).Select(i => i.Text)));
            }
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
                Assert.Equal(new[] { "Compatible", "Strong" }, type.Properties.Items.Cast<string>());
                foreach ((string name, int minor) in new[] { ("Compatible", 2), ("Strong", 4) }) {
                    type.SelectedItem = name;
                    string path = Path.Combine(folder, name + ".docx");
                    DialogDriver.Run(() => Call(module, "btnSave_Click", null, EventArgs.Empty), path);
                    POIFSFileSystem fileSystem = new POIFSFileSystem(File.OpenRead(path));
                    EncryptionInfo info = new EncryptionInfo(fileSystem);
                    Assert.Equal(minor, info.VersionMinor);
                    Decryptor decryptor = Decryptor.GetInstance(info);
                    Assert.False(decryptor.VerifyPassword("wrong"));
                    Assert.True(decryptor.VerifyPassword("s3cret"));
                    Assert.Equal("Service Agreement", new XWPFDocument(decryptor.GetDataStream(fileSystem)).Paragraphs[0].Text);
                }
                string doc = Path.Combine(folder, "Old.doc");
                var messages = DialogDriver.Run(() => Call(module, "btnSave_Click", null, EventArgs.Empty), doc);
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
                string hash = CryptoFunctions.CreateXorVerifier2("abc").ToString("x8");
                Assert.Contains(@"\readprot\enforceprot1\protlevel3{\*\password " + hash + "}", File.ReadAllText(rtf));

                comments.Checked = true;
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
                Call(module, "OnButtonSetTextWatermarkClick", null, EventArgs.Empty);
                DialogDriver.Run(() => Call(module, "OnButtonExportToPdfClick", null, EventArgs.Empty), pdf);
                Assert.StartsWith("DRAFT", PdfText(pdf));
                Assert.Contains("Quarterly Sales Report", PdfText(pdf));
                server.SaveDocument(docx, DocumentFormat.OpenXml);
                string header = HeaderXml(docx);
                foreach (string part in new[] { "string=\"DRAFT\"", "width:150pt;height:50pt;rotation:315", "fillcolor=\"#FF0000\"", "opacity=\".5\"", "font-size:50pt" })
                    Assert.Contains(part, header);

                Field<CheckEdit>(module, "chckedtWashout").Checked = true;
                Call(module, "OnButtonSetImageWatermarkClick", null, EventArgs.Empty);
                pdf = Path.Combine(folder, "Image.pdf");
                DialogDriver.Run(() => Call(module, "OnButtonExportToPdfClick", null, EventArgs.Empty), pdf);
                using (PdfDocument document = PdfDocument.Open(pdf))
                    Assert.Single(document.GetPage(1).GetImages());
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
                Assert.DoesNotContain("<v:shape ", HeaderXml(docx));
            }
        }
        static string HeaderXml(string docx) {
            using (ZipFile zip = new ZipFile(docx))
            using (StreamReader reader = new StreamReader(zip.GetInputStream(zip.GetEntry("word/header1.xml")), Encoding.UTF8))
                return reader.ReadToEnd();
        }
    }
}
