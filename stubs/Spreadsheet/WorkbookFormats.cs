// Replacement for the outside spreadsheet library: loading and saving the formats NPOI does not handle.
using System;
using System.IO;
using Book = NPOI.SS.UserModel.IWorkbook;

namespace DevExpress.Spreadsheet {
    public partial class Workbook {
        Book LoadOther(Stream stream, DocumentFormat format, string fileName) =>
            throw new NotSupportedException("The file '" + Path.GetFileName(fileName) + "' is in a format that cannot be opened here.");

        byte[] SaveOther(DocumentFormat format) =>
            throw new NotSupportedException("Saving in the " + format + " format is not available here.");
    }
}
