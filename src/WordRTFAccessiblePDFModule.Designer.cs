namespace DevExpress.Docs.Demos {
    partial class WordRTFAccessiblePDF {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            if (disposing) {
                documentServer?.Dispose();
                link.Dispose();
                printPreviewControl.PrintingSystem.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent() {
            this.printPreviewControl = new DevExpress.XtraPrinting.Control.PrintControl();
            this.sidePanel1 = new DevExpress.XtraEditors.SidePanel();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.btnA3A = new DevExpress.XtraEditors.SimpleButton();
            this.btnUA = new DevExpress.XtraEditors.SimpleButton();
            this.btnA2A = new DevExpress.XtraEditors.SimpleButton();
            this.btnA1A = new DevExpress.XtraEditors.SimpleButton();
            this.edtSaveTo = new DevExpress.XtraEditors.ButtonEdit();
            this.edtFilePath = new DevExpress.XtraEditors.ButtonEdit();
            this.sidePanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edtSaveTo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edtFilePath.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // printPreviewControl
            // 
            this.printPreviewControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.printPreviewControl.IsMetric = false;
            this.printPreviewControl.Location = new System.Drawing.Point(0, 81);
            this.printPreviewControl.Name = "printPreviewControl";
            this.printPreviewControl.Size = new System.Drawing.Size(784, 351);
            this.printPreviewControl.TabIndex = 1;
            // 
            // sidePanel1
            // 
            this.sidePanel1.AllowResize = false;
            this.sidePanel1.Controls.Add(this.labelControl2);
            this.sidePanel1.Controls.Add(this.labelControl3);
            this.sidePanel1.Controls.Add(this.labelControl1);
            this.sidePanel1.Controls.Add(this.btnA3A);
            this.sidePanel1.Controls.Add(this.btnUA);
            this.sidePanel1.Controls.Add(this.btnA2A);
            this.sidePanel1.Controls.Add(this.btnA1A);
            this.sidePanel1.Controls.Add(this.edtSaveTo);
            this.sidePanel1.Controls.Add(this.edtFilePath);
            this.sidePanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.sidePanel1.Location = new System.Drawing.Point(0, 0);
            this.sidePanel1.Name = "sidePanel1";
            this.sidePanel1.Size = new System.Drawing.Size(784, 81);
            this.sidePanel1.TabIndex = 0;
            this.sidePanel1.Text = "sidePanel1";
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(18, 47);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(56, 13);
            this.labelControl2.TabIndex = 62;
            this.labelControl2.Text = "Convert to:";
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(426, 19);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(41, 13);
            this.labelControl3.TabIndex = 63;
            this.labelControl3.Text = "Save to:";
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(18, 19);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(20, 13);
            this.labelControl1.TabIndex = 64;
            this.labelControl1.Text = "File:";
            // 
            // btnA3A
            // 
            this.btnA3A.Location = new System.Drawing.Point(243, 42);
            this.btnA3A.Name = "btnA3A";
            this.btnA3A.Size = new System.Drawing.Size(75, 23);
            this.btnA3A.TabIndex = 6;
            this.btnA3A.Text = "PDF/A-3a";
            this.btnA3A.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnUA
            // 
            this.btnUA.Location = new System.Drawing.Point(324, 42);
            this.btnUA.Name = "btnUA";
            this.btnUA.Size = new System.Drawing.Size(75, 23);
            this.btnUA.TabIndex = 7;
            this.btnUA.Text = "PDF/UA";
            this.btnUA.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnA2A
            // 
            this.btnA2A.Location = new System.Drawing.Point(162, 42);
            this.btnA2A.Name = "btnA2A";
            this.btnA2A.Size = new System.Drawing.Size(75, 23);
            this.btnA2A.TabIndex = 5;
            this.btnA2A.Text = "PDF/A-2a";
            this.btnA2A.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnA1A
            // 
            this.btnA1A.Location = new System.Drawing.Point(81, 42);
            this.btnA1A.Name = "btnA1A";
            this.btnA1A.Size = new System.Drawing.Size(75, 23);
            this.btnA1A.TabIndex = 4;
            this.btnA1A.Text = "PDF/A-1a";
            this.btnA1A.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // edtSaveTo
            // 
            this.edtSaveTo.Location = new System.Drawing.Point(473, 16);
            this.edtSaveTo.Name = "edtSaveTo";
            this.edtSaveTo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.edtSaveTo.Size = new System.Drawing.Size(318, 20);
            this.edtSaveTo.TabIndex = 3;
            this.edtSaveTo.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.edtSaveTo_ButtonClick);
            // 
            // edtFilePath
            // 
            this.edtFilePath.Location = new System.Drawing.Point(81, 16);
            this.edtFilePath.Name = "edtFilePath";
            this.edtFilePath.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.edtFilePath.Size = new System.Drawing.Size(318, 20);
            this.edtFilePath.TabIndex = 2;
            this.edtFilePath.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.edtFilePath_ButtonClick);
            this.edtFilePath.KeyUp += new System.Windows.Forms.KeyEventHandler(this.edtFilePath_KeyUp);
            // 
            // WordRTFAccessiblePDF
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.printPreviewControl);
            this.Controls.Add(this.sidePanel1);
            this.Name = "WordRTFAccessiblePDF";
            this.sidePanel1.ResumeLayout(false);
            this.sidePanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edtSaveTo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edtFilePath.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraPrinting.Control.PrintControl printPreviewControl;
        private DevExpress.XtraEditors.SidePanel sidePanel1;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.SimpleButton btnA3A;
        private DevExpress.XtraEditors.SimpleButton btnUA;
        private DevExpress.XtraEditors.SimpleButton btnA2A;
        private DevExpress.XtraEditors.SimpleButton btnA1A;
        private DevExpress.XtraEditors.ButtonEdit edtSaveTo;
        private DevExpress.XtraEditors.ButtonEdit edtFilePath;
    }
}
