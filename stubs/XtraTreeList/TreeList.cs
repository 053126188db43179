// Replacement for the outside tree list library: a TreeView bound to a list whose rows link to their parents by key.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.Columns {
    public partial class TreeListColumn {
        public string Caption { get; set; }
        public string FieldName { get; set; }
        public string Name { get; set; }
        public int MinWidth { get; set; }
        public int Width { get; set; }
        public bool Visible { get; set; }
        public int VisibleIndex { get; set; } = -1;
    }
}

namespace DevExpress.XtraTreeList.Nodes {
    /// <summary>The node of one row of the data source; node[fieldName] reads that field of the row.</summary>
    public partial class TreeListNode : TreeNode {
        internal TreeListNode(object row) { Row = row; }
        internal object Row { get; }
        public object this[object fieldName] => TypeDescriptor.GetProperties(Row)[(string)fieldName]?.GetValue(Row);
        public TreeListNode ParentNode => Parent as TreeListNode;
    }
}

namespace DevExpress.XtraTreeList {
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus }
    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);
    public partial class FocusedNodeChangedEventArgs : EventArgs {
        public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node) { OldNode = oldNode; Node = node; }
        public TreeListNode OldNode { get; }
        public TreeListNode Node { get; }
    }
    public partial class TreeListHitInfo {
        public TreeListNode Node { get; internal set; }
    }
    public partial class TreeListOptionsBehavior { public bool Editable { get; set; } = true; }
    public partial class TreeListOptionsClipboard { public DefaultBoolean AllowCopy { get; set; } }
    public partial class TreeListOptionsSelection { public bool EnableAppearanceFocusedCell { get; set; } = true; }
    public partial class TreeListOptionsView {
        /// <summary>
        /// These view options are only stored in this stub and change nothing drawn, unlike the
        /// real TreeList, which shows or hides its column headers, grid lines and row indicator by
        /// them.
        /// </summary>
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public bool ShowColumns { get; set; } = true;
        public bool ShowHorzLines { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        public bool ShowVertLines { get; set; } = true;
    }

    /// <summary>
    /// Each row of DataSource is a node; a row whose ParentFieldName value equals another row's KeyFieldName value is
    /// that row's child, the others are roots. The node's text is its row's value of the first visible column.
    /// Binding a list focuses its first node.
    /// </summary>
    public partial class TreeList : TreeView, ISupportInitialize {
        object dataSource;
        TreeListNode focusedNode;
        public TreeList() { HideSelection = false; FullRowSelect = true; Application.Idle += OnIdle; }
        public List<TreeListColumn> Columns { get; } = new List<TreeListColumn>();
        public string KeyFieldName { get; set; }
        public string ParentFieldName { get; set; }
        public new BorderStyles BorderStyle { get => base.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyles.NoBorder : BorderStyles.Default; set => base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.Fixed3D; }
        public int FixedLineWidth { get; set; }
        public int HorzScrollStep { get; set; }
        public int MinWidth { get; set; }
        public int TreeLevelWidth { get => Indent; set => Indent = Math.Max(value, 12); }
        /// <summary>
        /// Editable is only stored here: this stub never edits a value, while the real TreeList
        /// lets the user edit cells in place when it is true.
        /// </summary>
        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public TreeListOptionsClipboard OptionsClipboard { get; } = new TreeListOptionsClipboard();
        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
        public event FocusedNodeChangedEventHandler FocusedNodeChanged;

        public object DataSource {
            get => dataSource;
            set { dataSource = value; Bind(); }
        }
        public TreeListNode FocusedNode {
            get => focusedNode;
            set { SelectedNode = value; if (value == null) SetFocused(null); }
        }
        public void SetFocusedNode(TreeListNode node) => FocusedNode = node;
        public TreeListHitInfo CalcHitInfo(Point point) => new TreeListHitInfo { Node = GetNodeAt(point) as TreeListNode };
        public void BeginInit() { }
        public void EndInit() { }

        void Bind() {
            BeginUpdate();
            Nodes.Clear();
            List<TreeListNode> nodes = ((dataSource as IEnumerable)?.Cast<object>() ?? Enumerable.Empty<object>()).Select(row => new TreeListNode(row)).ToList();
            Dictionary<object, TreeListNode> byKey = new Dictionary<object, TreeListNode>();
            foreach (TreeListNode node in nodes) {
                object key = KeyFieldName == null ? null : node[KeyFieldName];
                if (key != null && !byKey.ContainsKey(key)) byKey[key] = node;
            }
            foreach (TreeListNode node in nodes) {
                object parentKey = ParentFieldName == null ? null : node[ParentFieldName];
                if (parentKey != null && byKey.TryGetValue(parentKey, out TreeListNode parent) && parent != node) parent.Nodes.Add(node);
                else Nodes.Add(node);
            }
            ShowValues(Nodes);
            EndUpdate();
            SetFocused(null);
            if (Nodes.Count > 0) SelectedNode = Nodes[0];
        }
        void ShowValues(TreeNodeCollection nodes) {
            // Each node shows a single text: the row's value of the first visible column, else of
            // the first column, else the row itself. The real TreeList instead shows one cell per
            // visible column.
            TreeListColumn column = Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).FirstOrDefault() ?? Columns.FirstOrDefault();
            foreach (TreeListNode node in nodes) {
                string text = Convert.ToString(column == null ? node.Row : node[column.FieldName]);
                if (node.Text != text) node.Text = text;
                ShowValues(node.Nodes);
            }
        }
        /// <summary>Whenever the program falls idle the nodes show their rows' current values, as a bound list does.</summary>
        void OnIdle(object sender, EventArgs e) => ShowValues(Nodes);
        protected override void Dispose(bool disposing) {
            Application.Idle -= OnIdle;
            base.Dispose(disposing);
        }
        void SetFocused(TreeListNode node) {
            if (node == focusedNode) return;
            TreeListNode old = focusedNode;
            focusedNode = node;
            FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(old, node));
        }
        protected override void OnAfterSelect(TreeViewEventArgs e) {
            base.OnAfterSelect(e);
            SetFocused(e.Node as TreeListNode);
        }
    }
}
