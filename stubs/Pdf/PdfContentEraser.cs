// Replacement for the outside PDF library: clearing text, images, path graphics and annotations out of a region of a page, on PDFsharp.
using System;
using System.Collections.Generic;
using SharpPage = PdfSharp.Pdf.PdfPage;

namespace DevExpress.Pdf {
    internal static partial class PdfContentEraser {
        public static void Clear(SharpPage page, IList<PdfRectangle> regions, PdfClearContentOptions options) {
            throw new NotImplementedException();
        }
    }
}
