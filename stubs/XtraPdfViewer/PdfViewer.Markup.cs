// Replacement for the outside PDF viewer library: the viewer's Save As command and its menu manager setting.
using DevExpress.Utils.Commands;
using DevExpress.XtraBars;

namespace DevExpress.XtraPdfViewer {
    public partial class PdfViewer {
        /// <summary>The bar manager whose menus the viewer would use; the stand-in viewer shows no menus of its own.</summary>
        public BarManager MenuManager { get; set; }
    }
}

namespace DevExpress.XtraPdfViewer.Commands {
    /// <summary>Asks for a path and saves the viewer's document there.</summary>
    public partial class PdfSaveAsFileCommand : Command {
        readonly PdfViewer viewer;
        public PdfSaveAsFileCommand(PdfViewer viewer) {
            this.viewer = viewer;
        }
        public override void Execute() {
            viewer.SaveDocument();
        }
    }
}
