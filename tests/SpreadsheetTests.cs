/*
 * Drives the spreadsheet modules for merging, protection, encryption, conversion and accessible
 * PDF export through their private handlers and fields. The files they write are verified with
 * independent readers: NPOI for .xlsx and .xls, ExcelDataReader for encrypted .xls, PdfPig for
 * PDF, and plain XML or text reads for the rest. Every output goes under one temp folder, and
 * TempPath deletes a file before a test writes it. The list that DialogDriver.Run returns is
 * expected to be empty on success and to hold the error text on failure. Expected values come from
 * the sample workbooks: 2000 breakeven units and the hand-worked NetIncomeQ1.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Docs.Demos;
using DevExpress.XtraEditors;
using ExcelDataReader;
using NPOI.HSSF.UserModel;
using NPOI.POIFS.Crypt;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using UglyToad.PdfPig;
using Xunit;
using static Tests.ModuleAccess;

namespace Tests {
    public class SpreadsheetTests {
        /// <summary>
        /// One folder shared by all tests; output files in it are reused by name across runs.
        /// </summary>
        static readonly string Folder = Path.Combine(Path.GetTempPath(), "sheet-tests");

        /// <summary>
        /// Creates the folder on demand and deletes any earlier file of that name. File.Delete does
        /// nothing when the file is absent. This way a stale file from an earlier run cannot
        /// satisfy an assertion.
        /// </summary>
        static string TempPath(string name) {
            Directory.CreateDirectory(Folder);
            string path = Path.Combine(Folder, name);
            File.Delete(path);
            return path;
        }

        /// <summary>
        /// Calls a click handler as a click would, with a null sender and empty event args.
        /// </summary>
        static void Click(object module, string handler) => Call(module, handler, null, EventArgs.Empty);

        /// <summary>
        /// With a password, NPOI decrypts the file while opening it in read-only mode. Without one,
        /// an encrypted file fails to open, which the encryption tests rely on.
        /// </summary>
        static NPOI.SS.UserModel.IWorkbook Read(string path, string password = null) {
            using (FileStream stream = File.OpenRead(path))
                return password == null ? WorkbookFactory.Create(stream) : WorkbookFactory.Create(stream, password, true);
        }

        /// <summary>Net income of the year in ProfitAndLoss.xlsx, worked out by hand from its inputs.</summary>
        const double NetIncomeQ1 = (52000 - 21000 - (15000 + 4000 + 2500)) * 0.75;

        [Fact]
        public void MergingOpensAppendsAndSavesBothSheetsRecalculatedAsXlsxAndXls() {
            using (SpreadsheetDocumentMerging module = new SpreadsheetDocumentMerging()) {
                string xlsx = TempPath("merged.xlsx"), xls = TempPath("merged.xls");
                // Open loads the first workbook and Append adds the second one's sheets after it,
                // which gives the sheet order asserted below.
                Assert.Empty(DialogDriver.Run(() => Click(module, "Open_Click"), DemoUtils.GetRelativePath("BreakevenAnalysis.xlsx")));
                Assert.Empty(DialogDriver.Run(() => Click(module, "Append_Click"), DemoUtils.GetRelativePath("ProfitAndLoss.xlsx")));
                Assert.Empty(DialogDriver.Run(() => Click(module, "SaveAs_Click"), xlsx));
                // The same merged workbook is saved once as .xlsx and once as .xls, and both files
                // are checked alike below.
                Assert.Empty(DialogDriver.Run(() => Click(module, "SaveAs_Click"), xls));
                foreach (string path in new[] { xlsx, xls }) {
                    NPOI.SS.UserModel.IWorkbook saved = Read(path);
                    Assert.Equal(new[] { "Breakeven", "Profit and Loss" }, Enumerable.Range(0, saved.NumberOfSheets).Select(saved.GetSheetName));
                    // Zero-based row 10 and cell 1 are B11. Its formula B9-B10 must survive both
                    // formats with the recalculated value 7125.
                    ICell netIncome = saved.GetSheet("Profit and Loss").GetRow(10).GetCell(1);
                    Assert.Equal("B9-B10", netIncome.CellFormula);
                    Assert.Equal(NetIncomeQ1, netIncome.NumericCellValue);
                    // B5 of the breakeven sheet holds the 2000 breakeven units.
                    Assert.Equal(2000, saved.GetSheet("Breakeven").GetRow(4).GetCell(1).NumericCellValue);
                }
            }
        }

        [Fact]
        public void ProtectionWritesWorkbookAndSheetProtectionWithTheCheckedPermissions() {
            using (SpreadsheetDocumentProtection module = new SpreadsheetDocumentProtection()) {
                string path = TempPath("protected.xlsx");
                Field<TextEdit>(module, "edWorkbookPassword").Text = "book";
                Field<CheckEdit>(module, "cbProtectWorkbookWindows").Checked = true;
                Field<TextEdit>(module, "edWorksheetPassword").Text = "sheet";
                CheckedListBoxControl permissions = Field<CheckedListBoxControl>(module, "edPermissions");
                // Items 2 and 13 line up with format cells and objects in the Locks order. In the
                // expected vector, items 0 and 1 are unlocked as well, although this test does not
                // check them.
                permissions.SetItemChecked(2, true);
                permissions.SetItemChecked(13, true);
                Assert.Empty(DialogDriver.Run(() => Click(module, "btnProtectAndSave_Click"), path));

                XSSFWorkbook saved = (XSSFWorkbook)Read(path);
                Assert.True(saved.IsStructureLocked());
                Assert.True(saved.IsWindowsLocked());
                int hash = CryptoFunctions.CreateXorVerifier1("book");
                // The workbook password is stored as the two bytes of the XOR verifier, high byte
                // first.
                Assert.Equal(new[] { (byte)(hash >> 8), (byte)hash }, saved.GetCTWorkbook().workbookProtection.workbookPassword);
                XSSFSheet sheet = (XSSFSheet)saved.GetSheetAt(0);
                Assert.True(sheet.IsSheetLocked);
                Assert.True(sheet.ValidateSheetPassword("sheet"));
                Assert.False(sheet.ValidateSheetPassword("other"));
                Assert.Equal(new[] { false, false, false, true, true, true, true, true, true, true, true, true, true, false, true }, Locks(sheet));
            }
        }

        /// <summary>
        /// Sheet lock flags in the same order as the permission items, an order the per-item test
        /// relies on; true means the action is locked.
        /// </summary>
        static bool[] Locks(XSSFSheet sheet) => new[] {
            sheet.IsSelectLockedCellsLocked, sheet.IsSelectUnlockedCellsLocked, sheet.IsFormatCellsLocked, sheet.IsFormatColumnsLocked,
            sheet.IsFormatRowsLocked, sheet.IsInsertColumnsLocked, sheet.IsInsertRowsLocked, sheet.IsInsertHyperlinksLocked,
            sheet.IsDeleteColumnsLocked, sheet.IsDeleteRowsLocked, sheet.IsSortLocked, sheet.IsAutoFilterLocked,
            sheet.IsPivotTablesLocked, sheet.IsObjectsLocked, sheet.IsScenariosLocked };

        [Fact]
        public void EachPermissionItemAllowsExactlyItsOwnAction() {
            using (SpreadsheetDocumentProtection module = new SpreadsheetDocumentProtection()) {
                CheckedListBoxControl permissions = Field<CheckedListBoxControl>(module, "edPermissions");
                // With workbook protection off, the saved file carries only the sheet protection.
                Field<CheckEdit>(module, "cbProtectWorkbook").Checked = false;
                string path = TempPath("permission.xlsx");
                // For each item i, only item i is checked, the same file is rewritten through
                // ProtectAndSaveDocument without a dialog, and only flag i may be unlocked.
                for (int i = 0; i < permissions.Items.Count; i++) {
                    for (int j = 0; j < permissions.Items.Count; j++)
                        permissions.SetItemChecked(j, i == j);
                    Call(module, "ProtectAndSaveDocument", path);
                    bool[] locks = Locks((XSSFSheet)Read(path).GetSheetAt(0));
                    // The expected vector is true everywhere except position i. This also needs
                    // Locks to have as many entries as the list has items.
                    Assert.Equal(Enumerable.Range(0, permissions.Items.Count).Select(j => j != i), locks);
                }
            }
        }

        [Fact]
        public void ProtectButtonNeedsAKindOfProtectionAndXlsKeepsSheetAndWorkbookProtection() {
            using (SpreadsheetDocumentProtection module = new SpreadsheetDocumentProtection()) {
                CheckEdit workbook = Field<CheckEdit>(module, "cbProtectWorkbook"), worksheet = Field<CheckEdit>(module, "cbProtectWorksheet");
                SimpleButton button = Field<SimpleButton>(module, "btnProtectAndSave");
                workbook.Checked = false;
                // The button stays enabled while either kind of protection is checked and is
                // disabled only when both are off.
                Assert.True(button.Enabled);
                worksheet.Checked = false;
                Assert.False(button.Enabled);
                workbook.Checked = true;
                Assert.True(button.Enabled);

                worksheet.Checked = true;
                Field<TextEdit>(module, "edWorksheetPassword").Text = "sheet";
                CheckedListBoxControl permissions = Field<CheckedListBoxControl>(module, "edPermissions");
                for (int i = 0; i < permissions.Items.Count; i++)
                    permissions.SetItemChecked(i, i == 2 || i == 10);
                string path = TempPath("protected.xls");
                Call(module, "ProtectAndSaveDocument", path);
                HSSFWorkbook saved = (HSSFWorkbook)Read(path);
                HSSFSheet sheet = (HSSFSheet)saved.GetSheetAt(0);
                // FEATHEADR of the sheet protection (isf 2) allows exactly format cells (bit 2) and sort (bit 11).
                byte[] feature = sheet.Sheet.Records.OfType<NPOI.HSSF.Record.Record>().Single(r => r.Sid == 0x867).Serialize();
                Assert.Equal(new byte[] { 2, 0, 1 }, feature.Skip(16).Take(3));
                // 1 << 2 | 1 << 11 = 4 + 2048 = 2052, so permission item 10 (sort) lands on bit 11
                // rather than bit 10.
                Assert.Equal(1 << 2 | 1 << 11, BitConverter.ToInt32(feature, 23));
                Assert.True(sheet.Protect);
                // The .xls sheet keeps its password as the 16-bit XOR verifier.
                Assert.Equal((short)CryptoFunctions.CreateXorVerifier1("sheet"), sheet.Password);
                // Workbook protection is kept as the workbook's single protect record.
                Assert.True(saved.Workbook.Records.OfType<NPOI.HSSF.Record.ProtectRecord>().Single().Protect);
            }
        }

        [Fact]
        public void EncryptionSavesWithEachTypeAFileThatOpensOnlyWithThePassword() {
            using (SpreadsheetDocumentEncryption module = new SpreadsheetDocumentEncryption()) {
                ComboBoxEdit types = Field<ComboBoxEdit>(module, "edEncryptionType");
                Field<TextEdit>(module, "edPasswordToOpen").Text = "secret";
                // Each encryption type writes its own file, named after the type.
                foreach (string type in types.Properties.Items.Cast<string>().ToArray()) {
                    types.SelectedItem = type;
                    string path = TempPath("encrypted-" + type + ".xlsx");
                    Assert.Empty(DialogDriver.Run(() => Click(module, "SaveAs_Click"), path));
                    // The right password must give the recalculated 7125 in B11 of the first
                    // sheet.
                    Assert.Equal(NetIncomeQ1, Read(path, "secret").GetSheetAt(0).GetRow(10).GetCell(1).NumericCellValue);
                    Assert.ThrowsAny<Exception>(() => Read(path, "wrong"));
                    Assert.ThrowsAny<Exception>(() => Read(path));
                }
                // Checked after the loop, so the loop above covered exactly these two types.
                Assert.Equal(new[] { "AES128", "AES256" }, types.Properties.Items.Cast<string>());
            }
        }

        [Fact]
        public void EncryptionWritesXlsAndXlsbThatOpenOnlyWithThePassword() {
            using (SpreadsheetDocumentEncryption module = new SpreadsheetDocumentEncryption()) {
                Field<TextEdit>(module, "edPasswordToOpen").Text = "secret";
                string xls = TempPath("encrypted.xls"), xlsb = TempPath("encrypted.xlsb"), decrypted = TempPath("decrypted.xlsb");
                Assert.Empty(DialogDriver.Run(() => Click(module, "SaveAs_Click"), xls));
                Assert.Empty(DialogDriver.Run(() => Click(module, "SaveAs_Click"), xlsb));
                // Opens a new stream on each call, so each attempt starts reading the file from
                // its start.
                IExcelDataReader Open(string password) => ExcelReaderFactory.CreateBinaryReader(File.OpenRead(xls), new ExcelReaderConfiguration { Password = password });
                Assert.ThrowsAny<Exception>(() => Open("wrong"));
                using (IExcelDataReader reader = Open("secret")) {
                    // Eleven Read calls put the reader on the eleventh row, the same row that NPOI
                    // indexes as 10; GetDouble(1) reads column B.
                    for (int r = 0; r <= 10; r++)
                        reader.Read();
                    Assert.Equal(NetIncomeQ1, reader.GetDouble(1));
                }
                // The encrypted .xlsb is a compound file whose EncryptionInfo supplies a decryptor
                // for checking both passwords.
                var files = new NPOI.POIFS.FileSystem.POIFSFileSystem(File.OpenRead(xlsb));
                Decryptor decryptor = new EncryptionInfo(files).Decryptor;
                Assert.False(decryptor.VerifyPassword("wrong"));
                Assert.True(decryptor.VerifyPassword("secret"));
                // NPOI's decryptor garbles the package's last partial AES block (the zip's end record), so its parts are read in order.
                using (var zip = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(decryptor.GetDataStream(files)))
                using (var package = new System.IO.Compression.ZipArchive(File.Create(decrypted), System.IO.Compression.ZipArchiveMode.Create))
                    for (var entry = zip.GetNextEntry(); entry != null; entry = zip.GetNextEntry())
                        using (Stream part = package.CreateEntry(entry.Name).Open())
                            zip.CopyTo(part);
                // The rebuilt .xlsb is converted to .xlsx so that NPOI can read the value back.
                DevExpress.Spreadsheet.Workbook workbook = new DevExpress.Spreadsheet.Workbook();
                workbook.LoadDocument(decrypted);
                workbook.SaveDocument(decrypted + ".xlsx");
                Assert.Equal(NetIncomeQ1, Read(decrypted + ".xlsx").GetSheetAt(0).GetRow(10).GetCell(1).NumericCellValue);
            }
        }

        /// <summary>
        /// Depth-first over the whole control tree: direct SimpleButtons first, then those of each
        /// child, at every depth.
        /// </summary>
        static IEnumerable<SimpleButton> Buttons(Control control) =>
            control.Controls.OfType<SimpleButton>().Concat(control.Controls.Cast<Control>().SelectMany(Buttons));

        /// <summary>
        /// B5 of the first sheet, where the breakeven workbook keeps its 2000 units.
        /// </summary>
        static double BreakevenUnits(string path) => Read(path).GetSheetAt(0).GetRow(4).GetCell(1).NumericCellValue;
        /// <summary>
        /// The number as the sheet displays it in the current culture, for example "2,000" in en-US
        /// and "2.000" in de-DE.
        /// </summary>
        static readonly string Units = 2000.ToString("#,##0", CultureInfo.CurrentCulture);

        [Fact]
        public void ConversionWritesEachFormatIntoTheSaveToFolder() {
            using (SpreadsheetDocumentConversion module = new SpreadsheetDocumentConversion()) {
                string folder = Path.Combine(Folder, "converted");
                Directory.CreateDirectory(folder);
                Field<ButtonEdit>(module, "edSaveTo").Text = folder;
                // Each button's result is keyed by its lowercased caption, which is also the
                // output's extension; ToDictionary throws if two buttons share a caption.
                Dictionary<string, List<string>> messages = Buttons(module).ToDictionary(b => b.Text.ToLower(), b => DialogDriver.Run(() => Call(module, "ConvertTo_Click", b, EventArgs.Empty)));
                Assert.Equal(12, messages.Count);
                // Outputs are named after the source workbook with the format's extension added.
                string Output(string extension) => Path.Combine(folder, "BreakevenAnalysis." + extension);
                foreach (string extension in new[] { "xlsx", "xlsm", "xltx", "xltm", "xls", "xlt", "xlsb" })
                    Assert.Empty(messages[extension]);
                foreach (string extension in new[] { "xlsx", "xlsm", "xltx", "xltm", "xls", "xlt" })
                    Assert.Equal(2000, BreakevenUnits(Output(extension)));
                // The .xlsb output goes through a DevExpress load and save to .xlsx before NPOI
                // reads it.
                DevExpress.Spreadsheet.Workbook fromXlsb = new DevExpress.Spreadsheet.Workbook();
                fromXlsb.LoadDocument(Output("xlsb"));
                fromXlsb.SaveDocument(Output("xlsb.xlsx"));
                NPOI.SS.UserModel.IWorkbook xlsb = Read(Output("xlsb.xlsx")), xlsx = Read(Output("xlsx"));
                Assert.Equal(2000, BreakevenUnits(Output("xlsb.xlsx")));
                Assert.Equal("Breakeven units", xlsb.GetSheetAt(0).GetRow(4).GetCell(0).StringCellValue);
                Assert.Equal(xlsx.GetSheetName(0), xlsb.GetSheetName(0));
                // The .xltm package must declare the macro-enabled template content type in its
                // content types part.
                Assert.Contains("application/vnd.ms-excel.template.macroEnabled.main+xml", new StreamReader(new ICSharpCode.SharpZipLib.Zip.ZipFile(Output("xltm")).GetInputStream(new ICSharpCode.SharpZipLib.Zip.ZipFile(Output("xltm")).GetEntry("[Content_Types].xml"))).ReadToEnd());
                System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
                xml.Load(Output("xml"));
                // The XML Spreadsheet output stores the units as a Number cell holding the raw
                // 2000, without the display format.
                Assert.Contains(xml.GetElementsByTagName("Data", "urn:schemas-microsoft-com:office:spreadsheet").Cast<System.Xml.XmlElement>(), d => d.InnerText == "2000" && d.GetAttribute("ss:Type") == "Number");
                string separator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
                // The cell text is quoted only if it contains the separator: en-US gives "2,000"
                // with a "," separator, so it is quoted, while de-DE gives 2.000 with ";", so it
                // is not.
                Assert.Contains("Breakeven units" + separator + Quoted(Units, separator), File.ReadAllLines(Output("csv")));
                Assert.Contains("Breakeven units\t" + Units, File.ReadAllLines(Output("txt")));
                Assert.Contains("<td>Breakeven units</td><td align=\"right\">" + Units + "</td>", File.ReadAllText(Output("html")));
                using (PdfDocument pdf = PdfDocument.Open(Output("pdf")))
                    Assert.Contains("Breakeven units", pdf.GetPage(1).Text);
            }
        }

        /// <summary>An XML Spreadsheet 2003 file as Excel writes one: named number formats, an R1C1 formula, typed values.</summary>
        static string OwnXml(string name) {
            // The row has ss:Index 2 and starts at column B: B2 = 4, C2 = 3, then D2 =
            // RC[-2]*R2C3, which refers to B2 in the same row times the fixed C2, giving 4 × 3 =
            // 12. E2 holds a percent, F2 a short date and G2 a boolean.
            string path = TempPath(name + ".xml");
            File.WriteAllText(path, "<Workbook xmlns=\"urn:schemas-microsoft-com:office:spreadsheet\" xmlns:ss=\"urn:schemas-microsoft-com:office:spreadsheet\">" +
                "<Styles><Style ss:ID=\"p\"><NumberFormat ss:Format=\"Percent\"/></Style><Style ss:ID=\"d\"><NumberFormat ss:Format=\"Short Date\"/></Style></Styles>" +
                "<Worksheet ss:Name=\"Orders\"><Table><Row ss:Index=\"2\"><Cell ss:Index=\"2\"><Data ss:Type=\"Number\">4</Data></Cell><Cell><Data ss:Type=\"Number\">3</Data></Cell>" +
                "<Cell ss:Formula=\"=RC[-2]*R2C3\"/><Cell ss:StyleID=\"p\"><Data ss:Type=\"Number\">0.125</Data></Cell>" +
                "<Cell ss:StyleID=\"d\"><Data ss:Type=\"DateTime\">2024-03-15T00:00:00.000</Data></Cell><Cell><Data ss:Type=\"Boolean\">1</Data></Cell></Row></Table></Worksheet></Workbook>");
            return path;
        }

        [Fact]
        public void MergingAppendsAnXmlSpreadsheetWithItsTypesNumberFormatsAndFormulas() {
            using (SpreadsheetDocumentMerging module = new SpreadsheetDocumentMerging()) {
                string saved = TempPath("appended.xlsx");
                Assert.Empty(DialogDriver.Run(() => Click(module, "Append_Click"), OwnXml("Imported")));
                Assert.Empty(DialogDriver.Run(() => Click(module, "SaveAs_Click"), saved));
                IRow row = Read(saved).GetSheet("Orders").GetRow(1);
                // Zero-based row 1 and cell 3 are D2. The R1C1 formula must be translated to A1
                // form as B2*$C$2 and evaluate to 12.
                Assert.Equal("B2*$C$2", row.GetCell(3).CellFormula);
                Assert.Equal(12, row.GetCell(3).NumericCellValue);
                // The named formats Percent and Short Date are expected to map to 0.00% and
                // m/d/yy.
                Assert.Equal(new[] { "0.00%", "m/d/yy" }, new[] { 4, 5 }.Select(c => row.GetCell(c).CellStyle.GetDataFormatString()));
                Assert.Equal(new DateTime(2024, 3, 15), row.GetCell(5).DateCellValue);
                Assert.True(row.GetCell(6).BooleanCellValue);
            }
        }

        [Fact]
        public void ConversionToXmlSpreadsheetKeepsFormulasNumberFormatsAndDates() {
            using (SpreadsheetDocumentConversion module = new SpreadsheetDocumentConversion()) {
                string folder = Path.Combine(Folder, "xml");
                Directory.CreateDirectory(folder);
                ButtonEdit path = Field<ButtonEdit>(module, "edFilePath");
                path.Text = OwnXml("Orders");
                Field<ButtonEdit>(module, "edSaveTo").Text = folder;
                // Enter in the path box loads the typed file, so the output is named Orders.xml.
                Call(module, "edFilePath_KeyUp", path, new KeyEventArgs(Keys.Enter));
                Assert.Empty(DialogDriver.Run(() => Call(module, "ConvertTo_Click", Buttons(module).Single(b => b.Text == "XML"), EventArgs.Empty)));
                string written = File.ReadAllText(Path.Combine(folder, "Orders.xml"));
                // The formula is written back in R1C1 form together with its value 12, and the
                // named Percent format comes back as 0.00%.
                Assert.Contains("ss:Formula=\"=RC[-2]*R2C3\"", written);
                Assert.Contains("<Data ss:Type=\"Number\">12</Data>", written);
                Assert.Contains("<NumberFormat ss:Format=\"0.00%\" />", written);
                Assert.Contains("<Data ss:Type=\"DateTime\">2024-03-15T00:00:00.000</Data>", written);
            }
        }

        static string Quoted(string value, string separator) => value.Contains(separator) ? "\"" + value + "\"" : value;

        [Fact]
        public void CsvUsesTheCultureListSeparatorAndEnterLoadsTypedPaths() {
            CultureInfo culture = CultureInfo.CurrentCulture;
            try {
                // The culture is changed for this thread only and restored in finally, so other
                // tests keep theirs.
                System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                using (SpreadsheetDocumentConversion module = new SpreadsheetDocumentConversion()) {
                    string folder = Path.Combine(Folder, "culture");
                    Directory.CreateDirectory(folder);
                    ButtonEdit path = Field<ButtonEdit>(module, "edFilePath");
                    Field<ButtonEdit>(module, "edSaveTo").Text = folder;
                    SimpleButton csv = Buttons(module).Single(b => b.Text == "CSV"), xlsx = Buttons(module).Single(b => b.Text == "XLSX");
                    Call(module, "ConvertTo_Click", csv, EventArgs.Empty);
                    string csvPath = Path.Combine(folder, "BreakevenAnalysis.csv");
                    // de-DE uses ";" as its list separator and "." for thousands, so the line is
                    // unquoted.
                    Assert.Contains("Breakeven units;2.000", File.ReadAllLines(csvPath));

                    path.Text = csvPath;
                    Call(module, "edFilePath_KeyUp", path, new KeyEventArgs(Keys.Enter));
                    Call(module, "ConvertTo_Click", xlsx, EventArgs.Empty);
                    // The CSV just written is loaded back and saved as .xlsx; 2000 comes back as a
                    // number, so "2.000" was read in the same culture.
                    Assert.Equal(2000, BreakevenUnits(Path.Combine(folder, "BreakevenAnalysis.xlsx")));

                    string unknown = Path.Combine(folder, "Book.dat");
                    File.WriteAllBytes(unknown, new byte[] { 1 });
                    path.Text = unknown;
                    // A one-byte file with an unknown extension is refused with one message.
                    Assert.Contains("cannot be opened", DialogDriver.Run(() => Call(module, "edFilePath_KeyUp", path, new KeyEventArgs(Keys.Enter))).Single());

                    path.Text = Path.Combine(folder, "missing");
                    // A path that does not exist leads to a file dialog, and the path answered
                    // there becomes the box's text.
                    DialogDriver.Run(() => Call(module, "edFilePath_KeyUp", path, new KeyEventArgs(Keys.Enter)), DemoUtils.GetRelativePath("ProfitAndLoss.xlsx"));
                    Assert.Equal(DemoUtils.GetRelativePath("ProfitAndLoss.xlsx"), path.Text);
                    path.Text = "";
                    // An empty path with Enter shows no message.
                    Assert.Empty(DialogDriver.Run(() => Call(module, "edFilePath_KeyUp", path, new KeyEventArgs(Keys.Enter))));
                }
            }
            finally {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void AccessiblePdfWritesATaggedPdfClaimingEachStandard() {
            using (SpreadsheetAccessiblePDF module = new SpreadsheetAccessiblePDF()) {
                string folder = Path.Combine(Folder, "accessible");
                Directory.CreateDirectory(folder);
                Field<ButtonEdit>(module, "edSaveTo").Text = folder;
                string output = Path.Combine(folder, "BreakevenAnalysis.pdf");
                Dictionary<string, string> claims = new Dictionary<string, string> {
                    ["PDF/A-1a"] = "<pdfaid:part>1</pdfaid:part>", ["PDF/A-2a"] = "<pdfaid:part>2</pdfaid:part>",
                    ["PDF/A-3a"] = "<pdfaid:part>3</pdfaid:part>", ["PDF/UA"] = "<pdfuaid:part>1</pdfuaid:part>"
                };
                foreach (SimpleButton button in Buttons(module)) {
                    Assert.Empty(DialogDriver.Run(() => Call(module, "ConvertTo_Click", button, EventArgs.Empty)));
                    // Latin-1 maps each byte to one char, so the binary PDF can be searched as
                    // text for the /StructTreeRoot and /MarkInfo keys of a tagged PDF.
                    string raw = File.ReadAllText(output, System.Text.Encoding.GetEncoding("ISO-8859-1"));
                    Assert.Contains("/StructTreeRoot", raw);
                    Assert.Contains("/MarkInfo", raw);
                    using (PdfDocument pdf = PdfDocument.Open(output)) {
                        Assert.Contains("Breakeven units", pdf.GetPage(1).Text);
                        // The metadata the document's catalog names, as a reader sees it.
                        Assert.True(pdf.TryGetXmpMetadata(out var metadata));
                        string xmp = System.Text.Encoding.UTF8.GetString(metadata.GetXmlBytes().ToArray());
                        Assert.Contains(claims[button.Text], xmp);
                        // Only the PDF/A buttons claim conformance level A; PDF/UA does not.
                        Assert.Equal(button.Text != "PDF/UA", xmp.Contains("<pdfaid:conformance>A</pdfaid:conformance>"));
                    }
                }
                // The captions must equal the claims keys exactly, so every button was checked
                // above and none is left without a claim.
                Assert.Equal(claims.Keys.OrderBy(k => k), Buttons(module).Select(b => b.Text).OrderBy(k => k));
                ButtonEdit path = Field<ButtonEdit>(module, "edFilePath");
                path.Text = "";
                // An empty path with Enter shows no message here either.
                Assert.Empty(DialogDriver.Run(() => Call(module, "edFilePath_KeyUp", path, new KeyEventArgs(Keys.Return))));
            }
        }
    }
}
