using System;
using System.Windows.Forms;
using DevExpress.Pdf;
using DevExpress.XtraEditors;
using DevExpress.XtraPdfViewer;

namespace DevExpress.Docs.Demos {
    /// <summary>Loads one file into both a processor (which edits it) and a viewer (which shows it).</summary>
    public class PdfDocumentProcessorAndViewerFileHelper : IDisposable {
        readonly PdfDocumentProcessor processor;
        readonly PdfViewer viewer;
        readonly OpenFileDialog openDialog = new OpenFileDialog { Filter = PdfViewerFileHelper.Filter };

        public PdfDocumentProcessorAndViewerFileHelper(PdfDocumentProcessor processor, PdfViewer viewer) {
            this.processor = processor;
            this.viewer = viewer;
        }

        /// <summary>Loads Data/name; false when it cannot be read.</summary>
        public bool LoadDemoDocument(string name) => LoadDocument(DemoUtils.GetRelativePath(name));

        /// <summary>Asks for a PDF file and loads it; false when cancelled or unreadable.</summary>
        public bool LoadDocumentWithDialog() => openDialog.ShowDialog() == DialogResult.OK && LoadDocument(openDialog.FileName, true);

        /// <summary>A file the user chose and that cannot be read is told of, as the viewer's own open does.</summary>
        bool LoadDocument(string path, bool tell = false) {
            try {
                processor.LoadDocument(path);
                viewer.LoadDocument(path);
                return true;
            }
            catch (Exception e) {
                if (tell)
                    XtraMessageBox.Show(viewer, "The file cannot be opened: " + e.Message, "Open", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }

        public void Dispose() => openDialog.Dispose();
    }
}
