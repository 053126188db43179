// Plain stand-in for the print preview: what the Word modules add to it (a background drawn on each page, and the link's Dispose).
using System;
using System.Drawing;

namespace DevExpress.XtraPrinting {
    public partial class PrintPages {
        /// <summary>Drawn on each page under its text, one unit per point: the watermark of the document that made the pages.</summary>
        public Action<Graphics> DrawPageBackground { get; set; }
        partial void DrawBackground(Graphics graphics) => DrawPageBackground?.Invoke(graphics);
    }
}

namespace DevExpress.XtraPrintingLinks {
    public partial class PrintableComponentLinkBase : IDisposable {
        public void Dispose() => Component = null;
    }
}
