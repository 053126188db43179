// Replacement for the outside PDF viewer library: the viewer's Save As command and its menu manager setting.
using DevExpress.Utils.Commands;

namespace DevExpress.Utils.Commands {
    /// <summary>A user action that code can run.</summary>
    public abstract partial class Command {
        public abstract void Execute();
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
