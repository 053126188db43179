/*
 * Loads a spreadsheet file into one workbook, shows it in the preview, and saves or exports it to
 * the format named by the clicked button. The constructor fills in the source path and output
 * folder, then loads at once. Later loads come from the file dialog or the Enter key in the path
 * editor, and they reuse the same workbook object. All twelve format buttons share
 * ConvertTo_Click, which builds the output path from the output folder, the source file name and
 * the button caption, then opens the result. Load and conversion errors appear in a message box
 * instead of propagating.
 */
namespace DevExpress.Docs.Demos {
    using System;
    using System.Globalization;
    using System.IO;
    using System.Windows.Forms;
    using DevExpress.DXperience.Demos;
    using DevExpress.Spreadsheet;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;

    public partial class SpreadsheetDocumentConversion : TutorialControlBase {
        /// <summary>
        /// Filter entries come in description|pattern pairs; the first pair joins every supported
        /// pattern with semicolons, so it is the one the dialog selects by default.
        /// </summary>
        private const string openFileDialogFilter = "All Supported Files (*.xlsx;*.xlsm;*.xlsb;*.xls;*.xltx;*.xltm;*.xlt;*.xml;*.csv;*.txt)" +
            "|*.xlsx;*.xlsm;*.xlsb;*.xls;*.xltx;*.xltm;*.xlt;*.xml;*.csv;*.txt" +
            "|Excel Workbook (*.xlsx)|*.xlsx" +
            "|Excel Macro-Enabled Workbook (*.xlsm)|*.xlsm" +
            "|Excel Binary Workbook (*.xlsb)|*.xlsb" +
            "|Excel 97-2003 Workbook (*.xls)|*.xls" +
            "|Excel Template (*.xltx)|*.xltx" +
            "|Excel Macro-Enabled Template (*.xltm)|*.xltm" +
            "|Excel 97-2003 Template (*.xlt)|*.xlt" +
            "|XML Spreadsheet 2003 (*.xml)|*.xml" +
            "|CSV (Comma Delimited) (*.csv)|*.csv" +
            "|Text (Tab Delimited) (*.txt)|*.txt" +
            "|All files (*.*)|*.*";
        /// <summary>
        /// Created on the first load and reused for every later load and conversion; Dispose in the
        /// designer file releases it.
        /// </summary>
        IWorkbook workbook;
        public SpreadsheetDocumentConversion() {
            InitializeComponent();
            this.spreadsheetPreview1.CanShowBorders = true;
            this.edFilePath.Text = DemoUtils.GetRelativePath("BreakevenAnalysis.xlsx");
            this.edSaveTo.Text = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            LoadDocument();
        }
        void LoadDocument() {
            // The workbook is created only once, so reloading replaces its content instead of
            // allocating a new workbook each time.
            if (workbook == null)
                this.workbook = new Workbook();
            try {
                // If loading throws, the fit-to-page and preview steps below are skipped and only
                // the error message is shown.
                this.workbook.LoadDocument(this.edFilePath.Text);
                // Only the first worksheet gets fit-to-page print scaling.
                this.workbook.Worksheets[0].PrintOptions.FitToPage = true;
                this.spreadsheetPreview1.Workbook = this.workbook;
                this.spreadsheetPreview1.UpdatePreview();
            }
            catch (Exception e) {
                DevExpress.XtraEditors.XtraMessageBox.Show(e.Message, Application.ProductName, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }
        void ConvertTo_Click(object sender, EventArgs e) {
            try {
                // The lowercased button caption selects the branch, so "XLSM" becomes "xlsm". If a
                // caption matches no branch, resultPath stays empty and nothing is saved or
                // previewed.
                string targetFormat = ((SimpleButton)sender).Text.ToLower();
                string filePath = this.edFilePath.Text;
                string name = Path.GetFileNameWithoutExtension(filePath);
                // For example, a source path of C:\Data\BreakevenAnalysis.xlsx and a folder of
                // C:\Docs give C:\Docs\BreakevenAnalysis. The PDF branch then adds ".pdf". The
                // source extension is dropped, so the output keeps only the source file's base
                // name.
                string pathName = Path.Combine(edSaveTo.Text, name);
                string resultPath = String.Empty;
                if (targetFormat == "xlsx") {
                    resultPath = pathName + ".xlsx";
                    this.workbook.SaveDocument(resultPath, DocumentFormat.Xlsx);
                }
                else if (targetFormat == "xlsm") {
                    resultPath = pathName + ".xlsm";
                    this.workbook.SaveDocument(resultPath, DocumentFormat.Xlsm);
                }
                else if (targetFormat == "xlsb") {
                    resultPath = pathName + ".xlsb";
                    this.workbook.SaveDocument(resultPath, DocumentFormat.Xlsb);
                }
                else if (targetFormat == "xls") {
                    resultPath = pathName + ".xls";
                    this.workbook.SaveDocument(resultPath, DocumentFormat.Xls);
                }
                else if (targetFormat == "xltx") {
                    resultPath = pathName + ".xltx";
                    this.workbook.SaveDocument(resultPath, DocumentFormat.Xltx);
                }
                else if (targetFormat == "xltm") {
                    resultPath = pathName + ".xltm";
                    this.workbook.SaveDocument(resultPath, DocumentFormat.Xltm);
                }
                else if (targetFormat == "xlt") {
                    resultPath = pathName + ".xlt";
                    this.workbook.SaveDocument(resultPath, DocumentFormat.Xlt);
                }
                else if (targetFormat == "xml") {
                    resultPath = pathName + ".xml";
                    this.workbook.SaveDocument(resultPath, DocumentFormat.XmlSpreadsheet2003);
                }
                else if (targetFormat == "csv") {
                    resultPath = pathName + ".csv";
                    // Values are written with the current UI culture. The setting stays on the
                    // workbook and also applies to any later CSV save.
                    this.workbook.Options.Export.Csv.Culture = CultureInfo.CurrentCulture;
                    this.workbook.SaveDocument(resultPath, DocumentFormat.Csv);
                }
                else if (targetFormat == "txt") {
                    resultPath = pathName + ".txt";
                    this.workbook.Options.Export.Txt.Culture = CultureInfo.CurrentCulture;
                    this.workbook.SaveDocument(resultPath, DocumentFormat.Text);
                }
                else if (targetFormat == "pdf") {
                    resultPath = pathName + ".pdf";
                    DevExpress.XtraPrinting.PdfExportOptions pdfExportOptions = new DevExpress.XtraPrinting.PdfExportOptions();
                    // Images are kept in their own format and are not re-encoded as JPEG.
                    pdfExportOptions.ConvertImagesToJpeg = false;
                    workbook.ExportToPdf(resultPath, pdfExportOptions);
                }
                else if (targetFormat == "html") {
                    resultPath = pathName + ".html";
                    // Only the worksheet at index 0 is exported to HTML.
                    this.workbook.ExportToHtml(resultPath, 0);
                }
                // An empty path means no branch matched, so there is no file to open.
                if(!String.IsNullOrEmpty(resultPath))
                    DemoUtils.PreviewDocument(resultPath);
            } catch (Exception ex) {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }
        void edFilePath_ButtonClick(object sender, ButtonPressedEventArgs e) {
            ChooseFileToOpen(String.Empty);
        }
        void edFilePath_KeyUp(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Enter) {
                // Enter reloads when the typed path exists. Otherwise the typed text becomes the
                // dialog's starting folder, so the user can pick a file from there.
                if (File.Exists(this.edFilePath.Text))
                    LoadDocument();
                else
                    ChooseFileToOpen(this.edFilePath.Text);
            }
        }
        void edSaveTo_ButtonClick(object sender, ButtonPressedEventArgs e) {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog()) {
                // A cancelled dialog leaves the output folder unchanged.
                if (dlg.ShowDialog() == DialogResult.OK)
                    this.edSaveTo.Text = dlg.SelectedPath;
            }

        }
        /// <summary>
        /// An empty initialPath leaves the dialog at its default folder. Cancelling changes neither
        /// the path text nor the loaded workbook.
        /// </summary>
        void ChooseFileToOpen(string initialPath) {
            using (OpenFileDialog dlg = new OpenFileDialog()) {
                dlg.Filter = openFileDialogFilter;
                if (!String.IsNullOrEmpty(initialPath))
                    dlg.InitialDirectory = initialPath;
                if (dlg.ShowDialog() == DialogResult.OK) {
                    this.edFilePath.Text = dlg.FileName;
                    LoadDocument();
                }
            }
        }
    }
}
