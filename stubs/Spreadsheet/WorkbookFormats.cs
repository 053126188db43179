// Replacement for the outside spreadsheet library: the formats NPOI does not handle, read and written here from the cells.
// CSV (the culture's list separator) and tab-delimited text are read and written; XML Spreadsheet 2003 and HTML
// are written with the values as shown (no formulas); PDF goes through the print stand-in's pages to PDFsharp.
// The Excel Binary Workbook format (.xlsb) goes to the plain stand-in in XlsbFormat.cs: cell values and sheet names only.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using DevExpress.XtraPrinting;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Book = NPOI.SS.UserModel.IWorkbook;

namespace DevExpress.Spreadsheet {
    public partial interface IWorkbook {
        WorkbookOptions Options { get; }
        void ExportToPdf(string fileName, PdfExportOptions options);
        void ExportToHtml(string fileName, int sheetIndex);
    }

    public partial class WorkbookOptions {
        public WorkbookExportOptions Export { get; } = new WorkbookExportOptions();
    }

    public partial class WorkbookExportOptions {
        public TextExportOptions Csv { get; } = new TextExportOptions();
        public TextExportOptions Txt { get; } = new TextExportOptions();
    }

    /// <summary>How values are written as text: numbers and dates in this culture; CSV uses its list separator.</summary>
    public partial class TextExportOptions {
        public CultureInfo Culture { get; set; } = CultureInfo.CurrentCulture;
    }

    public partial class Workbook {
        public WorkbookOptions Options { get; } = new WorkbookOptions();

        /// <summary>Reads .xlsb through its stand-in, or CSV (separated by the current culture's list separator) or tab-delimited text into one sheet.</summary>
        Book LoadOther(Stream stream, DocumentFormat format, string fileName) {
            if (format == DocumentFormat.Xlsb)
                return XlsbFormat.Read(stream);
            if (format != DocumentFormat.Csv && format != DocumentFormat.Text)
                throw new NotSupportedException("The file '" + Path.GetFileName(fileName) + "' is in a format that cannot be opened here.");
            CultureInfo culture = CultureInfo.CurrentCulture;
            string separator = format == DocumentFormat.Csv ? culture.TextInfo.ListSeparator : "\t";
            XSSFWorkbook loaded = new XSSFWorkbook();
            string name = Path.GetFileNameWithoutExtension(fileName);
            ISheet sheet = loaded.CreateSheet(name.Length > 31 ? name.Substring(0, 31) : name);
            string text = new StreamReader(stream, Encoding.UTF8).ReadToEnd();
            int r = 0;
            foreach (List<string> fields in Records(text, separator)) {
                IRow row = sheet.CreateRow(r++);
                for (int c = 0; c < fields.Count; c++)
                    if (fields[c].Length > 0) {
                        ICell cell = row.CreateCell(c);
                        if (double.TryParse(fields[c], NumberStyles.Float | NumberStyles.AllowThousands, culture, out double number))
                            cell.SetCellValue(number);
                        else
                            cell.SetCellValue(fields[c]);
                    }
            }
            return loaded;
        }

        /// <summary>Splits delimited text into records of fields; a quoted field may hold separators, quotes ("") and line breaks.</summary>
        static IEnumerable<List<string>> Records(string text, string separator) {
            List<string> fields = new List<string>();
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; i++) {
                char ch = text[i];
                if (quoted) {
                    if (ch == '"' && i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
                    else if (ch == '"') quoted = false;
                    else field.Append(ch);
                }
                else if (ch == '"') quoted = true;
                else if (string.CompareOrdinal(text, i, separator, 0, separator.Length) == 0) {
                    fields.Add(field.ToString());
                    field.Clear();
                    i += separator.Length - 1;
                }
                else if (ch == '\n' || ch == '\r') {
                    if (ch == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                        i++;
                    fields.Add(field.ToString());
                    field.Clear();
                    yield return fields;
                    fields = new List<string>();
                }
                else field.Append(ch);
            }
            if (field.Length > 0 || fields.Count > 0) {
                fields.Add(field.ToString());
                yield return fields;
            }
        }

        byte[] SaveOther(DocumentFormat format) {
            switch (format) {
                case DocumentFormat.Csv: return Delimited(Options.Export.Csv.Culture, Options.Export.Csv.Culture.TextInfo.ListSeparator);
                case DocumentFormat.Text: return Delimited(Options.Export.Txt.Culture, "\t");
                case DocumentFormat.XmlSpreadsheet2003: return XmlSpreadsheet();
                case DocumentFormat.Xlsb: return XlsbFormat.Write(book);
                default: throw new NotSupportedException("The file name gives no format to save in.");
            }
        }

        /// <summary>The first sheet's values as shown, one line per row, fields quoted where they hold the separator, a quote or a line break.</summary>
        byte[] Delimited(CultureInfo culture, string separator) {
            CellText text = new CellText(book, culture);
            StringBuilder result = new StringBuilder();
            foreach (List<ICell> cells in text.Rows(book.GetSheetAt(0))) {
                result.Append(string.Join(separator, cells.Select(cell => {
                    string value = text.Format(cell);
                    return value.Contains(separator) || value.IndexOfAny(new[] { '"', '\n', '\r' }) >= 0 ? "\"" + value.Replace("\"", "\"\"") + "\"" : value;
                })));
                result.Append("\r\n");
            }
            return new UTF8Encoding(true).GetBytes(result.ToString());
        }

        /// <summary>Every sheet as an XML Spreadsheet 2003 worksheet: numbers and booleans typed, everything else as shown.</summary>
        byte[] XmlSpreadsheet() {
            const string ns = "urn:schemas-microsoft-com:office:spreadsheet";
            CellText text = new CellText(book, CultureInfo.InvariantCulture);
            IFormulaEvaluator evaluator = book.GetCreationHelper().CreateFormulaEvaluator();
            using (MemoryStream stream = new MemoryStream()) {
                using (XmlWriter xml = XmlWriter.Create(stream, new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) })) {
                    xml.WriteStartDocument();
                    xml.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
                    xml.WriteStartElement("", "Workbook", ns);
                    xml.WriteAttributeString("xmlns", "ss", null, ns);
                    for (int s = 0; s < book.NumberOfSheets; s++) {
                        xml.WriteStartElement("", "Worksheet", ns);
                        xml.WriteAttributeString("ss", "Name", ns, book.GetSheetName(s));
                        xml.WriteStartElement("", "Table", ns);
                        int r = 0;
                        foreach (List<ICell> cells in text.Rows(book.GetSheetAt(s))) {
                            xml.WriteStartElement("", "Row", ns);
                            xml.WriteAttributeString("ss", "Index", ns, (++r).ToString(CultureInfo.InvariantCulture));
                            foreach (ICell cell in cells.Where(c => c != null && c.CellType != CellType.Blank)) {
                                CellValue value = cell.CellType == CellType.Formula ? evaluator.Evaluate(cell) : null;
                                CellType type = value?.CellType ?? cell.CellType;
                                xml.WriteStartElement("", "Cell", ns);
                                xml.WriteAttributeString("ss", "Index", ns, (cell.ColumnIndex + 1).ToString(CultureInfo.InvariantCulture));
                                xml.WriteStartElement("", "Data", ns);
                                xml.WriteAttributeString("ss", "Type", ns, type == CellType.Numeric ? "Number" : type == CellType.Boolean ? "Boolean" : "String");
                                if (type == CellType.Numeric)
                                    xml.WriteString((value?.NumberValue ?? cell.NumericCellValue).ToString("R", CultureInfo.InvariantCulture));
                                else if (type == CellType.Boolean)
                                    xml.WriteString((value?.BooleanValue ?? cell.BooleanCellValue) ? "1" : "0");
                                else
                                    xml.WriteString(text.Format(cell));
                                xml.WriteEndElement();
                                xml.WriteEndElement();
                            }
                            xml.WriteEndElement();
                        }
                        xml.WriteEndElement();
                        xml.WriteEndElement();
                    }
                    xml.WriteEndElement();
                }
                return stream.ToArray();
            }
        }

        /// <summary>The workbook's pages (every sheet, values as shown) written to PDF with the options' conformance.</summary>
        public void ExportToPdf(string fileName, PdfExportOptions options) {
            PrintPages pages = CreatePages(false);
            pages.Title = Path.GetFileNameWithoutExtension(fileName);
            using (FileStream stream = File.Create(fileName))
                pages.ExportToPdf(stream, options);
        }

        /// <summary>One sheet as an HTML table of its values as shown.</summary>
        public void ExportToHtml(string fileName, int sheetIndex) {
            ISheet sheet = book.GetSheetAt(sheetIndex);
            CellText text = new CellText(book, CultureInfo.CurrentCulture);
            StringBuilder html = new StringBuilder("<!DOCTYPE html>\r\n<html>\r\n<head><meta charset=\"utf-8\"><title>")
                .Append(WebUtility.HtmlEncode(sheet.SheetName)).Append("</title></head>\r\n<body>\r\n<table border=\"1\" cellspacing=\"0\" cellpadding=\"3\">\r\n");
            foreach (List<ICell> cells in text.Rows(sheet)) {
                html.Append("<tr>");
                foreach (ICell cell in cells)
                    html.Append(text.IsNumber(cell) ? "<td align=\"right\">" : "<td>").Append(WebUtility.HtmlEncode(text.Format(cell))).Append("</td>");
                html.Append("</tr>\r\n");
            }
            html.Append("</table>\r\n</body>\r\n</html>\r\n");
            File.WriteAllText(fileName, html.ToString(), new UTF8Encoding(false));
        }
    }
}
