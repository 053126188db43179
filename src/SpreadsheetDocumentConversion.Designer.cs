namespace DevExpress.Docs.Demos
{
    partial class SpreadsheetDocumentConversion
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            if (disposing)
                workbook?.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// </summary>
        private void InitializeComponent()
        {
            this.spreadsheetPreview1 = new DevExpress.Docs.Demos.SpreadsheetPreview();
            this.sidePanel1 = new DevExpress.XtraEditors.SidePanel();
            this.btnXml = new DevExpress.XtraEditors.SimpleButton();
            this.btnXLSB = new DevExpress.XtraEditors.SimpleButton();
            this.btnXltm = new DevExpress.XtraEditors.SimpleButton();
            this.btnXlt = new DevExpress.XtraEditors.SimpleButton();
            this.btnCsv = new DevExpress.XtraEditors.SimpleButton();
            this.btnXls = new DevExpress.XtraEditors.SimpleButton();
            this.btnTxt = new DevExpress.XtraEditors.SimpleButton();
            this.btnPdf = new DevExpress.XtraEditors.SimpleButton();
            this.btnXltx = new DevExpress.XtraEditors.SimpleButton();
            this.btnXlsm = new DevExpress.XtraEditors.SimpleButton();
            this.btnHtml = new DevExpress.XtraEditors.SimpleButton();
            this.btnXlsx = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.edSaveTo = new DevExpress.XtraEditors.ButtonEdit();
            this.edFilePath = new DevExpress.XtraEditors.ButtonEdit();
            this.sidePanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edSaveTo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edFilePath.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // spreadsheetPreview1
            // 
            this.spreadsheetPreview1.CanShowBorders = false;
            this.spreadsheetPreview1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spreadsheetPreview1.Location = new System.Drawing.Point(0, 81);
            this.spreadsheetPreview1.Margin = new System.Windows.Forms.Padding(0);
            this.spreadsheetPreview1.Name = "spreadsheetPreview1";
            this.spreadsheetPreview1.Size = new System.Drawing.Size(781, 419);
            this.spreadsheetPreview1.TabIndex = 0;
            this.spreadsheetPreview1.Workbook = null;
            // 
            // sidePanel1
            // 
            this.sidePanel1.AllowResize = false;
            this.sidePanel1.Controls.Add(this.btnXml);
            this.sidePanel1.Controls.Add(this.btnXLSB);
            this.sidePanel1.Controls.Add(this.btnXltm);
            this.sidePanel1.Controls.Add(this.btnXlt);
            this.sidePanel1.Controls.Add(this.btnCsv);
            this.sidePanel1.Controls.Add(this.btnXls);
            this.sidePanel1.Controls.Add(this.btnTxt);
            this.sidePanel1.Controls.Add(this.btnPdf);
            this.sidePanel1.Controls.Add(this.btnXltx);
            this.sidePanel1.Controls.Add(this.btnXlsm);
            this.sidePanel1.Controls.Add(this.btnHtml);
            this.sidePanel1.Controls.Add(this.btnXlsx);
            this.sidePanel1.Controls.Add(this.labelControl2);
            this.sidePanel1.Controls.Add(this.labelControl3);
            this.sidePanel1.Controls.Add(this.labelControl1);
            this.sidePanel1.Controls.Add(this.edSaveTo);
            this.sidePanel1.Controls.Add(this.edFilePath);
            this.sidePanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.sidePanel1.Location = new System.Drawing.Point(0, 0);
            this.sidePanel1.Name = "sidePanel1";
            this.sidePanel1.Size = new System.Drawing.Size(781, 81);
            this.sidePanel1.TabIndex = 1;
            this.sidePanel1.Text = "sidePanel1";
            // 
            // btnXml
            // 
            this.btnXml.Location = new System.Drawing.Point(470, 42);
            this.btnXml.Name = "btnXml";
            this.btnXml.Size = new System.Drawing.Size(50, 23);
            this.btnXml.TabIndex = 11;
            this.btnXml.Text = "XML";
            this.btnXml.Click += new System.EventHandler(this.ConvertTo_Click);
            // 
            // btnXLSB
            // 
            this.btnXLSB.Location = new System.Drawing.Point(247, 42);
            this.btnXLSB.Name = "btnXLSB";
            this.btnXLSB.Size = new System.Drawing.Size(50, 23);
            this.btnXLSB.TabIndex = 7;
            this.btnXLSB.Text = "XLSB";
            this.btnXLSB.Click += new System.EventHandler(this.ConvertTo_Click);
            // 
            // btnXltm
            // 
            this.btnXltm.Location = new System.Drawing.Point(359, 42);
            this.btnXltm.Name = "btnXltm";
            this.btnXltm.Size = new System.Drawing.Size(50, 23);
            this.btnXltm.TabIndex = 9;
            this.btnXltm.Text = "XLTM";
            this.btnXltm.Click += new System.EventHandler(this.ConvertTo_Click);
            // 
            // btnXlt
            // 
            this.btnXlt.Location = new System.Drawing.Point(414, 42);
            this.btnXlt.Name = "btnXlt";
            this.btnXlt.Size = new System.Drawing.Size(50, 23);
            this.btnXlt.TabIndex = 10;
            this.btnXlt.Text = "XLT";
            this.btnXlt.Click += new System.EventHandler(this.ConvertTo_Click);
            // 
            // btnCsv
            // 
            this.btnCsv.Location = new System.Drawing.Point(528, 42);
            this.btnCsv.Name = "btnCsv";
            this.btnCsv.Size = new System.Drawing.Size(50, 23);
            this.btnCsv.TabIndex = 12;
            this.btnCsv.Text = "CSV";
            this.btnCsv.Click += new System.EventHandler(this.ConvertTo_Click);
            // 
            // btnXls
            // 
            this.btnXls.Location = new System.Drawing.Point(191, 42);
            this.btnXls.Name = "btnXls";
            this.btnXls.Size = new System.Drawing.Size(50, 23);
            this.btnXls.TabIndex = 6;
            this.btnXls.Text = "XLS";
            this.btnXls.Click += new System.EventHandler(this.ConvertTo_Click);
            // 
            // btnTxt
            // 
            this.btnTxt.Location = new System.Drawing.Point(584, 42);
            this.btnTxt.Name = "btnTxt";
            this.btnTxt.Size = new System.Drawing.Size(50, 23);
            this.btnTxt.TabIndex = 13;
            this.btnTxt.Text = "TXT";
            this.btnTxt.Click += new System.EventHandler(this.ConvertTo_Click);
            // 
            // btnPdf
            // 
            this.btnPdf.Location = new System.Drawing.Point(640, 42);
            this.btnPdf.Name = "btnPdf";
            this.btnPdf.Size = new System.Drawing.Size(50, 23);
            this.btnPdf.TabIndex = 14;
            this.btnPdf.Text = "PDF";
            this.btnPdf.Click += new System.EventHandler(this.ConvertTo_Click);
            // 
            // btnXltx
            // 
            this.btnXltx.Location = new System.Drawing.Point(303, 42);
            this.btnXltx.Name = "btnXltx";
            this.btnXltx.Size = new System.Drawing.Size(50, 23);
            this.btnXltx.TabIndex = 8;
            this.btnXltx.Text = "XLTX";
            this.btnXltx.Click += new System.EventHandler(this.ConvertTo_Click);
            // 
            // btnXlsm
            // 
            this.btnXlsm.Location = new System.Drawing.Point(135, 42);
            this.btnXlsm.Name = "btnXlsm";
            this.btnXlsm.Size = new System.Drawing.Size(50, 23);
            this.btnXlsm.TabIndex = 5;
            this.btnXlsm.Text = "XLSM";
            this.btnXlsm.Click += new System.EventHandler(this.ConvertTo_Click);
            // 
            // btnHtml
            // 
            this.btnHtml.Location = new System.Drawing.Point(696, 42);
            this.btnHtml.Name = "btnHtml";
            this.btnHtml.Size = new System.Drawing.Size(53, 23);
            this.btnHtml.TabIndex = 15;
            this.btnHtml.Text = "HTML";
            this.btnHtml.Click += new System.EventHandler(this.ConvertTo_Click);
            // 
            // btnXlsx
            // 
            this.btnXlsx.Location = new System.Drawing.Point(79, 42);
            this.btnXlsx.Name = "btnXlsx";
            this.btnXlsx.Size = new System.Drawing.Size(50, 23);
            this.btnXlsx.TabIndex = 4;
            this.btnXlsx.Text = "XLSX";
            this.btnXlsx.Click += new System.EventHandler(this.ConvertTo_Click);
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(17, 46);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(56, 13);
            this.labelControl2.TabIndex = 95;
            this.labelControl2.Text = "Convert to:";
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(423, 19);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(41, 13);
            this.labelControl3.TabIndex = 94;
            this.labelControl3.Text = "Save to:";
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(18, 19);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(20, 13);
            this.labelControl1.TabIndex = 93;
            this.labelControl1.Text = "File:";
            // 
            // edSaveTo
            // 
            this.edSaveTo.Location = new System.Drawing.Point(470, 16);
            this.edSaveTo.Name = "edSaveTo";
            this.edSaveTo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.edSaveTo.Size = new System.Drawing.Size(279, 20);
            this.edSaveTo.TabIndex = 3;
            this.edSaveTo.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.edSaveTo_ButtonClick);
            // 
            // edFilePath
            // 
            this.edFilePath.Location = new System.Drawing.Point(79, 16);
            this.edFilePath.Name = "edFilePath";
            this.edFilePath.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.edFilePath.Size = new System.Drawing.Size(330, 20);
            this.edFilePath.TabIndex = 2;
            this.edFilePath.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.edFilePath_ButtonClick);
            this.edFilePath.KeyUp += new System.Windows.Forms.KeyEventHandler(this.edFilePath_KeyUp);
            // 
            // SpreadsheetDocumentConversion
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.spreadsheetPreview1);
            this.Controls.Add(this.sidePanel1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "SpreadsheetDocumentConversion";
            this.Size = new System.Drawing.Size(781, 500);
            this.sidePanel1.ResumeLayout(false);
            this.sidePanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edSaveTo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edFilePath.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private SpreadsheetPreview spreadsheetPreview1;
        private DevExpress.XtraEditors.SidePanel sidePanel1;
        private DevExpress.XtraEditors.SimpleButton btnXml;
        private DevExpress.XtraEditors.SimpleButton btnXLSB;
        private DevExpress.XtraEditors.SimpleButton btnXltm;
        private DevExpress.XtraEditors.SimpleButton btnXlt;
        private DevExpress.XtraEditors.SimpleButton btnCsv;
        private DevExpress.XtraEditors.SimpleButton btnXls;
        private DevExpress.XtraEditors.SimpleButton btnTxt;
        private DevExpress.XtraEditors.SimpleButton btnPdf;
        private DevExpress.XtraEditors.SimpleButton btnXltx;
        private DevExpress.XtraEditors.SimpleButton btnXlsm;
        private DevExpress.XtraEditors.SimpleButton btnHtml;
        private DevExpress.XtraEditors.SimpleButton btnXlsx;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.ButtonEdit edSaveTo;
        private DevExpress.XtraEditors.ButtonEdit edFilePath;
    }
}
