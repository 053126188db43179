using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraRichEdit;

namespace DevExpress.Docs.Demos {
    /// <summary>Shows a document server's load errors as a message instead of letting them end the program.</summary>
    public class RichEditDemoExceptionsHandler {
        readonly RichEditDocumentServer server;
        public RichEditDemoExceptionsHandler(RichEditDocumentServer server) { this.server = server; }

        public void Install() {
            server.UnhandledException += OnUnhandledException;
        }
        void OnUnhandledException(object sender, RichEditUnhandledExceptionEventArgs e) {
            XtraMessageBox.Show(e.Exception.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            e.Handled = true;
        }
    }
}
