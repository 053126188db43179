/*
 * Loads the file named in the path box into a rich edit document server, shows it in the print
 * preview, and exports it to PDF at the conformance level named by the clicked button's caption.
 * The constructor must create the printing system and link before the first load, because loading
 * attaches the server to the link and rebuilds the preview. The server is created on the first
 * load and reused, so an export always writes the most recently loaded document. The PDF is
 * written to the chosen folder under the source file's name.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DevExpress.DXperience.Demos;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrintingLinks;
using DevExpress.XtraRichEdit;

namespace DevExpress.Docs.Demos {
    public partial class WordRTFAccessiblePDF : TutorialControlBase {

        /// <summary>
        /// Each description is followed by its pipe-separated pattern; the first entry lists every
        /// supported extension at once.
        /// </summary>
        const string openFileDialogFilter = "All Supported Files (*.rtf;*.doc;*.docx;*.html;*.mht;*.txt;*.xml;*.odt;*.epub)" +
            "|*.rtf;*.doc;*.docx;*.html;*.mht;*.txt;*.xml;*.odt;*.epub" +
            "|Word Documents (*.docx)|*.docx" +
            "|Word 97-2003 Documents (*.doc)|*.doc" +
            "|Rich Text Format (*.rtf)|*.rtf" +
            "|HTML Files (*.html)|*.html" +
            "|MHT Files (*.mht)|*.mht" +
            "|Text Files (*.txt)|*.txt"+
            "|XML Files (*.xml)|*.xml"+
            "|OpenDocument Text (*.odt)|*.odt"+
            "|Electronic Publication (*.epub)|*.epub"+
            "|All files (*.*)|*.*";

        PrintableComponentLinkBase link;
        RichEditDocumentServer documentServer;

        public WordRTFAccessiblePDF()
        {
            InitializeComponent();
            // The link below is bound to this printing system, so it has to exist first.
            printPreviewControl.PrintingSystem = new PrintingSystem();
            link = new PrintableComponentLinkBase(printPreviewControl.PrintingSystem);
            edtFilePath.Text = DemoUtils.GetRelativePath("Scientific.docx");
            edtSaveTo.Text = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            LoadDocument();
        }

        void btnExport_Click(object sender, System.EventArgs e) {

            // The lowercased caption picks the standard, e.g. "PDF/A-2a" becomes "pdf/a-2a" and
            // selects PdfA2a; a caption matching no branch leaves the options at their defaults.
            string type = ((DevExpress.XtraEditors.SimpleButton)sender).Text.ToLower();
            string path = edtFilePath.Text;
            string documentName = Path.GetFileNameWithoutExtension(path);
            // For example, C:\docs\Scientific.docx with folder D:\out gives D:\out\Scientific,
            // then D:\out\Scientific.pdf.
            string savePath = Path.Combine(edtSaveTo.Text, documentName);
            string resultPdfFile = savePath + ".pdf";
            PdfExportOptions options = new PdfExportOptions();
            if (type == "pdf/a-1a") {
                options.PdfACompatibility = PdfACompatibility.PdfA1a;
            } else if (type == "pdf/a-2a") {
                options.PdfACompatibility = PdfACompatibility.PdfA2a;
            } else if (type == "pdf/a-3a") {
                options.PdfACompatibility = PdfACompatibility.PdfA3a;
            } else if (type == "pdf/ua") {
                options.PdfUACompatibility = PdfUACompatibility.PdfUA1;
            }
            // FileMode.Create overwrites an earlier export with the same name.
            using (FileStream stream = new FileStream(resultPdfFile, FileMode.Create, FileAccess.Write, FileShare.Read)) {
                documentServer.ExportToPdf(stream, options);
            }
            if(!string.IsNullOrEmpty(resultPdfFile))
                DemoUtils.PreviewDocument(resultPdfFile);
        }

        void LoadDocument() {
            // The server and its exception handler are set up only once and reused by later loads.
            if (documentServer == null) {
                documentServer = new RichEditDocumentServer();
                new RichEditDemoExceptionsHandler(documentServer).Install();
            }
            string filePath = edtFilePath.Text;
            documentServer.LoadDocument(filePath);
            // Reassigning the component and calling CreateDocument rebuilds the preview for the
            // new content.
            link.Component = documentServer;
            link.CreateDocument();
        }
        void edtFilePath_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            ChooseFileToOpen(string.Empty);
        }
        void ChooseFileToOpen(string initialPath)
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Filter = openFileDialogFilter;
                // With an empty path the dialog opens in its default folder.
                if (!String.IsNullOrEmpty(initialPath)) 
                    openFileDialog.InitialDirectory = initialPath;
                // Cancelling leaves the path box and the loaded document unchanged.
                if (openFileDialog.ShowDialog() != DialogResult.OK)
                    return;

                edtFilePath.Text = openFileDialog.FileName;
                LoadDocument();
            }
        }
        void edtFilePath_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
                return;
            // An existing file loads at once; otherwise the dialog opens with the typed text as
            // its starting folder.
            if (File.Exists(edtFilePath.Text))
            {
                LoadDocument();
                return;
            }
            ChooseFileToOpen(edtFilePath.Text);
        }
        void ChooseFolderToSave() {
            using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog()) {
                if (folderBrowserDialog.ShowDialog() != DialogResult.OK)
                    return;

                // Only the text changes; the export reads it when a button is clicked.
                edtSaveTo.Text = folderBrowserDialog.SelectedPath;
            }
        }
        void edtSaveTo_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e) {
            ChooseFolderToSave();
        }
    }
}
