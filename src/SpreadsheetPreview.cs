using System.Windows.Forms;
using DevExpress.Spreadsheet;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Control;

namespace DevExpress.Docs.Demos {
    /// <summary>Shows a workbook's printed pages: every sheet, its cells as shown.</summary>
    public class SpreadsheetPreview : UserControl {
        readonly PrintControl printControl = new PrintControl { Dock = DockStyle.Fill };

        public SpreadsheetPreview() {
            printControl.PrintingSystem = new PrintingSystem();
            Controls.Add(printControl);
        }

        public IWorkbook Workbook { get; set; }

        /// <summary>True to draw each cell's borders (the grid) on the pages.</summary>
        public bool CanShowBorders { get; set; }

        /// <summary>Lays the workbook out on pages again, after it or its print options changed.</summary>
        public void UpdatePreview() {
            printControl.PrintingSystem.Document = Workbook?.CreatePages(CanShowBorders);
        }
    }
}
