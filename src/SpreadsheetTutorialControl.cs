using System.Windows.Forms;

namespace DevExpress.Docs.Demos {
    /// <summary>What the spreadsheet modules share for saving: the save dialog and showing the saved file.</summary>
    public static class SpreadsheetTutorialControl {
        /// <summary>Asks where to save, with the filter and default file name given; null when the dialog is cancelled.</summary>
        public static string GetSaveFileName(string filter, string defaultName) {
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = filter, FileName = defaultName }) {
                return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : null;
            }
        }

        /// <summary>Opens the saved file with the system's program for it.</summary>
        public static void ShowFile(string fileName, Control owner) {
            DemoUtils.PreviewDocument(fileName);
        }
    }
}
