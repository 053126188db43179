// Plain stand-in for the print preview: what the Word modules add to it (a background drawn on each page, and the link's Dispose).
using System;
using System.Drawing;

namespace DevExpress.XtraPrinting {
    public partial class PrintPages {
        /// <summary>
        /// Drawn on each page under its text, one unit per point: a document's watermark. Draw is to call it after
        /// filling the page white (a one-line call the print-preview files do not have yet).
        /// </summary>
        public Action<Graphics> DrawPageBackground { get; set; }
    }
}

namespace DevExpress.XtraPrintingLinks {
    public partial class PrintableComponentLinkBase : IDisposable {
        public void Dispose() => Component = null;
    }
}
