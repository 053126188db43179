// Replacement for the outside navigation library: the accordion, on a TreeView whose nodes are its elements.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Svg;
using DevExpress.XtraEditors;

namespace DevExpress.XtraBars.Navigation {
    public enum ElementStyle { Default, Group, Item }
    public enum ScrollBarMode { Default, Simple, Hidden }
    [Flags]
    public enum AccordionControlHitTest { None = 0, Item = 1, Group = 2 }

    /// <summary>Elements and their sub-elements; the accordion shows them as nodes. Any change reshows the accordion.</summary>
    public partial class AccordionControlElementCollection : Collection<AccordionControlElement> {
        readonly AccordionControl control;
        readonly AccordionControlElement parent;
        internal AccordionControlElementCollection(AccordionControl control, AccordionControlElement parent) { this.control = control; this.parent = parent; }
        AccordionControl Owner => control ?? parent.Owner;
        protected override void InsertItem(int index, AccordionControlElement item) {
            item.Parent = parent;
            item.Control = control;
            base.InsertItem(index, item);
            Owner?.RefreshElements();
        }
        public void AddRange(AccordionControlElement[] elements) { foreach (AccordionControlElement element in elements) Add(element); }
    }

    public partial class AccordionElementImageOptions {
        internal AccordionControlElement Element;
        Image image;
        /// <summary>
        /// Kept only: no SVG picture is drawn here, while the library's accordion draws it.
        /// </summary>
        public SvgImage SvgImage { get; set; }
        public Image Image { get => image; set { image = value; Element.Owner?.RefreshElements(); } }
    }

    public partial class AccordionControlElement {
        string text;
        bool visible = true, expanded;
        SuperToolTip superTip;
        public AccordionControlElement() {
            Elements = new AccordionControlElementCollection(null, this);
            ImageOptions = new AccordionElementImageOptions { Element = this };
        }
        internal AccordionControlElement Parent;
        internal AccordionControl Control;
        internal AccordionControl Owner => Control ?? Parent?.Owner;
        internal TreeNode Node;
        public AccordionControlElementCollection Elements { get; }
        public AccordionElementImageOptions ImageOptions { get; }
        public string Name { get; set; }
        public ElementStyle Style { get; set; }
        /// <summary>
        /// Kept only: the tree never shows the container, while the library's accordion shows it
        /// below its expanded item.
        /// </summary>
        public AccordionContentContainer ContentContainer { get; set; }
        public string Text { get => text; set { text = value; if (Node != null) Node.Text = value; } }
        public bool Visible { get => visible; set { if (visible == value) return; visible = value; Owner?.RefreshElements(); } }
        public bool Expanded {
            get => expanded;
            set { expanded = value; if (Node != null && Node.IsExpanded != value) { if (value) Node.Expand(); else Node.Collapse(); } }
        }
        /// <summary>
        /// Shown as a plain node tooltip of the items' texts, one per line, not as the library's
        /// formatted tooltip with a bold title.
        /// </summary>
        public SuperToolTip SuperTip { get => superTip; set { superTip = value; if (Node != null) Node.ToolTipText = value?.ToString(); } }
        internal bool IsGroup => Style == ElementStyle.Group || Style == ElementStyle.Default && Elements.Count > 0;
        public event EventHandler Click;
        internal void RaiseClick() => Click?.Invoke(this, EventArgs.Empty);
    }

    public partial class AccordionContentContainer : XtraUserControl { }

    public partial class AccordionElementBaseViewInfo {
        public AccordionElementBaseViewInfo(AccordionControlElement element) { Element = element; }
        public AccordionControlElement Element { get; }
    }
    public partial class AccordionControlHitInfo {
        public AccordionControlHitTest HitTest { get; internal set; }
        public AccordionElementBaseViewInfo ItemInfo { get; internal set; }
    }

    /// <summary>
    /// Groups are nodes with their items below; a click on a group header opens or closes it, a click on an item
    /// raises the item's Click and, with AllowItemSelection, selects it. Hidden elements have no node.
    /// Images set as Image are shown; SVG images are not drawn here.
    /// </summary>
    public partial class AccordionControl : TreeView, ISupportInitialize {
        bool initializing, pressing, dragged, selectionPending;
        TreeNode pressedNode;
        AccordionControlElement pendingSelection;
        public AccordionControl() {
            Elements = new AccordionControlElementCollection(this, null);
            ShowLines = false;
            ShowRootLines = false;
            FullRowSelect = true;
            HideSelection = false;
            ShowNodeToolTips = true;
            ItemHeight = 24;
        }
        public AccordionControlElementCollection Elements { get; }
        public bool AllowItemSelection { get; set; }
        /// <summary>
        /// Kept only: the tree shows its usual scroll bars whatever the mode, while the library's
        /// accordion changes or hides its scroll bars by this setting.
        /// </summary>
        public ScrollBarMode ScrollBarMode { get; set; }
        /// <summary>
        /// Kept only: no look is taken from it, while in the library a style controller sets the
        /// control's appearance.
        /// </summary>
        public object StyleController { get; set; }
        /// <summary>Set while a press on the accordion is in progress, the selection changes when the press ends.</summary>
        public AccordionControlElement SelectedElement {
            get => SelectedNode?.Tag as AccordionControlElement;
            set {
                if (pressing) { pendingSelection = value; selectionPending = true; }
                else SelectedNode = value?.Node;
            }
        }
        public AccordionControlHitInfo CalcHitInfo(Point point) {
            AccordionControlHitInfo info = new AccordionControlHitInfo();
            if (GetNodeAt(point)?.Tag is AccordionControlElement element) {
                info.HitTest = AccordionControlHitTest.Item | (element.IsGroup ? AccordionControlHitTest.Group : 0);
                info.ItemInfo = new AccordionElementBaseViewInfo(element);
            }
            return info;
        }
        public void BeginInit() { initializing = true; }
        public void EndInit() { initializing = false; RefreshElements(); }

        /// <summary>Rebuilds the nodes from the elements, keeping what is selected.</summary>
        internal void RefreshElements() {
            if (initializing) return;
            AccordionControlElement selected = SelectedElement;
            BeginUpdate();
            Nodes.Clear();
            ImageList images = new ImageList { ImageSize = new Size(16, 16), ColorDepth = ColorDepth.Depth32Bit };
            images.Images.Add(new Bitmap(16, 16));
            AddNodes(Nodes, Elements, images);
            ImageList old = ImageList;
            ImageList = images.Images.Count > 1 ? images : null;
            old?.Dispose();
            if (ImageList == null) images.Dispose();
            SelectedNode = selected?.Node;
            EndUpdate();
        }
        void AddNodes(TreeNodeCollection nodes, IEnumerable<AccordionControlElement> elements, ImageList images) {
            foreach (AccordionControlElement element in elements) {
                element.Node = null;
                if (!element.Visible) continue;
                TreeNode node = new TreeNode(element.Text) { Tag = element, ToolTipText = element.SuperTip?.ToString(), ImageIndex = 0, SelectedImageIndex = 0 };
                if (element.IsGroup) node.NodeFont = new Font(Font, FontStyle.Bold);
                if (element.ImageOptions.Image != null) {
                    images.Images.Add(element.ImageOptions.Image);
                    node.ImageIndex = node.SelectedImageIndex = images.Images.Count - 1;
                }
                nodes.Add(node);
                element.Node = node;
                AddNodes(node.Nodes, element.Elements, images);
                if (element.Expanded) node.Expand();
            }
        }
        protected override void OnAfterExpand(TreeViewEventArgs e) { if (e.Node.Tag is AccordionControlElement element) element.Expanded = true; base.OnAfterExpand(e); }
        protected override void OnAfterCollapse(TreeViewEventArgs e) { if (e.Node.Tag is AccordionControlElement element) element.Expanded = false; base.OnAfterCollapse(e); }
        protected override void OnBeforeSelect(TreeViewCancelEventArgs e) {
            // Only items can be selected, and only when the accordion allows it; clearing the selection always works.
            if (e.Node != null && (!AllowItemSelection || ((AccordionControlElement)e.Node.Tag).IsGroup)) e.Cancel = true;
            base.OnBeforeSelect(e);
        }
        protected override void OnMouseDown(MouseEventArgs e) {
            pressedNode = GetNodeAt(e.Location);
            pressing = true;
            dragged = false;
            base.OnMouseDown(e);
            // A drag started by a MouseDown handler ends with the button's release, which the tree never sees (a quick
            // click's release may end the drag before it raises QueryContinueDrag); released within the drag size of
            // the press, it was a click.
            if (!dragged && MouseButtons.HasFlag(MouseButtons.Left)) return;
            EndPress(e);
            Size drag = SystemInformation.DragSize;
            if (new Rectangle(e.X - drag.Width / 2, e.Y - drag.Height / 2, drag.Width, drag.Height).Contains(PointToClient(MousePosition))) Clicked(e);
        }
        protected override void OnQueryContinueDrag(QueryContinueDragEventArgs e) {
            dragged = true;
            base.OnQueryContinueDrag(e);
        }
        protected override void OnMouseUp(MouseEventArgs e) {
            if (!pressing) { base.OnMouseUp(e); return; }
            EndPress(e);
            Clicked(e);
        }
        void Clicked(MouseEventArgs e) {
            TreeNode node = GetNodeAt(e.Location);
            if (e.Button != MouseButtons.Left || node == null || node != pressedNode) return;
            AccordionControlElement element = (AccordionControlElement)node.Tag;
            if (element.IsGroup) node.Toggle();
            element.RaiseClick();
        }
        void EndPress(MouseEventArgs e) {
            pressing = false;
            base.OnMouseUp(e);
            if (selectionPending) {
                selectionPending = false;
                SelectedNode = pendingSelection?.Node;
            }
        }
    }
}
