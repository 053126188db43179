/*
 * Shows a print preview of a sample Word document and saves an encrypted copy of it. The
 * constructor loads the file into a long-lived RichEditDocumentServer, which feeds the preview
 * through a printable link. It also fills the password box and the encryption-type list. On save,
 * a second server reloads the same file, applies the typed password and chosen type, and writes
 * the file in the format that matches its extension, so the previewed document is left untouched.
 * Dispose releases the server, the link and the printing system.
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
    public class WordRTFDocumentEncryption : DevExpress.DXperience.Demos.TutorialControlBase {
        private const string saveFileDialogFilter = "Word Documents (*.docx)|*.docx|Word 97-2003 Documents (*.doc)|*.doc";

        PrintableComponentLinkBase link;
        RichEditDocumentServer documentServer;
        string pathToFile = DemoUtils.GetRelativePath("DocumentForProtection.docx");
        Dictionary<string, DocumentFormat> fileExtensionToFormat = new Dictionary<string, DocumentFormat>();

        public WordRTFDocumentEncryption() {
            InitializeComponent();
            // Fills the extension map used by the save; an extension missing from it only leads to
            // the OpenXml fallback.
            InitializeFileExtensionToFormat();
            documentServer = new RichEditDocumentServer();

            // The printing system has to exist before the link is built on it, and LoadDocument
            // has to run before CreateDocument renders the server's content into the preview.
            printPreviewControl.PrintingSystem = new PrintingSystem();
            link = new PrintableComponentLinkBase(printPreviewControl.PrintingSystem);

            documentServer.LoadDocument(pathToFile);
            link.Component = documentServer;
            link.CreateDocument();
            InitializeEncryptionOptions();
        }

        void InitializeEncryptionOptions() {
            edPasswordToOpen.Text = "test";
            // Adds every EncryptionType member by name, so the selected text can be turned back
            // into the enum with Enum.Parse on save.
            foreach (EncryptionType encryptionType in DevExpress.DXperience.Demos.EnumHelper.GetValues<EncryptionType>()) {
                edEncryptionType.Properties.Items.Add(encryptionType.ToString());
            }
            edEncryptionType.SelectedItem = EncryptionType.Strong.ToString();
        }
        private void btnSave_Click(object sender, EventArgs e) {
            using (SaveFileDialog dialog = new SaveFileDialog()) {
                dialog.Filter = saveFileDialogFilter;
                dialog.FileName = "EncryptedDocument.docx";
                if (dialog.ShowDialog() == DialogResult.OK) {
                    EncryptedAndSaveDocument(dialog.FileName);
                }
            }
        }
        /// <summary>
        /// Works on its own server loaded from pathToFile, so each save starts from the file on
        /// disk and never from settings of an earlier save. Any exception from loading, parsing the
        /// type or saving is shown in a message box, and the preview step is skipped.
        /// </summary>
        void EncryptedAndSaveDocument(string filePath) {
            try {
                using (RichEditDocumentServer documentServer = new RichEditDocumentServer()) {
                    documentServer.LoadDocument(pathToFile);
                    documentServer.Document.Encryption.Password = edPasswordToOpen.Text;
                    // The combo's text editor is disabled, so its text is one of the names added
                    // in InitializeEncryptionOptions; an empty or unknown name makes Enum.Parse
                    // throw into the catch.
                    documentServer.Document.Encryption.Type = (EncryptionType)Enum.Parse(typeof(EncryptionType), edEncryptionType.Text);
                    string extension = System.IO.Path.GetExtension(filePath);
                    DocumentFormat format;
                    // The lookup uses the dictionary's default exact-match comparer: "x.doc" maps
                    // to Doc, while ".DOCX", ".rtf" or no extension fall back to OpenXml.
                    if (!fileExtensionToFormat.TryGetValue(extension, out format)) format = DocumentFormat.OpenXml;
                    documentServer.SaveDocument(filePath, format);
                }
                // Reached only when the save returned without an exception.
                DemoUtils.PreviewDocument(filePath);
            } catch (Exception ex) {
            XtraMessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        void InitializeFileExtensionToFormat() {
            fileExtensionToFormat.Add(".doc", DocumentFormat.Doc);
            fileExtensionToFormat.Add(".docx", DocumentFormat.OpenXml);
        }
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null)
                    components.Dispose();
                if (documentServer != null)
                    documentServer.Dispose();
                if (link != null)
                    link.Dispose();   
                // Disposed after the link that was built on it.
                printPreviewControl.PrintingSystem.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraPrinting.Control.PrintControl printPreviewControl;
        private DevExpress.XtraEditors.SidePanel sidePanel1;
        private DevExpress.XtraEditors.SimpleButton btnSave;
        private DevExpress.XtraEditors.LabelControl lblPassword;
        private DevExpress.XtraEditors.LabelControl lblEncryptionType;
        private DevExpress.XtraEditors.TextEdit edPasswordToOpen;
        private DevExpress.XtraEditors.ComboBoxEdit edEncryptionType;

        private void InitializeComponent() {
            this.printPreviewControl = new DevExpress.XtraPrinting.Control.PrintControl();
            this.sidePanel1 = new DevExpress.XtraEditors.SidePanel();
            this.btnSave = new DevExpress.XtraEditors.SimpleButton();
            this.lblPassword = new DevExpress.XtraEditors.LabelControl();
            this.lblEncryptionType = new DevExpress.XtraEditors.LabelControl();
            this.edPasswordToOpen = new DevExpress.XtraEditors.TextEdit();
            this.edEncryptionType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.sidePanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edPasswordToOpen.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edEncryptionType.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // printPreviewControl
            // 
            this.printPreviewControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.printPreviewControl.IsMetric = false;
            this.printPreviewControl.Location = new System.Drawing.Point(0, 53);
            this.printPreviewControl.Margin = new System.Windows.Forms.Padding(0);
            this.printPreviewControl.Name = "printPreviewControl";
            this.printPreviewControl.Size = new System.Drawing.Size(784, 379);
            this.printPreviewControl.TabIndex = 34;
            // 
            // sidePanel1
            // 
            this.sidePanel1.AllowResize = false;
            this.sidePanel1.Controls.Add(this.btnSave);
            this.sidePanel1.Controls.Add(this.lblPassword);
            this.sidePanel1.Controls.Add(this.lblEncryptionType);
            this.sidePanel1.Controls.Add(this.edPasswordToOpen);
            this.sidePanel1.Controls.Add(this.edEncryptionType);
            this.sidePanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.sidePanel1.Location = new System.Drawing.Point(0, 0);
            this.sidePanel1.Name = "sidePanel1";
            this.sidePanel1.Size = new System.Drawing.Size(784, 53);
            this.sidePanel1.TabIndex = 53;
            this.sidePanel1.Text = "sidePanel1";
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(668, 14);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(98, 23);
            this.btnSave.TabIndex = 61;
            this.btnSave.Text = "Save As...";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lblPassword
            // 
            this.lblPassword.Location = new System.Drawing.Point(18, 19);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(50, 13);
            this.lblPassword.TabIndex = 57;
            this.lblPassword.Text = "Password:";
            // 
            // lblEncryptionType
            // 
            this.lblEncryptionType.Location = new System.Drawing.Point(201, 19);
            this.lblEncryptionType.Name = "lblEncryptionType";
            this.lblEncryptionType.Size = new System.Drawing.Size(82, 13);
            this.lblEncryptionType.TabIndex = 58;
            this.lblEncryptionType.Text = "Encryption Type:";
            // 
            // edPasswordToOpen
            // 
            this.edPasswordToOpen.Location = new System.Drawing.Point(87, 16);
            this.edPasswordToOpen.Name = "edPasswordToOpen";
            this.edPasswordToOpen.Properties.MaxLength = 255;
            this.edPasswordToOpen.Size = new System.Drawing.Size(93, 20);
            this.edPasswordToOpen.TabIndex = 59;
            // 
            // edEncryptionType
            // 
            this.edEncryptionType.Location = new System.Drawing.Point(289, 16);
            this.edEncryptionType.Name = "edEncryptionType";
            this.edEncryptionType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.edEncryptionType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.edEncryptionType.Size = new System.Drawing.Size(120, 20);
            this.edEncryptionType.TabIndex = 60;
            // 
            // WordRTFDocumentEncryption
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.printPreviewControl);
            this.Controls.Add(this.sidePanel1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "WordRTFDocumentEncryption";
            this.sidePanel1.ResumeLayout(false);
            this.sidePanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edPasswordToOpen.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edEncryptionType.Properties)).EndInit();
            this.ResumeLayout(false);

        }

    }
}
