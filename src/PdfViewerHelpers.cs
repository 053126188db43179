using System.Windows.Forms;
using DevExpress.XtraPdfViewer;

namespace DevExpress.Docs.Demos {
    public static class PdfViewerHelpers {
        /// <summary>
        /// In the custom cursor modes the viewer leaves the mouse to the module's tool, so the wheel
        /// no longer scrolls by itself; this makes the wheel scroll it there too.
        /// </summary>
        public static void EnableCustomToolMouseNavigation(this PdfViewer viewer) {
            viewer.MouseWheel += (sender, e) => {
                if (viewer.CursorMode == PdfCursorMode.Custom || viewer.CursorMode == PdfCursorMode.CustomTool)
                    viewer.VerticalScrollPosition -= e.Delta * SystemInformation.MouseWheelScrollLines * 40f / 120;
            };
        }
    }
}
