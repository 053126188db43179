/*
 * Keeps one Workbook for the control's lifetime, loads a sample report into it at construction and
 * shows it in the docked preview. Open replaces that workbook's contents with a chosen file.
 * Append loads a second file into a temporary workbook and merges its sheets into the shared one.
 * Save As writes the current merged result to disk. Every change ends in RefreshPreview so the
 * preview reflects the shared workbook, and each load or save failure is shown in an error message
 * box instead of being thrown.
 */
using System;
using System.Windows.Forms;
using DevExpress.Spreadsheet;
using DevExpress.XtraEditors;

namespace DevExpress.Docs.Demos {
    public partial class SpreadsheetDocumentMerging : DevExpress.DXperience.Demos.TutorialControlBase {
        /// <summary>
        /// Dialog filter written as description|pattern pairs; the first entry joins the supported
        /// extensions with semicolons so that one choice lists all of them.
        /// </summary>
        const string openFileDialogFilter =
                        "All Supported Files (*.xlsx;*.xlsm;*.xlsb;*.xls;*.xltx;*.xltm;*.xlt;*.csv;*.txt)|*.xlsx;*.xlsm;*.xlsb;*.xls;*.xltx;*.xltm;*.xlt;*.csv;*.txt|" +
                        "Excel Workbook (*.xlsx)|*.xlsx|Excel Macro-Enabled Workbook (*.xlsm)|*.xlsm|Excel Binary Workbook (*.xlsb)|*.xlsb|Excel 97-2003 Workbook (*.xls)|*.xls|" +
                        "Excel Template (*.xltx)|*.xltx|Excel Macro-Enabled Template (*.xltm)|*.xltm|Excel 97-2003 Template (*.xlt)|*.xlt|" +
                        "XML Spreadsheet 2003 (*.xml)|*.xml|" +
                        "CSV (Comma Delimited) (*.csv)|*.csv|Text (Tab Delimited) (*.txt)|*.txt|" +
                        "All files (*.*)|*.*";
        const string saveFileDialogFilter = "Excel Workbook (*.xlsx)|*.xlsx|Excel Macro-Enabled Workbook (*.xlsm)|*.xlsm|Excel Binary Workbook (*.xlsb)|*.xlsb|Excel 97-2003 Workbook (*.xls)|*.xls";

        /// <summary>
        /// Shared by every handler and bound to the preview; it is created once here and disposed
        /// in Dispose, so the handlers reload or append into it instead of replacing the instance.
        /// </summary>
        readonly Workbook workbook;

        public SpreadsheetDocumentMerging() {
            InitializeComponent();
            this.workbook = new Workbook();
            this.workbook.LoadDocument(DemoUtils.GetRelativePath("AnnualSalesReport.xlsx"));
            this.spreadsheetPreview1.CanShowBorders = true;
            this.spreadsheetPreview1.Workbook = this.workbook;
            RefreshPreview();
        }

        void RefreshPreview() {
            // Applied on every refresh, so after each load or append, and only to the first
            // worksheet, which the preview then scales to fit a page.
            this.workbook.Worksheets[0].PrintOptions.FitToPage = true;
            this.spreadsheetPreview1.UpdatePreview();
        }

        void Open_Click(object sender, EventArgs e) {
            using (System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog()) {
                openFileDialog.Filter = openFileDialogFilter;
                if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                    try {
                        this.workbook.LoadDocument(openFileDialog.FileName);
                        RefreshPreview();
                    }
                    catch (Exception ex) {
                        XtraMessageBox.Show(ex.Message, System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        void Append_Click(object sender, EventArgs e) {
            using (System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog()) {
                openFileDialog.Filter = openFileDialogFilter;
                if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                    try {
                        // The source file goes into a short-lived workbook that is disposed as
                        // soon as its sheets have been appended to the shared one.
                        using (Workbook appendWorkbook = new Workbook()) {
                            appendWorkbook.LoadDocument(openFileDialog.FileName);
                            this.workbook.Append(appendWorkbook);
                        }
                        // Recalculates formulas after the merge so the preview shows computed
                        // values for the combined sheets.
                        this.workbook.Calculate();
                        RefreshPreview();
                    }
                    catch (Exception ex) {
                        XtraMessageBox.Show(ex.Message, System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        void SaveAs_Click(object sender, EventArgs e) {
            string saveFilePath = SpreadsheetTutorialControl.GetSaveFileName(saveFileDialogFilter, "Document");
            // An empty or null path means no file was chosen, so nothing is saved.
            if (!string.IsNullOrEmpty(saveFilePath))
                try {
                    this.workbook.SaveDocument(saveFilePath);
                    SpreadsheetTutorialControl.ShowFile(saveFilePath, this);
                }
                catch (Exception ex) {
                    XtraMessageBox.Show(ex.Message, System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
        }
    }
}
