// Replacement for the outside spreadsheet library: the formats NPOI does not handle, read and written here from the cells.
// CSV (the culture's list separator) and tab-delimited text are read and written; XML Spreadsheet 2003 is read and
// written with typed values, formulas and number formats; HTML is written with the values as shown (no formulas);
// PDF goes through the print stand-in's pages to PDFsharp.
// The Excel Binary Workbook format (.xlsb) goes to the plain stand-in in XlsbFormat.cs: cell values and sheet names only.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using DevExpress.XtraPrinting;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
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

        /// <summary>Reads .xlsb through its stand-in, XML Spreadsheet 2003, or CSV (separated by the current culture's list separator) or tab-delimited text into one sheet.</summary>
        Book LoadOther(Stream stream, DocumentFormat format, string fileName) {
            if (format == DocumentFormat.Xlsb)
                return XlsbFormat.Read(stream);
            if (format == DocumentFormat.XmlSpreadsheet2003)
                return ReadXmlSpreadsheet(stream);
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

        /// <summary>Every sheet as an XML Spreadsheet 2003 worksheet: values typed (numbers in a date format as DateTime),
        /// formulas in R1C1 form beside their values, and a style with its number format for each cell style that has one.</summary>
        byte[] XmlSpreadsheet() {
            const string ns = XmlSpreadsheetNamespace;
            CellText text = new CellText(book, CultureInfo.InvariantCulture);
            IFormulaEvaluator evaluator = book.GetCreationHelper().CreateFormulaEvaluator();
            using (MemoryStream stream = new MemoryStream()) {
                using (XmlWriter xml = XmlWriter.Create(stream, new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) })) {
                    xml.WriteStartDocument();
                    xml.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
                    xml.WriteStartElement("", "Workbook", ns);
                    xml.WriteAttributeString("xmlns", "ss", null, ns);
                    // Only number formats are written as styles here; fonts, fills, borders,
                    // alignment, column widths and merged cells are left out, whereas DevExpress
                    // writes a cell's formatting and the sheet layout to XML Spreadsheet 2003.
                    xml.WriteStartElement("", "Styles", ns);
                    for (int i = 0; i < book.NumCellStyles; i++)
                        if (book.GetCellStyleAt(i).GetDataFormatString() != "General") {
                            xml.WriteStartElement("", "Style", ns);
                            xml.WriteAttributeString("ss", "ID", ns, "s" + i);
                            xml.WriteStartElement("", "NumberFormat", ns);
                            xml.WriteAttributeString("ss", "Format", ns, book.GetCellStyleAt(i).GetDataFormatString());
                            xml.WriteEndElement();
                            xml.WriteEndElement();
                        }
                    xml.WriteEndElement();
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
                                string format = cell.CellStyle.GetDataFormatString();
                                bool date = type == CellType.Numeric && DateUtil.IsADateFormat(cell.CellStyle.DataFormat, format);
                                xml.WriteStartElement("", "Cell", ns);
                                xml.WriteAttributeString("ss", "Index", ns, (cell.ColumnIndex + 1).ToString(CultureInfo.InvariantCulture));
                                if (format != "General")
                                    xml.WriteAttributeString("ss", "StyleID", ns, "s" + cell.CellStyle.Index);
                                if (cell.CellType == CellType.Formula)
                                    xml.WriteAttributeString("ss", "Formula", ns, "=" + ToR1C1(cell.CellFormula, cell.RowIndex, cell.ColumnIndex));
                                xml.WriteStartElement("", "Data", ns);
                                xml.WriteAttributeString("ss", "Type", ns, date ? "DateTime" : type == CellType.Numeric ? "Number" : type == CellType.Boolean ? "Boolean" : type == CellType.Error ? "Error" : "String");
                                double number = type == CellType.Numeric ? value?.NumberValue ?? cell.NumericCellValue : 0;
                                if (date)
                                    xml.WriteString(DateUtil.GetJavaDate(number).ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                                else if (type == CellType.Numeric)
                                    xml.WriteString(number.ToString("R", CultureInfo.InvariantCulture));
                                else if (type == CellType.Boolean)
                                    xml.WriteString((value?.BooleanValue ?? cell.BooleanCellValue) ? "1" : "0");
                                else if (type == CellType.Error)
                                    xml.WriteString(FormulaError.ForInt((int?)value?.ErrorValue ?? cell.ErrorCellValue).String);
                                else
                                    xml.WriteString(value?.StringValue ?? cell.StringCellValue);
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

        const string XmlSpreadsheetNamespace = "urn:schemas-microsoft-com:office:spreadsheet";

        /// <summary>An XML Spreadsheet 2003 file's worksheets: typed values, R1C1 formulas and the styles' number formats
        /// (named ones as Excel writes them, or format codes).</summary>
        static Book ReadXmlSpreadsheet(Stream stream) {
            const string ns = XmlSpreadsheetNamespace;
            Dictionary<string, string> named = new Dictionary<string, string> { ["General Number"] = "General", ["Fixed"] = "0.00", ["Standard"] = "#,##0.00",
                ["Percent"] = "0.00%", ["Scientific"] = "0.00E+00", ["Short Date"] = "m/d/yy", ["General Date"] = "m/d/yy h:mm", ["Short Time"] = "h:mm" };
            XmlDocument document = new XmlDocument();
            document.Load(stream);
            XmlNamespaceManager names = new XmlNamespaceManager(document.NameTable);
            names.AddNamespace("ss", ns);
            XSSFWorkbook loaded = new XSSFWorkbook();
            Dictionary<string, ICellStyle> styles = new Dictionary<string, ICellStyle>();
            // Only each style's number format is read; fonts, fills, borders, merged cells
            // (MergeAcross) and column widths in the file are ignored in this stub, unlike
            // DevExpress, which loads them with the values.
            foreach (XmlElement style in document.SelectNodes("/ss:Workbook/ss:Styles/ss:Style[ss:NumberFormat/@ss:Format]", names)) {
                string format = ((XmlElement)style.SelectSingleNode("ss:NumberFormat", names)).GetAttribute("Format", ns);
                styles[style.GetAttribute("ID", ns)] = loaded.CreateCellStyle();
                styles[style.GetAttribute("ID", ns)].DataFormat = loaded.CreateDataFormat().GetFormat(named.TryGetValue(format, out string code) ? code : format);
            }
            int Index(XmlElement element, int previous) => element.HasAttribute("Index", ns) ? int.Parse(element.GetAttribute("Index", ns), CultureInfo.InvariantCulture) - 1 : previous + 1;
            foreach (XmlElement worksheet in document.SelectNodes("/ss:Workbook/ss:Worksheet", names)) {
                ISheet sheet = loaded.CreateSheet(worksheet.GetAttribute("Name", ns));
                int r = -1;
                foreach (XmlElement rowElement in worksheet.SelectNodes("ss:Table/ss:Row", names)) {
                    IRow row = sheet.CreateRow(r = Index(rowElement, r));
                    int c = -1;
                    foreach (XmlElement cellElement in rowElement.SelectNodes("ss:Cell", names)) {
                        ICell cell = row.CreateCell(c = Index(cellElement, c));
                        if (styles.TryGetValue(cellElement.GetAttribute("StyleID", ns), out ICellStyle style))
                            cell.CellStyle = style;
                        if (cellElement.HasAttribute("Formula", ns))
                            cell.SetCellFormula(ToA1(cellElement.GetAttribute("Formula", ns).TrimStart('='), r, c));
                        XmlElement data = (XmlElement)cellElement.SelectSingleNode("ss:Data", names);
                        string value = data?.InnerText;
                        switch (data?.GetAttribute("Type", ns)) {
                            case "Number": cell.SetCellValue(double.Parse(value, CultureInfo.InvariantCulture)); break;
                            case "DateTime": cell.SetCellValue(DateUtil.GetExcelDate(DateTime.Parse(value, CultureInfo.InvariantCulture))); break;
                            case "Boolean": cell.SetCellValue(value == "1"); break;
                            case "Error": cell.SetCellErrorValue(FormulaError.ForString(value).Code); break;
                            case "String": cell.SetCellValue(value); break;
                        }
                    }
                }
            }
            return loaded;
        }

        // A1 references (not inside quoted text or sheet names, nor function or sheet names) and R1C1 references.
        static readonly Regex A1Reference = new Regex(@"('[^']*'|""[^""]*"")|(?<![\w.])(\$?)([A-Z]{1,3})(\$?)(\d+)(?![\w(!])"),
            R1C1Reference = new Regex(@"('[^']*'|""[^""]*"")|(?<![\w.])R(\[-?\d+\]|\d*)C(\[-?\d+\]|\d*)(?![\w(!\[])");

        /// <summary>The formula with each A1 reference of the cell at row, column in R1C1 form: R2C3 absolute, R[-1]C[2] relative.</summary>
        static string ToR1C1(string formula, int row, int column) => A1Reference.Replace(formula, m => {
            string Place(bool absolute, int index, int origin) => absolute ? (index + 1).ToString(CultureInfo.InvariantCulture) : index == origin ? "" : "[" + (index - origin) + "]";
            return m.Groups[1].Success ? m.Value : "R" + Place(m.Groups[4].Length > 0, int.Parse(m.Groups[5].Value) - 1, row)
                + "C" + Place(m.Groups[2].Length > 0, CellReference.ConvertColStringToIndex(m.Groups[3].Value), column);
        });

        /// <summary>The formula with each R1C1 reference of the cell at row, column in A1 form.</summary>
        static string ToA1(string formula, int row, int column) => R1C1Reference.Replace(formula, m => {
            string Place(string part, int origin, Func<int, string> name) => part.Length == 0 ? name(origin)
                : part[0] == '[' ? name(origin + int.Parse(part.Trim('[', ']'), CultureInfo.InvariantCulture)) : "$" + name(int.Parse(part, CultureInfo.InvariantCulture) - 1);
            return m.Groups[1].Success ? m.Value : Place(m.Groups[3].Value, column, CellReference.ConvertNumToColString) + Place(m.Groups[2].Value, row, i => (i + 1).ToString(CultureInfo.InvariantCulture));
        });

        /// <summary>The workbook's pages (every sheet, values as shown) written to PDF with the options' conformance.</summary>
        public void ExportToPdf(string fileName, PdfExportOptions options) {
            PrintPages pages = CreatePages(false);
            pages.Title = Path.GetFileNameWithoutExtension(fileName);
            using (FileStream stream = File.Create(fileName))
                pages.ExportToPdf(stream, options);
        }

        /// <summary>One sheet as an HTML table of its values as shown.</summary>
        public void ExportToHtml(string fileName, int sheetIndex) {
            // The page holds only the plain text of the values as shown, with numbers
            // right-aligned and none of the cells' fonts, colors or borders, whereas DevExpress
            // carries the cells' formatting into the HTML it writes.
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
