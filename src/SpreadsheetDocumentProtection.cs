/*
 * Shows a budget template in a preview and, on request, writes a protected copy of it to a
 * user-chosen file. The checkboxes, passwords and permission list are read only when saving. At
 * that point a fresh copy of the template is loaded, workbook and first-worksheet protection are
 * applied from the current control state, and the result is saved and opened for viewing, so the
 * previewed workbook itself is never protected.
 */
using System;
using System.Windows.Forms;
using DevExpress.Spreadsheet;
using DevExpress.Office;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.Docs.Demos;

namespace DevExpress.Docs.Demos {
    public partial class SpreadsheetDocumentProtection : DevExpress.DXperience.Demos.TutorialControlBase {
        const string saveFileDialogFilter = "Excel Workbook (*.xlsx)|*.xlsx|Excel Macro-Enabled Workbook (*.xlsm)|*.xlsm|Excel Binary Workbook (*.xlsb)|*.xlsb|Excel 97-2003 Workbook (*.xls)|*.xls";

        public SpreadsheetDocumentProtection() {
            InitializeComponent();
            this.spreadsheetPreview1.CanShowBorders = true;

            LoadDocument();
        }

        void LoadDocument() {
            try {
                Workbook workbook = new DevExpress.Spreadsheet.Workbook();
                workbook.LoadDocument(DemoUtils.GetRelativePath("SimpleMonthlyBudget.xltx"));
                workbook.Worksheets[0].PrintOptions.FitToPage = true;
                this.spreadsheetPreview1.Workbook = workbook;

                this.spreadsheetPreview1.UpdatePreview();
            }
            catch (Exception ex) {
                XtraMessageBox.Show(ex.Message, System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        void cbProtect_CheckedChanged(object sender, EventArgs e) {
            // Saving is offered only while at least one kind of protection is selected.
            this.btnProtectAndSave.Enabled = (this.cbProtectWorkbook.Checked) || (this.cbProtectWorksheet.Checked);
        }

        void btnProtectAndSave_Click(object sender, EventArgs e) {
            using (System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog()) {
                saveFileDialog.Filter = saveFileDialogFilter;
                saveFileDialog.FileName = @"ProtectedWorkbook.xlsx";
                if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    ProtectAndSaveDocument(saveFileDialog.FileName);
            }
        }

        void ProtectAndSaveDocument(string filePath) {
            try {
                using (Workbook workbook = new DevExpress.Spreadsheet.Workbook()) {
                    workbook.LoadDocument(DemoUtils.GetRelativePath("SimpleMonthlyBudget.xltx"));

                    // The password text is passed exactly as typed, even when empty; the structure
                    // and windows flags come straight from their checkboxes.
                    if (cbProtectWorkbook.Checked)
                        workbook.Protect(
                            edWorkbookPassword.Text, 
                            cbProtectWorkbookStructure.Checked, 
                            cbProtectWorkbookWindows.Checked);

                    if (cbProtectWorksheet.Checked) {
                        WorksheetProtectionPermissions permissions = GetPermissions();
                        // Only the first worksheet is protected; any other sheets in the template
                        // are left unprotected.
                        workbook.Worksheets[0].Protect(edWorksheetPassword.Text, permissions);
                    }
                    workbook.SaveDocument(filePath);
                }
                DemoUtils.PreviewDocument(filePath);
            }
            catch (Exception ex) {
                XtraMessageBox.Show(ex.Message, System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        WorksheetProtectionPermissions GetPermissions() {
            // Each checked list index i sets bit 1 << i, so the list order must match the flag
            // order of WorksheetProtectionPermissions. With the default first two items checked,
            // indices 0 and 1 give 1 | 2 = 3, and no checked items give 0.
            WorksheetProtectionPermissions permissions = 0;
            foreach(int index in this.edPermissions.CheckedIndices)
                permissions = permissions | (WorksheetProtectionPermissions)(1 << index);
            return permissions;
        }
    }
}
