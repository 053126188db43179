using System;
using System.Windows.Forms;
using DevExpress.XtraPdfViewer;

namespace DevExpress.Docs.Demos {
    /// <summary>Loads the samples into a viewer and saves what it shows.</summary>
    public class PdfViewerFileHelper {
        internal const string Filter = "PDF Files (*.pdf)|*.pdf";
        readonly PdfViewer viewer;

        public PdfViewerFileHelper(PdfViewer viewer) {
            this.viewer = viewer;
        }

        /// <summary>Loads Data/name into the viewer; false when it cannot be read.</summary>
        public bool LoadDemoDocument(string name) {
            try {
                viewer.LoadDocument(DemoUtils.GetRelativePath(name));
                return true;
            }
            catch (Exception) {
                return false;
            }
        }

        /// <summary>Asks for a path and saves the viewer's document there; false when cancelled.</summary>
        public bool SaveDocument() {
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = Filter, DefaultExt = "pdf" }) {
                if (dialog.ShowDialog() != DialogResult.OK)
                    return false;
                viewer.SaveDocument(dialog.FileName);
                return true;
            }
        }
    }
}
