/*
 * Shows a print preview of a sample Word document and saves a copy with editing restrictions and
 * an optional password. The constructor loads the file into a RichEditDocumentServer, which feeds
 * the preview through a printable link. The text-changed handlers of the password and confirmation
 * boxes both route through UpdateProtectAndSaveButtonState, which decides whether saving is
 * allowed. On save, a fresh server reloads the file and calls Protect with the password and the
 * chosen restriction. It then writes the file in the format that matches the extension.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using DevExpress.XtraPrinting.Control;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrintingLinks;
using DevExpress.XtraEditors;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.Docs.Demos {
    public class WordRTFDocumentProtection : DevExpress.DXperience.Demos.TutorialControlBase {
        private const string saveFileDialogFilter = "Word Documents (*.docx)|*.docx|Word 97-2003 Documents (*.doc)|*.doc|Rich Text Format (*.rtf)|*.rtf";

        PrintableComponentLinkBase link;
        RichEditDocumentServer documentServer;
        string pathToFile = DemoUtils.GetRelativePath("DocumentForProtection.docx");
        Dictionary<string, DocumentFormat> fileExtensionToFormat = new Dictionary<string, DocumentFormat>();

        public WordRTFDocumentProtection() {
            InitializeComponent();
            InitializeFileExtensionToFormat();
            documentServer = new RichEditDocumentServer();

            // The printing system must be assigned before the link is created on it, and the
            // document must be loaded before CreateDocument builds the preview.
            printPreviewControl.PrintingSystem = new PrintingSystem();
            link = new PrintableComponentLinkBase(printPreviewControl.PrintingSystem);

            documentServer.LoadDocument(pathToFile);
            link.Component = documentServer;
            link.CreateDocument();
        }
        private void btnProtectAndSave_Click(object sender, EventArgs e) {
            using (SaveFileDialog dialog = new SaveFileDialog()) {
                dialog.Filter = saveFileDialogFilter;
                dialog.FileName = "ProtectedDocument.docx";
                if (dialog.ShowDialog() == DialogResult.OK) {
                    ProtectAndSaveDocument(dialog.FileName);
                }
            }
        }
        /// <summary>
        /// Loads its own copy from pathToFile, so the previewed document stays unprotected and each
        /// save starts again from the file on disk. Any exception from loading, protecting or
        /// saving is shown in a message box, and the preview step is skipped.
        /// </summary>
        void ProtectAndSaveDocument(string filePath) {
            try {
                using (RichEditDocumentServer documentServer = new RichEditDocumentServer()) {
                    documentServer.LoadDocument(pathToFile);
                    // Only cbReadOnly is read: checked gives ReadOnly, unchecked gives
                    // AllowComments. Both check boxes share RadioGroupIndex 0 in the designer
                    // code, and cbReadOnly starts checked.
                    DocumentProtectionType protectionType = cbReadOnly.Checked ? DocumentProtectionType.ReadOnly : DocumentProtectionType.AllowComments;
                    // The password may be empty, because the button is also enabled when both
                    // boxes are empty, as they are at start.
                    documentServer.Document.Protect(edDocumentPassword.Text, protectionType);
                    string extension = System.IO.Path.GetExtension(filePath);
                    DocumentFormat format;
                    // Exact-key lookup: ".rtf" maps to Rtf and ".doc" to Doc, while any other or
                    // differently cased extension falls back to OpenXml.
                    if (!fileExtensionToFormat.TryGetValue(extension, out format)) format = DocumentFormat.OpenXml;
                    documentServer.SaveDocument(filePath, format);
                }
                DemoUtils.PreviewDocument(filePath);
            } catch (Exception ex) {
            XtraMessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        void edDocumentPassword_TextChanged(object sender, EventArgs e) {
            // The confirmation box can only be edited once a password has been typed; clearing the
            // password disables the box but keeps its text.
            edConfirmPassword.Enabled = !string.IsNullOrEmpty(edDocumentPassword.Text);
            UpdateProtectAndSaveButtonState();
        }
        void edConfirmPassword_TextChanged(object sender, EventArgs e) {
            UpdateProtectAndSaveButtonState();
        }
        void UpdateProtectAndSaveButtonState() {
            // Compares the two texts exactly: "abc" against "ab" disables the button, "abc"
            // against "abc" enables it, and two empty boxes also enable it.
            btnProtectAndSave.Enabled = (edDocumentPassword.Text == edConfirmPassword.Text);
        }
        void InitializeFileExtensionToFormat() {
            fileExtensionToFormat.Add(".doc",  DocumentFormat.Doc);
            fileExtensionToFormat.Add(".docx", DocumentFormat.OpenXml);
            fileExtensionToFormat.Add(".rtf",  DocumentFormat.Rtf);
        }
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null)
                    components.Dispose();
                if (documentServer != null)
                    documentServer.Dispose();
                if (link != null)
                    link.Dispose();   
                // Disposed after the link that was created on it.
                printPreviewControl.PrintingSystem.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraPrinting.Control.PrintControl printPreviewControl;
        private DevExpress.XtraEditors.SidePanel sidePanel1;
        private DevExpress.XtraEditors.LabelControl lblConfirmPassword;
        private DevExpress.XtraEditors.TextEdit edConfirmPassword;
        protected DevExpress.XtraEditors.SimpleButton btnProtectAndSave;
        private DevExpress.XtraEditors.LabelControl lblDocumentPassword;
        protected DevExpress.XtraEditors.CheckEdit cbAllowComments;
        protected DevExpress.XtraEditors.CheckEdit cbReadOnly;
        private DevExpress.XtraEditors.TextEdit edDocumentPassword;

        private void InitializeComponent() {
            this.printPreviewControl = new DevExpress.XtraPrinting.Control.PrintControl();
            this.sidePanel1 = new DevExpress.XtraEditors.SidePanel();
            this.lblConfirmPassword = new DevExpress.XtraEditors.LabelControl();
            this.edConfirmPassword = new DevExpress.XtraEditors.TextEdit();
            this.btnProtectAndSave = new DevExpress.XtraEditors.SimpleButton();
            this.lblDocumentPassword = new DevExpress.XtraEditors.LabelControl();
            this.cbAllowComments = new DevExpress.XtraEditors.CheckEdit();
            this.cbReadOnly = new DevExpress.XtraEditors.CheckEdit();
            this.edDocumentPassword = new DevExpress.XtraEditors.TextEdit();
            this.sidePanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edConfirmPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbAllowComments.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbReadOnly.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edDocumentPassword.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // printPreviewControl
            // 
            this.printPreviewControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.printPreviewControl.IsMetric = false;
            this.printPreviewControl.Location = new System.Drawing.Point(0, 0);
            this.printPreviewControl.Name = "printPreviewControl";
            this.printPreviewControl.Size = new System.Drawing.Size(577, 565);
            this.printPreviewControl.TabIndex = 35;
            // 
            // sidePanel1
            // 
            this.sidePanel1.AllowResize = false;
            this.sidePanel1.Controls.Add(this.lblConfirmPassword);
            this.sidePanel1.Controls.Add(this.edConfirmPassword);
            this.sidePanel1.Controls.Add(this.btnProtectAndSave);
            this.sidePanel1.Controls.Add(this.lblDocumentPassword);
            this.sidePanel1.Controls.Add(this.cbAllowComments);
            this.sidePanel1.Controls.Add(this.cbReadOnly);
            this.sidePanel1.Controls.Add(this.edDocumentPassword);
            this.sidePanel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.sidePanel1.Location = new System.Drawing.Point(577, 0);
            this.sidePanel1.Name = "sidePanel1";
            this.sidePanel1.Size = new System.Drawing.Size(204, 565);
            this.sidePanel1.TabIndex = 76;
            this.sidePanel1.Text = "sidePanel1";
            // 
            // lblConfirmPassword
            // 
            this.lblConfirmPassword.Location = new System.Drawing.Point(18, 110);
            this.lblConfirmPassword.Name = "lblConfirmPassword";
            this.lblConfirmPassword.Size = new System.Drawing.Size(90, 13);
            this.lblConfirmPassword.TabIndex = 93;
            this.lblConfirmPassword.Text = "Confirm password:";
            // 
            // edConfirmPassword
            // 
            this.edConfirmPassword.Enabled = false;
            this.edConfirmPassword.Location = new System.Drawing.Point(18, 129);
            this.edConfirmPassword.Name = "edConfirmPassword";
            this.edConfirmPassword.Properties.MaxLength = 255;
            this.edConfirmPassword.Properties.PasswordChar = '*';
            this.edConfirmPassword.Size = new System.Drawing.Size(166, 20);
            this.edConfirmPassword.TabIndex = 92;
            this.edConfirmPassword.TextChanged += new System.EventHandler(this.edConfirmPassword_TextChanged);
            // 
            // btnProtectAndSave
            // 
            this.btnProtectAndSave.Location = new System.Drawing.Point(18, 160);
            this.btnProtectAndSave.Name = "btnProtectAndSave";
            this.btnProtectAndSave.Size = new System.Drawing.Size(166, 23);
            this.btnProtectAndSave.TabIndex = 91;
            this.btnProtectAndSave.Text = "Protect and Save...";
            this.btnProtectAndSave.Click += new System.EventHandler(this.btnProtectAndSave_Click);
            // 
            // lblDocumentPassword
            // 
            this.lblDocumentPassword.Location = new System.Drawing.Point(18, 65);
            this.lblDocumentPassword.Name = "lblDocumentPassword";
            this.lblDocumentPassword.Size = new System.Drawing.Size(99, 13);
            this.lblDocumentPassword.TabIndex = 89;
            this.lblDocumentPassword.Text = "Password (optional):";
            // 
            // cbAllowComments
            // 
            this.cbAllowComments.Location = new System.Drawing.Point(18, 40);
            this.cbAllowComments.Name = "cbAllowComments";
            this.cbAllowComments.Properties.Caption = "Allow Comments";
            this.cbAllowComments.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)((((((DevExpress.XtraEditors.Controls.CheckStyles.Default | DevExpress.XtraEditors.Controls.CheckStyles.Style3D)
                        | DevExpress.XtraEditors.Controls.CheckStyles.UseFlatAppearance)
                        | DevExpress.XtraEditors.Controls.CheckStyles.Flat)
                        | DevExpress.XtraEditors.Controls.CheckStyles.SemiFlat)
                        | DevExpress.XtraEditors.Controls.CheckStyles.FlatCorners)));
            this.cbAllowComments.Properties.RadioGroupIndex = 0;
            this.cbAllowComments.Size = new System.Drawing.Size(99, 20);
            this.cbAllowComments.TabIndex = 88;
            this.cbAllowComments.TabStop = false;
            // 
            // cbReadOnly
            // 
            this.cbReadOnly.EditValue = true;
            this.cbReadOnly.Location = new System.Drawing.Point(18, 15);
            this.cbReadOnly.Name = "cbReadOnly";
            this.cbReadOnly.Properties.Caption = "Read Only";
            this.cbReadOnly.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)((((((DevExpress.XtraEditors.Controls.CheckStyles.Default | DevExpress.XtraEditors.Controls.CheckStyles.Style3D)
                        | DevExpress.XtraEditors.Controls.CheckStyles.UseFlatAppearance)
                        | DevExpress.XtraEditors.Controls.CheckStyles.Flat)
                        | DevExpress.XtraEditors.Controls.CheckStyles.SemiFlat)
                        | DevExpress.XtraEditors.Controls.CheckStyles.FlatCorners)));
            this.cbReadOnly.Properties.RadioGroupIndex = 0;
            this.cbReadOnly.Size = new System.Drawing.Size(99, 20);
            this.cbReadOnly.TabIndex = 87;
            // 
            // edDocumentPassword
            // 
            this.edDocumentPassword.Location = new System.Drawing.Point(18, 84);
            this.edDocumentPassword.Name = "edDocumentPassword";
            this.edDocumentPassword.Properties.MaxLength = 255;
            this.edDocumentPassword.Properties.PasswordChar = '*';
            this.edDocumentPassword.Size = new System.Drawing.Size(166, 20);
            this.edDocumentPassword.TabIndex = 90;
            this.edDocumentPassword.TextChanged += new System.EventHandler(this.edDocumentPassword_TextChanged);
            // 
            // WordRTFDocumentProtection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.printPreviewControl);
            this.Controls.Add(this.sidePanel1);
            this.Name = "WordRTFDocumentProtection";
            this.Size = new System.Drawing.Size(781, 565);
            this.sidePanel1.ResumeLayout(false);
            this.sidePanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edConfirmPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbAllowComments.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbReadOnly.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edDocumentPassword.Properties)).EndInit();
            this.ResumeLayout(false);

        }

    }
}
