/*
 * Shows a demo PDF in a read-only viewer and, when the button is clicked, saves an encrypted copy
 * of that document. The constructor fills the algorithm and four permission combo boxes with
 * enum-valued items. The click handler later casts each combo's EditValue back to those enums and
 * combines them with the two passwords into encryption options. The document is loaded again into
 * a separate processor, so the saved copy comes from the demo file, not from the viewer.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using DevExpress.DXperience.Demos;
using DevExpress.Pdf;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraPdfViewer;

namespace DevExpress.Docs.Demos {
    public partial class PdfPasswordProtection : TutorialControlBase {
        # region fields
        /// <summary>
        /// Shared by the constructor and the click handler, so both open the same demo file.
        /// </summary>
        static readonly string path = "PasswordProtection.pdf";
        #endregion fields
        public override bool NoGap { get { return true; } }
        public PdfPasswordProtection() {
            InitializeComponent();
            // Each item's value is the enum that OnProtectButtonClick unboxes from EditValue;
            // storing any other type there would make that cast throw.
            cbAlgorithm.Properties.Items.Add(new ImageComboBoxItem("ARC4", PdfEncryptionAlgorithm.ARC4, 0));
            cbAlgorithm.Properties.Items.Add(new ImageComboBoxItem("128-bit AES", PdfEncryptionAlgorithm.AES128, 0));
            cbAlgorithm.Properties.Items.Add(new ImageComboBoxItem("256-bit AES", PdfEncryptionAlgorithm.AES256, 0));
            // Indexes follow the Add order above, so index 1 selects 128-bit AES; reordering the
            // items changes the default.
            cbAlgorithm.SelectedIndex = 1;
            cbPrinting.Properties.Items.Add(new ImageComboBoxItem("Not allowed", PdfDocumentPrintingPermissions.NotAllowed, 0));
            cbPrinting.Properties.Items.Add(new ImageComboBoxItem("Low quality", PdfDocumentPrintingPermissions.LowQuality, 0));
            cbPrinting.Properties.Items.Add(new ImageComboBoxItem("Allowed", PdfDocumentPrintingPermissions.Allowed, 0));
            // Index 2 is "Allowed" in each permission combo, so every permission starts
            // unrestricted.
            cbPrinting.SelectedIndex = 2;
            cbDataExtraction.Properties.Items.Add(new ImageComboBoxItem("Not allowed", PdfDocumentDataExtractionPermissions.NotAllowed, 0));
            cbDataExtraction.Properties.Items.Add(new ImageComboBoxItem("Accessibility", PdfDocumentDataExtractionPermissions.Accessibility, 0));
            cbDataExtraction.Properties.Items.Add(new ImageComboBoxItem("Allowed", PdfDocumentDataExtractionPermissions.Allowed, 0));
            cbDataExtraction.SelectedIndex = 2;
            cbModifying.Properties.Items.Add(new ImageComboBoxItem("Not allowed", PdfDocumentModificationPermissions.NotAllowed, 0));
            cbModifying.Properties.Items.Add(new ImageComboBoxItem("Document assembling", PdfDocumentModificationPermissions.DocumentAssembling, 0));
            cbModifying.Properties.Items.Add(new ImageComboBoxItem("Allowed", PdfDocumentModificationPermissions.Allowed, 0));
            cbModifying.SelectedIndex = 2;
            cbInteractivity.Properties.Items.Add(new ImageComboBoxItem("Not allowed", PdfDocumentInteractivityPermissions.NotAllowed, 0));
            cbInteractivity.Properties.Items.Add(new ImageComboBoxItem("Form filling and signing", PdfDocumentInteractivityPermissions.FormFillingAndSigning, 0));
            cbInteractivity.Properties.Items.Add(new ImageComboBoxItem("Allowed", PdfDocumentInteractivityPermissions.Allowed, 0));
            cbInteractivity.SelectedIndex = 2;
            // The boolean returned by the load becomes Enabled, so the whole control is disabled
            // when the demo document fails to load.
            Enabled = new PdfViewerFileHelper(pdfViewer).LoadDemoDocument(path);
        }
        void OnProtectButtonClick(object sender, EventArgs e) {
            string ownerPassword = teOwnerPassword.Text;
            string userPassword = teUserPassword.Text;
            // Rejected only when both are empty; if one is empty, it is passed on as an empty
            // string.
            if (string.IsNullOrEmpty(ownerPassword) && string.IsNullOrEmpty(userPassword)) {
                XtraMessageBox.Show(this, "Please specify at least one password to protect the document.", "PDF Password Protection");
                return;
            }
            // The using block disposes the processor once the save call returns, including when
            // the call throws.
            using(PdfDocumentProcessor processor = new PdfDocumentProcessor()) {
                PdfDocumentProcessorFileHelper helper = new PdfDocumentProcessorFileHelper(processor);
                helper.LoadDemoDocument(path);
                PdfEncryptionOptions options = new PdfEncryptionOptions();
                options.OwnerPasswordString = ownerPassword;
                options.UserPasswordString = userPassword;
                // These casts need a selected item; each EditValue holds one of the enum values
                // added in the constructor.
                options.Algorithm = (PdfEncryptionAlgorithm)cbAlgorithm.EditValue;
                options.PrintingPermissions = (PdfDocumentPrintingPermissions)cbPrinting.EditValue;
                options.DataExtractionPermissions = (PdfDocumentDataExtractionPermissions)cbDataExtraction.EditValue;
                options.ModificationPermissions = (PdfDocumentModificationPermissions)cbModifying.EditValue;
                options.InteractivityPermissions = (PdfDocumentInteractivityPermissions)cbInteractivity.EditValue;
                // The encryption options take effect only through these save options; the helper
                // decides where the file is written.
                helper.SaveDocument(new PdfSaveOptions() { EncryptionOptions = options});
            }
        }
    }
}
