/*
 * Fills in the password-protection module's text boxes and combo boxes through its private fields,
 * presses Protect by reflection and lets DialogDriver answer the save dialog. It then opens the
 * result with PdfPig and PDFsharp to check the passwords, the encryption version, the cipher and
 * the permission bits.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Docs.Demos;
using PdfSharp.Pdf.IO;
using Xunit;
using SharpDocument = PdfSharp.Pdf.PdfDocument;
using static Tests.ModuleAccess;

namespace Tests {
    public class PdfPasswordProtectionTests {
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// Raises the Protect button's click handler with a null sender.
        /// </summary>
        static void Protect(object module) => module.GetType().GetMethod("OnProtectButtonClick", Private).Invoke(module, new object[] { null, EventArgs.Empty });

        /// <summary>
        /// Permission bits of /P: print 3, modify 4, extract 5, annotations 6, forms 9, assemble 11,
        /// high-quality print 12; accessibility (10) is always set, as PDF 2.0 has it and PDFsharp writes it.
        /// </summary>
        [Theory]
        [InlineData(0, 0, 0, 0, 0, 2, "", 512)]
        [InlineData(1, 1, 1, 1, 1, 4, "/AESV2", 4 | 256 | 512 | 1024)]
        [InlineData(2, 2, 2, 2, 2, 5, "/AESV3", 4 | 8 | 16 | 32 | 256 | 512 | 1024 | 2048)]
        [InlineData(1, 2, 0, 1, 2, 4, "/AESV2", 4 | 2048 | 512 | 1024 | 32 | 256)]
        public void ProtectSavesACopyThatOpensWithTheUserPasswordAndCarriesTheChosenEncryption(int algorithm, int printing, int extraction, int modifying, int interactivity, int version, string cipher, int permissions) {
            // The algorithm and printing digits name the file, so the four cases write 00, 11, 22
            // and 12 and never share a file.
            string path = Path.Combine(Path.GetTempPath(), "pdfcore-protected-" + algorithm + printing + ".pdf");
            // Removes a file left from an earlier run; File.Delete does nothing when there is
            // none.
            File.Delete(path);
            using (PdfPasswordProtection module = new PdfPasswordProtection()) {
                Field<TextBox>(module, "teOwnerPassword").Text = "owner";
                Field<TextBox>(module, "teUserPassword").Text = "user";
                Field<ComboBox>(module, "cbAlgorithm").SelectedIndex = algorithm;
                Field<ComboBox>(module, "cbPrinting").SelectedIndex = printing;
                Field<ComboBox>(module, "cbDataExtraction").SelectedIndex = extraction;
                Field<ComboBox>(module, "cbModifying").SelectedIndex = modifying;
                Field<ComboBox>(module, "cbInteractivity").SelectedIndex = interactivity;
                DialogDriver.Run(() => Protect(module), path);
            }
            // Without a password the file must fail to open.
            Assert.ThrowsAny<Exception>(() => UglyToad.PdfPig.PdfDocument.Open(path).Dispose());
            using (UglyToad.PdfPig.PdfDocument document = UglyToad.PdfPig.PdfDocument.Open(path, new UglyToad.PdfPig.ParsingOptions { Password = "user" }))
                Assert.Contains("Confidential Report", document.GetPage(1).Text);
            // The owner password opens the file with PDFsharp, whose security handler is the
            // encryption dictionary.
            SharpDocument owner = PdfReader.Open(path, "owner", PdfDocumentOpenMode.Import);
            PdfSharp.Pdf.PdfDictionary encryption = owner.SecurityHandler;
            Assert.Equal(version, encryption.Elements.GetInteger("/V"));
            // The cipher is read from the standard crypt filter; a missing /CF compares as an
            // empty string, as in the first case.
            Assert.Equal(cipher, encryption.Elements.GetDictionary("/CF")?.Elements.GetDictionary("/StdCF")?.Elements.GetName("/CFM") ?? "");
            // 0xF3C keeps bits 3 to 6 (4 + 8 + 16 + 32 = 0x3C) and bits 9 to 12 (256 + 512 + 1024
            // + 2048 = 0xF00); all other bits are left out of the comparison.
            Assert.Equal(permissions, encryption.Elements.GetInteger("/P") & 0xF3C);
        }

        [Fact]
        public void ProtectButtonShowsItsCaption() {
            using (PdfPasswordProtection module = new PdfPasswordProtection())
            using (Bitmap bitmap = new Bitmap(149, 20)) {
                Field<Button>(module, "buttonProtect").DrawToBitmap(bitmap, new Rectangle(0, 0, 149, 20));
                // Some pixel on row 10, from x 4 to 103, must be dark, as the drawn caption makes
                // it.
                Assert.Contains(Enumerable.Range(0, 100).Select(i => bitmap.GetPixel(4 + i, 10)), pixel => pixel.GetBrightness() < 0.3);
            }
        }

        [Fact]
        public void BothPasswordsEmptyShowsTheMessageAndSavesNothing() {
            string path = Path.Combine(Path.GetTempPath(), "pdfcore-unprotected.pdf");
            File.Delete(path);
            using (PdfPasswordProtection module = new PdfPasswordProtection()) {
                // DialogDriver returns the messages shown; the only one must be the request for a
                // password.
                var messages = DialogDriver.Run(() => Protect(module), path);
                Assert.Equal(new[] { "Please specify at least one password to protect the document." }, messages);
            }
            Assert.False(File.Exists(path));
        }
    }
}
