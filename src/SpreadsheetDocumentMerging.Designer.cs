using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.Spreadsheet;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.Docs.Demos {
    partial class SpreadsheetDocumentMerging {
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            if (disposing)
                workbook.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.sidePanel1 = new DevExpress.XtraEditors.SidePanel();
            this.btnSaveAs = new DevExpress.XtraEditors.SimpleButton();
            this.btnAppend = new DevExpress.XtraEditors.SimpleButton();
            this.btnOpen = new DevExpress.XtraEditors.SimpleButton();
            this.spreadsheetPreview1 = new SpreadsheetPreview();
            this.sidePanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // sidePanel1
            // 
            this.sidePanel1.AllowResize = false;
            this.sidePanel1.Controls.Add(this.btnSaveAs);
            this.sidePanel1.Controls.Add(this.btnAppend);
            this.sidePanel1.Controls.Add(this.btnOpen);
            this.sidePanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.sidePanel1.Location = new System.Drawing.Point(0, 0);
            this.sidePanel1.Name = "sidePanel1";
            this.sidePanel1.Size = new System.Drawing.Size(784, 53);
            this.sidePanel1.TabIndex = 37;
            this.sidePanel1.Text = "sidePanel1";
            // 
            // btnSaveAs
            // 
            this.btnSaveAs.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSaveAs.Location = new System.Drawing.Point(667, 16);
            this.btnSaveAs.Name = "btnSaveAs";
            this.btnSaveAs.Size = new System.Drawing.Size(98, 23);
            this.btnSaveAs.TabIndex = 39;
            this.btnSaveAs.Text = "Save As...";
            this.btnSaveAs.Click += new System.EventHandler(this.SaveAs_Click);
            // 
            // btnAppend
            // 
            this.btnAppend.Location = new System.Drawing.Point(120, 16);
            this.btnAppend.Name = "btnAppend";
            this.btnAppend.Size = new System.Drawing.Size(98, 23);
            this.btnAppend.TabIndex = 38;
            this.btnAppend.Text = "Append...";
            this.btnAppend.Click += new System.EventHandler(this.Append_Click);
            // 
            // btnOpen
            // 
            this.btnOpen.Location = new System.Drawing.Point(16, 16);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(98, 23);
            this.btnOpen.TabIndex = 37;
            this.btnOpen.Text = "Open...";
            this.btnOpen.Click += new System.EventHandler(this.Open_Click);
            // 
            // spreadsheetPreview1
            // 
            this.spreadsheetPreview1.CanShowBorders = false;
            this.spreadsheetPreview1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spreadsheetPreview1.Location = new System.Drawing.Point(0, 53);
            this.spreadsheetPreview1.Name = "spreadsheetPreview1";
            this.spreadsheetPreview1.Size = new System.Drawing.Size(784, 379);
            this.spreadsheetPreview1.TabIndex = 38;
            this.spreadsheetPreview1.Workbook = null;
            // 
            // SpreadsheetDocumentMerging
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Appearance.Options.UseFont = true;
            this.Controls.Add(this.spreadsheetPreview1);
            this.Controls.Add(this.sidePanel1);
            this.Name = "SpreadsheetDocumentMerging";
            this.sidePanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.SidePanel sidePanel1;
        protected DevExpress.XtraEditors.SimpleButton btnAppend;
        protected DevExpress.XtraEditors.SimpleButton btnOpen;
        SpreadsheetPreview spreadsheetPreview1;
        protected DevExpress.XtraEditors.SimpleButton btnSaveAs;
    }
}
