/*
 * Loads a sample workbook, recalculates it, shows it in a preview, and saves copies protected by a
 * password and an encryption type chosen in the top panel. The encryption combo is filled with
 * EncryptionType names, and on save the selected name is parsed back into the enum, so the items
 * and that parse must stay in step. Encryption settings are written onto the shared workbook just
 * before each save and stay on it afterwards.
 */
using System;
using System.Windows.Forms;
using DevExpress.Spreadsheet;
using DevExpress.XtraEditors;
using DevExpress.DXperience.Demos;

namespace DevExpress.Docs.Demos {
    public class SpreadsheetDocumentEncryption : TutorialControlBase {
        /// <summary>
        /// Loaded once in the constructor. Every save writes this instance, and it is disposed with
        /// the control.
        /// </summary>
        readonly Workbook workbook;

        System.ComponentModel.IContainer components;
        SidePanel sidePanel1;
        LabelControl lblPasswordToOpen;
        LabelControl lblEncryptionType;
        TextEdit edPasswordToOpen;
        ComboBoxEdit edEncryptionType;
        protected SimpleButton btnSaveAs;
        SpreadsheetPreview spreadsheetPreview1;
        
        public SpreadsheetDocumentEncryption() {
            InitializeComponent();
            InitializeEncryptionOptions();
            this.workbook = new Workbook();
            this.workbook.LoadDocument(DemoUtils.GetRelativePath("ProfitAndLoss.xlsx"));
            // Recalculates before the first preview so formula cells show computed values.
            this.workbook.CalculateFull();
            this.RefreshPreview();
        }

        void InitializeEncryptionOptions() {
            this.edPasswordToOpen.Text = "test";
            // Each item is an enum name that SaveAs_Click parses back. AES256 is preselected.
            foreach (EncryptionType encryption in EnumHelper.GetValues<EncryptionType>())
                this.edEncryptionType.Properties.Items.Add(encryption.ToString());
            this.edEncryptionType.SelectedItem = EncryptionType.AES256.ToString();

        }
        void RefreshPreview() {
            this.spreadsheetPreview1.Workbook = this.workbook;
            this.spreadsheetPreview1.CanShowBorders = true;
            this.spreadsheetPreview1.UpdatePreview();
        }
        const string saveFileDialogFilter = "Excel Workbook (*.xlsx)|*.xlsx|" +
            "Excel Macro-Enabled Workbook (*.xlsm)|*.xlsm|" +
            "Excel Binary Workbook (*.xlsb)|*.xlsb|" +
            "Excel 97-2003 Workbook (*.xls)|*.xls";
        void SaveAs_Click(object sender, EventArgs e) {
            // Nothing is saved when the returned name is null or empty.
            string fileName = SpreadsheetTutorialControl.GetSaveFileName(saveFileDialogFilter, "Document");
            if (!String.IsNullOrEmpty(fileName)) {
                try {
                    this.workbook.DocumentSettings.Encryption.Password = this.edPasswordToOpen.Text;
                    // Typing in the combo is disabled, so its text is one of the enum names added
                    // in InitializeEncryptionOptions and Enum.Parse can match it.
                    this.workbook.DocumentSettings.Encryption.Type = (EncryptionType)Enum.Parse(typeof(EncryptionType), this.edEncryptionType.Text);
                    this.workbook.SaveDocument(fileName);
                    SpreadsheetTutorialControl.ShowFile(fileName, this);
                } catch (Exception error) {
                    XtraMessageBox.Show(error.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            if (disposing)
                workbook.Dispose();
            base.Dispose(disposing);
        }

        void InitializeComponent() {
            this.sidePanel1 = new SidePanel();
            this.btnSaveAs = new SimpleButton();
            this.lblPasswordToOpen = new LabelControl();
            this.lblEncryptionType = new LabelControl();
            this.edPasswordToOpen = new TextEdit();
            this.edEncryptionType = new ComboBoxEdit();
            this.spreadsheetPreview1 = new SpreadsheetPreview();
            this.sidePanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edPasswordToOpen.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edEncryptionType.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // sidePanel1
            // 
            this.sidePanel1.AllowResize = false;
            this.sidePanel1.Controls.Add(this.btnSaveAs);
            this.sidePanel1.Controls.Add(this.lblPasswordToOpen);
            this.sidePanel1.Controls.Add(this.lblEncryptionType);
            this.sidePanel1.Controls.Add(this.edPasswordToOpen);
            this.sidePanel1.Controls.Add(this.edEncryptionType);
            this.sidePanel1.Dock = DockStyle.Top;
            this.sidePanel1.Location = new System.Drawing.Point(0, 0);
            this.sidePanel1.Name = "sidePanel1";
            this.sidePanel1.Size = new System.Drawing.Size(784, 53);
            this.sidePanel1.TabIndex = 35;
            this.sidePanel1.Text = "sidePanel1";
            // 
            // btnSaveAs
            // 
            this.btnSaveAs.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnSaveAs.Location = new System.Drawing.Point(671, 15);
            this.btnSaveAs.Name = "btnSaveAs";
            this.btnSaveAs.Size = new System.Drawing.Size(98, 23);
            this.btnSaveAs.TabIndex = 40;
            this.btnSaveAs.Text = "Save As...";
            this.btnSaveAs.Click += new EventHandler(this.SaveAs_Click);
            // 
            // lblPasswordToOpen
            // 
            this.lblPasswordToOpen.Location = new System.Drawing.Point(16, 19);
            this.lblPasswordToOpen.Name = "lblPasswordToOpen";
            this.lblPasswordToOpen.Size = new System.Drawing.Size(92, 13);
            this.lblPasswordToOpen.TabIndex = 35;
            this.lblPasswordToOpen.Text = "Password to Open:";
            // 
            // lblEncryptionType
            // 
            this.lblEncryptionType.Location = new System.Drawing.Point(248, 19);
            this.lblEncryptionType.Name = "lblEncryptionType";
            this.lblEncryptionType.Size = new System.Drawing.Size(82, 13);
            this.lblEncryptionType.TabIndex = 36;
            this.lblEncryptionType.Text = "Encryption Type:";
            // 
            // edPasswordToOpen
            // 
            this.edPasswordToOpen.Location = new System.Drawing.Point(131, 16);
            this.edPasswordToOpen.Name = "edPasswordToOpen";
            this.edPasswordToOpen.Properties.MaxLength = 255;
            this.edPasswordToOpen.Size = new System.Drawing.Size(93, 20);
            this.edPasswordToOpen.TabIndex = 37;
            // 
            // edEncryptionType
            // 
            this.edEncryptionType.Location = new System.Drawing.Point(338, 16);
            this.edEncryptionType.Name = "edEncryptionType";
            this.edEncryptionType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.edEncryptionType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.edEncryptionType.Size = new System.Drawing.Size(120, 20);
            this.edEncryptionType.TabIndex = 38;
            // 
            // spreadsheetPreview1
            // 
            this.spreadsheetPreview1.CanShowBorders = false;
            this.spreadsheetPreview1.Dock = DockStyle.Fill;
            this.spreadsheetPreview1.Location = new System.Drawing.Point(0, 53);
            this.spreadsheetPreview1.Name = "spreadsheetPreview1";
            this.spreadsheetPreview1.Size = new System.Drawing.Size(784, 379);
            this.spreadsheetPreview1.TabIndex = 36;
            this.spreadsheetPreview1.Workbook = null;
            // 
            // SpreadsheetDocumentEncryption
            // 
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.spreadsheetPreview1);
            this.Controls.Add(this.sidePanel1);
            this.Name = "SpreadsheetDocumentEncryption";
            this.sidePanel1.ResumeLayout(false);
            this.sidePanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edPasswordToOpen.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edEncryptionType.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
