// Plain stand-in for the Excel Binary Workbook format (.xlsb): cell values and sheet names only, written and read here since no served package handles it.
// The parts are zipped BIFF12 record streams laid out as in [MS-XLSB]; formulas are written as their computed values.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Book = NPOI.SS.UserModel.IWorkbook;

namespace DevExpress.Spreadsheet {
    static class XlsbFormat {
        // Every .bin part is a worksheet but for the three named.
        const string ContentTypes = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\r\n<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">"
            + "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"bin\" ContentType=\"application/vnd.ms-excel.worksheet\"/>"
            + "<Override PartName=\"/xl/workbook.bin\" ContentType=\"application/vnd.ms-excel.sheet.binary.macroEnabled.main\"/>"
            + "<Override PartName=\"/xl/styles.bin\" ContentType=\"application/vnd.ms-excel.styles\"/>"
            + "<Override PartName=\"/xl/sharedStrings.bin\" ContentType=\"application/vnd.ms-excel.sharedStrings\"/></Types>";
        const string Relationships = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/";
        // Record types: BrtRowHdr, BrtCellRk, BrtCellError, BrtCellBool, BrtCellReal, BrtCellSt, BrtCellIsst, BrtSSTItem, BrtBeginSheet,
        // BrtBeginBook, BrtBeginBundleShs, BrtBeginSheetData, BrtBundleSh, BrtBeginSst; each end record is its begin record's type + 1.
        const int RowHdr = 0, CellRk = 2, CellError = 3, CellBool = 4, CellReal = 5, CellSt = 6, CellIsst = 7, SstItem = 19,
            BeginSheet = 129, BeginBook = 131, BeginBundleShs = 143, BeginSheetData = 145, BundleSh = 156, BeginSst = 159;

        /// <summary>Every sheet's cells as numbers, strings, booleans or errors, the way the evaluator computes them.</summary>
        public static byte[] Write(Book book) {
            IFormulaEvaluator evaluator = book.GetCreationHelper().CreateFormulaEvaluator();
            Dictionary<string, int> strings = new Dictionary<string, int>();
            Dictionary<string, byte[]> parts = new Dictionary<string, byte[]>();
            Records workbook = new Records(), sst = new Records();
            int uses = 0, count = book.NumberOfSheets;
            string links = "";
            workbook.Add(BeginBook);
            workbook.Add(BeginBundleShs);
            for (int s = 0; s < count; s++) {
                Records sheet = new Records();
                sheet.Add(BeginSheet);
                sheet.Add(BeginSheetData);
                foreach (IRow row in book.GetSheetAt(s)) {
                    // Each row header stores only the row's number and height. Column widths,
                    // merged cells and other sheet settings are never written, unlike the
                    // spreadsheet library, which keeps them in an .xlsb file.
                    sheet.Add(RowHdr, row.RowNum, 0, (short)row.Height, (byte)0, (byte)0, (byte)0, 0);
                    foreach (ICell cell in row.Cells) {
                        CellValue value = Value(cell, evaluator);
                        if (value == null || value.CellType == CellType.Blank)
                            continue;
                        else if (value.CellType == CellType.Numeric)
                            sheet.Add(CellReal, cell.ColumnIndex, 0, value.NumberValue);
                        else if (value.CellType == CellType.Boolean)
                            sheet.Add(CellBool, cell.ColumnIndex, 0, (byte)(value.BooleanValue ? 1 : 0));
                        else if (value.CellType == CellType.Error)
                            sheet.Add(CellError, cell.ColumnIndex, 0, (byte)value.ErrorValue);
                        else {
                            if (!strings.TryGetValue(value.StringValue, out int index))
                                strings.Add(value.StringValue, index = strings.Count);
                            uses++;
                            sheet.Add(CellIsst, cell.ColumnIndex, 0, index);
                        }
                    }
                }
                sheet.Add(BeginSheetData + 1);
                sheet.Add(BeginSheet + 1);
                parts.Add("xl/worksheets/sheet" + (s + 1) + ".bin", sheet.ToArray());
                // The first field, 0, marks every sheet visible, so a hidden sheet is saved as
                // visible; the spreadsheet library keeps a sheet's visibility.
                workbook.Add(BundleSh, 0, s + 1, "rId" + (s + 1), book.GetSheetName(s));
                links += Link(s + 1, "worksheet", "worksheets/sheet" + (s + 1) + ".bin");
            }
            workbook.Add(BeginBundleShs + 1);
            workbook.Add(BeginBook + 1);
            sst.Add(BeginSst, uses, strings.Count);
            foreach (var text in strings.OrderBy(t => t.Value))
                sst.Add(SstItem, (byte)0, text.Key);
            sst.Add(BeginSst + 1);
            parts.Add("[Content_Types].xml", Encoding.UTF8.GetBytes(ContentTypes));
            parts.Add("_rels/.rels", Rels(Link(1, "officeDocument", "xl/workbook.bin")));
            parts.Add("xl/workbook.bin", workbook.ToArray());
            parts.Add("xl/_rels/workbook.bin.rels", Rels(links + Link(count + 1, "styles", "styles.bin") + Link(count + 2, "sharedStrings", "sharedStrings.bin")));
            parts.Add("xl/sharedStrings.bin", sst.ToArray());
            parts.Add("xl/styles.bin", Styles());
            using (MemoryStream result = new MemoryStream()) {
                using (ZipArchive zip = new ZipArchive(result, ZipArchiveMode.Create, true))
                    foreach (var part in parts)
                        using (Stream entry = zip.CreateEntry(part.Key).Open())
                            entry.Write(part.Value, 0, part.Value.Length);
                return result.ToArray();
            }
        }

        /// <summary>The cell's value, a formula's computed one; where the evaluator fails, the result the file holds.</summary>
        static CellValue Value(ICell cell, IFormulaEvaluator evaluator) {
            try {
                return evaluator.Evaluate(cell);
            }
            catch (Exception) {
                CellType type = cell.CachedFormulaResultType;
                return type == CellType.Numeric ? new CellValue(cell.NumericCellValue) : type == CellType.Boolean ? CellValue.ValueOf(cell.BooleanCellValue)
                    : type == CellType.Error ? CellValue.GetError(cell.ErrorCellValue) : new CellValue(cell.StringCellValue);
            }
        }

        /// <summary>One font, fill, border and cell format, all default, and the Normal style: what a reader expects to find.</summary>
        static byte[] Styles() {
            // Only these default entries are written, and every cell record above points to format
            // 0. So the cells' number formats, fonts, fills and borders are lost on save, unlike
            // the spreadsheet library, which stores cell formatting in .xlsb.
            Records styles = new Records();
            styles.Add(278);
            // Each list's begin record (with its count), its one item, its end record.
            foreach (var (begin, item, data) in new (int, int, object[])[] {
                (611, 43, new object[] { (short)220, (short)0, (short)400, (short)0, 0, new byte[] { 5, 0, 0, 0, 0, 0, 0, 255, 2 }, "Calibri" }),
                (603, 45, new object[] { new byte[68] }), (613, 46, new object[] { new byte[51] }),
                (626, 47, new object[] { (short)-1, new byte[14] }), (617, 47, new object[] { new byte[16] }),
                (619, 48, new object[] { 0, (short)1, (byte)0, (byte)255, "Normal" }) }) {
                styles.Add(begin, 1);
                styles.Add(item, data);
                styles.Add(begin + 1);
            }
            styles.Add(279);
            return styles.ToArray();
        }

        static string Link(int id, string type, string target) => "<Relationship Id=\"rId" + id + "\" Type=\"" + Relationships + type + "\" Target=\"" + target + "\"/>";

        static byte[] Rels(string links) => Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\r\n"
            + "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">" + links + "</Relationships>");

        /// <summary>A new workbook with the file's sheets, by name, and their numbers, strings, booleans and errors (formulas' stored results).</summary>
        public static Book Read(Stream stream) {
            // styles.bin is never read, and the eight bytes skipped before each sheet's
            // relationship id include its visibility. A loaded workbook therefore has no cell
            // formatting and only visible sheets, where the spreadsheet library would keep both.
            XSSFWorkbook book = new XSSFWorkbook();
            using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Read, true)) {
                XmlDocument rels = new XmlDocument();
                rels.LoadXml(Encoding.UTF8.GetString(Part(zip, "xl/_rels/workbook.bin.rels")));
                List<XmlElement> links = rels.GetElementsByTagName("Relationship").Cast<XmlElement>().ToList();
                string PartName(string target) => target.StartsWith("/") ? target.Substring(1) : "xl/" + target;
                List<string> strings = new List<string>();
                XmlElement sst = links.FirstOrDefault(l => l.GetAttribute("Type").EndsWith("/sharedStrings"));
                if (sst != null)
                    foreach (var record in Records.Read(Part(zip, PartName(sst.GetAttribute("Target")))).Where(r => r.type == SstItem)) {
                        record.data.ReadByte();
                        strings.Add(Text(record.data));
                    }
                foreach (var bundle in Records.Read(Part(zip, "xl/workbook.bin")).Where(r => r.type == BundleSh)) {
                    bundle.data.ReadBytes(8);
                    string id = Text(bundle.data);
                    ISheet sheet = book.CreateSheet(Text(bundle.data));
                    IRow row = null;
                    foreach (var (type, data) in Records.Read(Part(zip, PartName(links.First(l => l.GetAttribute("Id") == id).GetAttribute("Target"))))) {
                        if (type == RowHdr)
                            row = sheet.CreateRow(data.ReadInt32());
                        if (type < CellRk || type > 11)
                            continue;
                        ICell cell = row.CreateCell(data.ReadInt32());
                        data.ReadInt32();
                        if (type == CellRk)
                            cell.SetCellValue(Rk(data.ReadInt32()));
                        else if (type == CellError || type == 11)
                            cell.SetCellErrorValue(data.ReadByte());
                        else if (type == CellBool || type == 10)
                            cell.SetCellValue(data.ReadByte() != 0);
                        else if (type == CellReal || type == 9)
                            cell.SetCellValue(data.ReadDouble());
                        else
                            cell.SetCellValue(type == CellIsst ? strings[data.ReadInt32()] : Text(data));
                    }
                }
            }
            return book;
        }

        static byte[] Part(ZipArchive zip, string name) {
            MemoryStream data = new MemoryStream();
            using (Stream entry = zip.GetEntry(name).Open())
                entry.CopyTo(data);
            return data.ToArray();
        }

        /// <summary>An XLWideString: the count of UTF-16 characters, then the characters.</summary>
        static string Text(BinaryReader data) => Encoding.Unicode.GetString(data.ReadBytes(data.ReadInt32() * 2));

        /// <summary>An RK number: bit 0 says divide by 100, bit 1 says the upper 30 bits are an integer, else the top of a double.</summary>
        static double Rk(int rk) {
            double value = (rk & 2) != 0 ? rk >> 2 : BitConverter.Int64BitsToDouble((long)(rk & ~3) << 32);
            return (rk & 1) != 0 ? value / 100 : value;
        }

        /// <summary>A stream of BIFF12 records being written, or read back one by one.</summary>
        class Records {
            readonly MemoryStream stream = new MemoryStream();

            /// <summary>Appends a record whose data are the fields in order: int, short, byte, double, byte[] as they are, a string as an XLWideString.</summary>
            public void Add(int type, params object[] fields) {
                MemoryStream data = new MemoryStream();
                BinaryWriter writer = new BinaryWriter(data);
                foreach (object field in fields)
                    switch (field) {
                        case int i: writer.Write(i); break;
                        case short h: writer.Write(h); break;
                        case byte b: writer.Write(b); break;
                        case double d: writer.Write(d); break;
                        case byte[] bytes: writer.Write(bytes); break;
                        case string s: writer.Write(s.Length); writer.Write(Encoding.Unicode.GetBytes(s)); break;
                    }
                Number(type);
                Number((int)data.Length);
                data.WriteTo(stream);
            }

            /// <summary>A record's type or size: 7 bits a byte from the lowest, the high bit set where more follow.</summary>
            void Number(int value) {
                do {
                    stream.WriteByte((byte)(value & 0x7F | (value > 0x7F ? 0x80 : 0)));
                    value >>= 7;
                } while (value > 0);
            }

            public byte[] ToArray() => stream.ToArray();

            public static IEnumerable<(int type, BinaryReader data)> Read(byte[] part) {
                for (int at = 0; at < part.Length;) {
                    int type = Number(part, ref at), size = Number(part, ref at);
                    yield return (type, new BinaryReader(new MemoryStream(part, at, size)));
                    at += size;
                }
            }

            static int Number(byte[] part, ref int at) {
                int value = 0;
                for (int shift = 0; ; shift += 7) {
                    value |= (part[at] & 0x7F) << shift;
                    if ((part[at++] & 0x80) == 0)
                        return value;
                }
            }
        }
    }
}
