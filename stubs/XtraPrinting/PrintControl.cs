// Plain stand-in for the print preview: a scrolling control that draws the pages of its printing system, and the link that lays a component out on them.
// How a text document is handed over: give the link a component that implements IPrintablePages (its
// CreatePages returns PrintPages.FromParagraphs(...)); CreateDocument puts those pages into the printing
// system, and every PrintControl showing that system redraws them.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraPrinting {
    /// <summary>Holds the pages a link created, for the controls that show them.</summary>
    public partial class PrintingSystem : Component {
        PrintPages document;
        public PrintPages Document {
            get => document;
            set { document = value; DocumentChanged?.Invoke(this, EventArgs.Empty); }
        }
        public event EventHandler DocumentChanged;
    }

    public enum PdfACompatibility { None, PdfA1a, PdfA2a, PdfA3a }
    public enum PdfUACompatibility { None, PdfUA1 }

    public partial class PdfExportOptions {
        public PdfACompatibility PdfACompatibility { get; set; }
        public PdfUACompatibility PdfUACompatibility { get; set; }
        /// <summary>The pages hold no images, so this changes nothing in what is written.</summary>
        public bool ConvertImagesToJpeg { get; set; } = true;
    }
}

namespace DevExpress.XtraPrinting.Control {
    /// <summary>Shows the pages one below the other, each as wide as the control allows.</summary>
    public partial class PrintControl : Panel {
        const int Gap = 12;
        PrintingSystem printingSystem;

        public PrintControl() {
            AutoScroll = true;
            DoubleBuffered = true;
            BackColor = SystemColors.ControlDark;
            ResizeRedraw = true;
        }

        public bool IsMetric { get; set; }

        public PrintingSystem PrintingSystem {
            get => printingSystem;
            set {
                if (printingSystem != null)
                    printingSystem.DocumentChanged -= OnDocumentChanged;
                printingSystem = value;
                if (printingSystem != null)
                    printingSystem.DocumentChanged += OnDocumentChanged;
                OnDocumentChanged(this, EventArgs.Empty);
            }
        }

        PrintPages Pages => printingSystem?.Document;
        float Zoom => Math.Max(0.1f, Math.Min(1.5f, (ClientSize.Width - 2 * Gap) / PrintPages.PageWidth));

        void OnDocumentChanged(object sender, EventArgs e) {
            UpdateScrollSize();
            Invalidate();
        }

        void UpdateScrollSize() {
            int count = Pages?.Pages.Count ?? 0;
            AutoScrollMinSize = new Size(0, (int)(count * (PrintPages.PageHeight * Zoom + Gap)) + Gap);
        }

        protected override void OnResize(EventArgs eventargs) {
            base.OnResize(eventargs);
            UpdateScrollSize();
        }

        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
            if (Pages == null)
                return;
            float zoom = Zoom;
            float left = Math.Max(Gap, (ClientSize.Width - PrintPages.PageWidth * zoom) / 2);
            for (int i = 0; i < Pages.Pages.Count; i++) {
                float top = Gap + i * (PrintPages.PageHeight * zoom + Gap) + AutoScrollPosition.Y;
                if (top > ClientSize.Height || top + PrintPages.PageHeight * zoom < 0)
                    continue;
                var state = e.Graphics.Save();
                e.Graphics.TranslateTransform(left, top);
                e.Graphics.ScaleTransform(zoom, zoom);
                Pages.Draw(e.Graphics, i);
                e.Graphics.Restore(state);
            }
        }
    }
}

namespace DevExpress.XtraPrintingLinks {
    /// <summary>Lays its component out on the pages of the printing system it was made for.</summary>
    public partial class PrintableComponentLinkBase {
        readonly PrintingSystem printingSystem;
        public PrintableComponentLinkBase(PrintingSystem printingSystem) { this.printingSystem = printingSystem; }
        public IPrintablePages Component { get; set; }
        public void CreateDocument() => printingSystem.Document = Component.CreatePages();
    }
}
