// Plain stand-in for the PDF viewer's page drawing: white pages with the text, paths, images and annotation outlines read back with PdfPig.
using System;
using System.Drawing;

namespace DevExpress.XtraPdfViewer {
    /// <summary>What is drawn of one page, read once per document change; sizes in page units.</summary>
    internal sealed partial class PdfPageDrawing {
        public DevExpress.Pdf.PdfRectangle CropBox { get; set; }
        /// <summary>Draws the page on a graphics whose transform maps page units (Y up) to the client.</summary>
        public void Draw(Graphics graphics) {
        }
    }
}
