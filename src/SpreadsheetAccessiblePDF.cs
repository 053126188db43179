/*
 * Lets the user pick a spreadsheet, preview it, and export it to PDF with a PDF/A or PDF/UA level
 * chosen by the clicked button. One workbook field is shared. LoadDocument fills it from the path
 * box and hands it to the preview, and ConvertTo_Click exports that same instance, so the export
 * follows the last loaded document. The path box is set either through the open dialog or by
 * pressing Enter. The output folder starts as the user's personal folder. Load and export errors
 * are shown in a message box instead of propagating.
 */
using System;
using System.IO;
using DevExpress.Spreadsheet;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.DXperience.Demos;
using DevExpress.XtraPrinting;

namespace DevExpress.Docs.Demos {
    public class SpreadsheetAccessiblePDF : TutorialControlBase {
        /// <summary>
        /// Created on the first load and reused for every later load. It is not part of components,
        /// so Dispose releases it separately.
        /// </summary>
        IWorkbook workbook;
        
        /// <summary>
        /// Filter for the open dialog. The first entry groups every supported spreadsheet extension
        /// so they appear together, and the last entry allows any file.
        /// </summary>
        const string openFileDialogFilter = "All Supported Files (*.xlsx;*.xlsm;*.xlsb;*.xls;*.xltx;*.xltm;*.xlt;*.xml)|*.xlsx;*.xlsm;*.xlsb;*.xls;*.xltx;*.xltm;*.xlt;*.xml|Excel Workbook (*.xlsx)|*.xlsx|"
              + "Excel Macro-Enabled Workbook (*.xlsm)|*.xlsm|Excel Binary Workbook (*.xlsb)|*.xlsb|Excel 97-2003 Workbook (*.xls)|*.xls|"
              + "Excel Template (*.xltx)|*.xltx|Excel Macro-Enabled Template (*.xltm)|*.xltm|Excel 97-2003 Template (*.xlt)|*.xlt|"
              + "XML Spreadsheet 2003 (*.xml)|*.xml|All files (*.*)|*.*";

        System.ComponentModel.IContainer components;
        SpreadsheetPreview spreadsheetPreview1;
        SidePanel sidePanel1;
        SimpleButton btnUA;
        SimpleButton btnA3A;
        SimpleButton btnA2A;
        SimpleButton btnA1A;
        LabelControl labelControl2;
        LabelControl labelControl3;
        LabelControl labelControl1;
        ButtonEdit edSaveTo;
        ButtonEdit edFilePath;

        public SpreadsheetAccessiblePDF() {
            InitializeComponent();

            this.spreadsheetPreview1.CanShowBorders = true;
            // Both boxes must be filled before LoadDocument, which reads the source path from
            // edFilePath.Text.
            edFilePath.Text = DemoUtils.GetRelativePath("BreakevenAnalysis.xlsx");
            edSaveTo.Text = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            LoadDocument();
        }
        void LoadDocument() {
            if (this.workbook == null)
                this.workbook = new Workbook();

        try {
            this.workbook.LoadDocument(edFilePath.Text);
            // Only the first worksheet is set to fit its content to the page; other sheets keep
            // their own print options.
            this.workbook.Worksheets[0].PrintOptions.FitToPage = true;
            this.spreadsheetPreview1.Workbook = this.workbook;
            this.spreadsheetPreview1.UpdatePreview();
                } catch (Exception e) {
                    XtraMessageBox.Show(e.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        private void ConvertTo_Click(object sender, EventArgs e) {
            try {
                // The conformance level comes from the button caption, lowercased. For example,
                // "PDF/A-2a" becomes "pdf/a-2a" and selects PdfA2a. A caption that matches none of
                // the four branches exports with default options.
                string convType = ((SimpleButton)sender).Text.ToLower();
                string sourceFileFullName = edFilePath.Text;
                string fileName = Path.GetFileNameWithoutExtension(sourceFileFullName);
                string saveToFileName = Path.Combine(edSaveTo.Text, fileName);
                // The output keeps the source base name in the chosen folder:
                // BreakevenAnalysis.xlsx with folder C:\Out gives C:\Out\BreakevenAnalysis.pdf.
                string newFile = saveToFileName + ".pdf";

                PdfExportOptions pdfOptions = new PdfExportOptions();

                if (convType == "pdf/a-1a") {
                    pdfOptions.PdfACompatibility = PdfACompatibility.PdfA1a;
                }
                else if (convType == "pdf/a-2a") {
                    pdfOptions.PdfACompatibility = PdfACompatibility.PdfA2a;
                }
                else if (convType == "pdf/a-3a") {
                    pdfOptions.PdfACompatibility = PdfACompatibility.PdfA3a;
                }
                else if (convType == "pdf/ua") {
                    // PDF/UA is set through its own property, so this branch leaves
                    // PdfACompatibility at its default.
                    pdfOptions.PdfUACompatibility = PdfUACompatibility.PdfUA1;
                }

                // Images keep their own format instead of being re-encoded as JPEG.
                pdfOptions.ConvertImagesToJpeg = false;

                this.workbook.ExportToPdf(newFile, pdfOptions);
                if (!String.IsNullOrEmpty(newFile))
                    DemoUtils.PreviewDocument(newFile);
            } catch (Exception ex) {
                XtraMessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        
        private void edFilePath_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e) {
            ChooseFileToOpen(string.Empty);
        }

        private void edFilePath_KeyUp(object sender, KeyEventArgs e) {
            // When Enter names an existing file, that file is loaded directly. Otherwise the open
            // dialog is shown, with the typed text as its starting directory.
            if (e.KeyCode == Keys.Return) {
                if (File.Exists(edFilePath.Text)) {
                    this.LoadDocument();
                    return;
                }
                this.ChooseFileToOpen(edFilePath.Text);
            }
        }

        private void edSaveTo_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e) {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog()) {
                if (dialog.ShowDialog() == DialogResult.OK) {
                    edSaveTo.Text = dialog.SelectedPath;
                }
            }
        }

        void ChooseFileToOpen(string initialPath) {
            using (OpenFileDialog dialog = new OpenFileDialog()) {
                dialog.Filter = openFileDialogFilter;
                // An empty path leaves the dialog at its default starting directory.
                if (!string.IsNullOrEmpty(initialPath))
                    dialog.InitialDirectory = initialPath;
                if (dialog.ShowDialog() == DialogResult.OK) {
                    // The box is updated before LoadDocument because LoadDocument reads the path
                    // from it. A cancelled dialog keeps the current document.
                    this.edFilePath.Text = dialog.FileName;
                    this.LoadDocument();
                }
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            if (disposing)
                workbook?.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a top panel with the source and target path boxes and the conversion buttons, and
        /// fills the rest with the preview. All four buttons share ConvertTo_Click, which tells
        /// them apart only by caption, so changing a caption changes which option is set.
        /// </summary>
        void InitializeComponent() {
            this.spreadsheetPreview1 = new SpreadsheetPreview();
            this.sidePanel1 = new SidePanel();
            this.btnUA = new SimpleButton();
            this.btnA3A = new SimpleButton();
            this.btnA2A = new SimpleButton();
            this.btnA1A = new SimpleButton();
            this.labelControl2 = new LabelControl();
            this.labelControl3 = new LabelControl();
            this.labelControl1 = new LabelControl();
            this.edSaveTo = new ButtonEdit();
            this.edFilePath = new ButtonEdit();
            this.sidePanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edSaveTo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edFilePath.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // spreadsheetPreview1
            // 
            this.spreadsheetPreview1.CanShowBorders = false;
            this.spreadsheetPreview1.Dock = DockStyle.Fill;
            this.spreadsheetPreview1.Location = new System.Drawing.Point(0, 81);
            this.spreadsheetPreview1.Name = "spreadsheetPreview1";
            this.spreadsheetPreview1.Size = new System.Drawing.Size(781, 419);
            this.spreadsheetPreview1.TabIndex = 0;
            this.spreadsheetPreview1.Workbook = null;
            // 
            // sidePanel1
            // 
            this.sidePanel1.AllowResize = false;
            this.sidePanel1.Controls.Add(this.btnUA);
            this.sidePanel1.Controls.Add(this.btnA3A);
            this.sidePanel1.Controls.Add(this.btnA2A);
            this.sidePanel1.Controls.Add(this.btnA1A);
            this.sidePanel1.Controls.Add(this.labelControl2);
            this.sidePanel1.Controls.Add(this.labelControl3);
            this.sidePanel1.Controls.Add(this.labelControl1);
            this.sidePanel1.Controls.Add(this.edSaveTo);
            this.sidePanel1.Controls.Add(this.edFilePath);
            this.sidePanel1.Dock = DockStyle.Top;
            this.sidePanel1.Location = new System.Drawing.Point(0, 0);
            this.sidePanel1.Name = "sidePanel1";
            this.sidePanel1.Size = new System.Drawing.Size(781, 81);
            this.sidePanel1.TabIndex = 1;
            this.sidePanel1.Text = "sidePanel1";
            // 
            // btnUA
            // 
            this.btnUA.Location = new System.Drawing.Point(322, 42);
            this.btnUA.Name = "btnUA";
            this.btnUA.Size = new System.Drawing.Size(75, 23);
            this.btnUA.TabIndex = 7;
            this.btnUA.Text = "PDF/UA";
            this.btnUA.Click += new EventHandler(this.ConvertTo_Click);
            // 
            // btnA3A
            // 
            this.btnA3A.Location = new System.Drawing.Point(241, 42);
            this.btnA3A.Name = "btnA3A";
            this.btnA3A.Size = new System.Drawing.Size(75, 23);
            this.btnA3A.TabIndex = 6;
            this.btnA3A.Text = "PDF/A-3a";
            this.btnA3A.Click += new EventHandler(this.ConvertTo_Click);
            // 
            // btnA2A
            // 
            this.btnA2A.Location = new System.Drawing.Point(160, 42);
            this.btnA2A.Name = "btnA2A";
            this.btnA2A.Size = new System.Drawing.Size(75, 23);
            this.btnA2A.TabIndex = 5;
            this.btnA2A.Text = "PDF/A-2a";
            this.btnA2A.Click += new EventHandler(this.ConvertTo_Click);
            // 
            // btnA1A
            // 
            this.btnA1A.Location = new System.Drawing.Point(79, 42);
            this.btnA1A.Name = "btnA1A";
            this.btnA1A.Size = new System.Drawing.Size(75, 23);
            this.btnA1A.TabIndex = 4;
            this.btnA1A.Text = "PDF/A-1a";
            this.btnA1A.Click += new EventHandler(this.ConvertTo_Click);
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(17, 46);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(56, 13);
            this.labelControl2.TabIndex = 80;
            this.labelControl2.Text = "Convert to:";
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(413, 19);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(41, 13);
            this.labelControl3.TabIndex = 78;
            this.labelControl3.Text = "Save to:";
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(18, 19);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(20, 13);
            this.labelControl1.TabIndex = 77;
            this.labelControl1.Text = "File:";
            // 
            // edSaveTo
            // 
            this.edSaveTo.Location = new System.Drawing.Point(460, 16);
            this.edSaveTo.Name = "edSaveTo";
            this.edSaveTo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.edSaveTo.Size = new System.Drawing.Size(318, 20);
            this.edSaveTo.TabIndex = 3;
            this.edSaveTo.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.edSaveTo_ButtonClick);
            // 
            // edFilePath
            // 
            this.edFilePath.Location = new System.Drawing.Point(79, 16);
            this.edFilePath.Name = "edFilePath";
            this.edFilePath.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.edFilePath.Size = new System.Drawing.Size(318, 20);
            this.edFilePath.TabIndex = 2;
            this.edFilePath.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.edFilePath_ButtonClick);
            this.edFilePath.KeyUp += new KeyEventHandler(this.edFilePath_KeyUp);
            // 
            // SpreadsheetAccessiblePDF
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.spreadsheetPreview1);
            this.Controls.Add(this.sidePanel1);
            this.Name = "SpreadsheetAccessiblePDF";
            this.Size = new System.Drawing.Size(781, 500);
            this.sidePanel1.ResumeLayout(false);
            this.sidePanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edSaveTo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edFilePath.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
