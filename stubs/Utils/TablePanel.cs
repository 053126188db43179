// Replacement for the outside layout library: the table panel, on a TableLayoutPanel.
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.Utils.Layout {
    public enum TablePanelEntityStyle { AutoSize, Absolute, Relative }

    public partial class TablePanelColumn {
        public TablePanelColumn(TablePanelEntityStyle style, float width) { Style = style; Width = width; }
        public TablePanelEntityStyle Style { get; set; }
        public float Width { get; set; }
    }
    public partial class TablePanelRow {
        public TablePanelRow(TablePanelEntityStyle style, float height) { Style = style; Height = height; }
        public TablePanelEntityStyle Style { get; set; }
        public float Height { get; set; }
    }

    /// <summary>Columns or rows of a table panel; each one added becomes a column or row style of the panel.</summary>
    public partial class TablePanelEntityCollection<T> : Collection<T> {
        readonly System.Action<T> added;
        internal TablePanelEntityCollection(System.Action<T> added) { this.added = added; }
        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); added(item); }
        public void AddRange(T[] items) { foreach (T item in items) Add(item); }
    }

    public partial class TablePanel : TableLayoutPanel, ISupportInitialize {
        public TablePanel() {
            Columns = new TablePanelEntityCollection<TablePanelColumn>(column => {
                ColumnStyles.Add(new ColumnStyle(SizeType(column.Style), column.Width));
                ColumnCount = Columns.Count;
            });
            Rows = new TablePanelEntityCollection<TablePanelRow>(row => {
                RowStyles.Add(new RowStyle(SizeType(row.Style), row.Height));
                RowCount = Rows.Count;
            });
        }
        public TablePanelEntityCollection<TablePanelColumn> Columns { get; }
        public TablePanelEntityCollection<TablePanelRow> Rows { get; }
        static SizeType SizeType(TablePanelEntityStyle style) =>
            style == TablePanelEntityStyle.Absolute ? System.Windows.Forms.SizeType.Absolute :
            style == TablePanelEntityStyle.Relative ? System.Windows.Forms.SizeType.Percent : System.Windows.Forms.SizeType.AutoSize;
        public void BeginInit() { }
        /// <summary>
        /// A row grows to fit a control that needs more than its height; when no row is relative,
        /// an empty last row takes the space left, so the rows keep their heights.
        /// </summary>
        public void EndInit() {
            if (Rows.Count > 0 && Rows.All(r => r.Style != TablePanelEntityStyle.Relative)) {
                RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Percent, 100));
                RowCount = RowStyles.Count;
            }
            foreach (Control control in Controls) {
                int row = GetRow(control);
                if (row >= 0 && row < RowStyles.Count && RowStyles[row].SizeType == System.Windows.Forms.SizeType.Absolute
                    && control.Height + control.Margin.Vertical > RowStyles[row].Height)
                    RowStyles[row].SizeType = System.Windows.Forms.SizeType.AutoSize;
            }
        }
    }
}
