using System;
using System.Windows.Forms;
using DevExpress.Pdf;

namespace DevExpress.Docs.Demos {
    /// <summary>Loads the samples into a processor and saves its document with a save dialog.</summary>
    public class PdfDocumentProcessorFileHelper {
        readonly PdfDocumentProcessor processor;

        public PdfDocumentProcessorFileHelper(PdfDocumentProcessor processor) {
            this.processor = processor;
        }

        /// <summary>Loads Data/name; false when it cannot be read.</summary>
        public bool LoadDemoDocument(string name) {
            try {
                processor.LoadDocument(DemoUtils.GetRelativePath(name));
                return true;
            }
            catch (Exception) {
                return false;
            }
        }

        /// <summary>Asks for a path and saves the document there with the options; false when cancelled.</summary>
        public bool SaveDocument(PdfSaveOptions options) {
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = PdfViewerFileHelper.Filter, DefaultExt = "pdf" }) {
                if (dialog.ShowDialog() != DialogResult.OK)
                    return false;
                processor.SaveDocument(dialog.FileName, options);
                return true;
            }
        }
    }
}
