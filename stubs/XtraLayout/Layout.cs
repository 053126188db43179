// Replacement for the outside layout library: a panel that places each item's control where the item says.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraLayout {
    public partial class BaseLayoutItem : Component, ISupportInitialize {
        public string Name { get; set; }
        public Point Location { get; set; }
        public Size Size { get; set; }
        /// <summary>
        /// This is only stored and no caption is drawn for any item, whereas the toolkit shows an
        /// item's text beside its control when TextVisible is true.
        /// </summary>
        public bool TextVisible { get; set; } = true;
        internal Rectangle Bounds => new Rectangle(Location, Size);
        public void BeginInit() { }
        public void EndInit() { }
    }
    public partial class LayoutControlItem : BaseLayoutItem {
        public Control Control { get; set; }
        public Size TextSize { get; set; }
    }
    /// <summary>A bar between items; dragging it moves the items' shared edge.</summary>
    public partial class SplitterItem : BaseLayoutItem {
        /// <summary>
        /// This is only stored, and the bar is never painted, so a splitter shows only as a change
        /// of cursor over its place, where the toolkit draws the bar.
        /// </summary>
        public bool AllowHotTrack { get; set; }
        public DefaultBoolean ShowSplitGlyph { get; set; }
        internal bool IsHorizontal => Size.Width >= Size.Height;
    }
    public partial class LayoutControlGroup : BaseLayoutItem {
        public List<BaseLayoutItem> Items { get; } = new List<BaseLayoutItem>();
        public DefaultBoolean EnableIndentsWithoutBorders { get; set; }
        public bool GroupBordersVisible { get; set; }
    }
    public partial class OptionsCustomizationForm {
        public Rectangle DesignTimeCustomizationFormPositionAndSize { get; set; }
    }

    /// <summary>
    /// Lays the root group's items out in the control: the items' extent grows or shrinks with the control
    /// (splitters keep their thickness, the rest scales), inside an indent of 10 pixels, each control 2 pixels
    /// inside its item. Dragging a splitter resizes the items on both sides of it.
    /// </summary>
    public partial class LayoutControl : Panel, ISupportInitialize {
        const int Indent = 10, ItemPadding = 2;
        SplitterItem draggedSplitter;
        int dragStart;
        public LayoutControlGroup Root { get; set; }
        public OptionsCustomizationForm OptionsCustomizationForm { get; } = new OptionsCustomizationForm();
        public void BeginInit() { }
        public void EndInit() { PerformLayout(); }

        /// <summary>
        /// Only the root group's direct items are placed; the items of a nested LayoutControlGroup
        /// are not laid out, unlike the toolkit, which arranges groups within groups.
        /// </summary>
        IEnumerable<BaseLayoutItem> Items => Root?.Items ?? Enumerable.Empty<BaseLayoutItem>();

        /// <summary>Maps an item coordinate on one axis to the control: splitter spans keep their length, the rest scales.</summary>
        Func<int, int> AxisMap(bool vertical) {
            int Start(Rectangle r) => vertical ? r.Top : r.Left;
            int End(Rectangle r) => vertical ? r.Bottom : r.Right;
            List<BaseLayoutItem> items = Items.ToList();
            int extent = items.Count == 0 ? 0 : items.Max(item => End(item.Bounds));
            int available = (vertical ? ClientSize.Height : ClientSize.Width) - 2 * Indent;
            List<SplitterItem> fixedSpans = items.OfType<SplitterItem>().Where(s => s.IsHorizontal == vertical).ToList();
            int fixedLength = fixedSpans.Sum(s => End(s.Bounds) - Start(s.Bounds));
            double scale = extent > fixedLength ? Math.Max(0, available - fixedLength) / (double)(extent - fixedLength) : 1;
            return v => {
                double mapped = v;
                foreach (SplitterItem s in fixedSpans)
                    mapped -= Math.Max(0, Math.Min(v, End(s.Bounds)) - Start(s.Bounds));
                mapped *= scale;
                foreach (SplitterItem s in fixedSpans)
                    mapped += Math.Max(0, Math.Min(v, End(s.Bounds)) - Start(s.Bounds));
                return Indent + (int)Math.Round(mapped);
            };
        }
        Rectangle MapBounds(BaseLayoutItem item, Func<int, int> x, Func<int, int> y) {
            Rectangle r = item.Bounds;
            return Rectangle.FromLTRB(x(r.Left), y(r.Top), x(r.Right), y(r.Bottom));
        }
        protected override void OnLayout(LayoutEventArgs e) {
            Func<int, int> x = AxisMap(false), y = AxisMap(true);
            foreach (LayoutControlItem item in Items.OfType<LayoutControlItem>()) {
                if (item.Control == null) continue;
                if (item.Control.Dock != DockStyle.None) item.Control.Dock = DockStyle.None;
                Rectangle r = MapBounds(item, x, y);
                r.Inflate(-ItemPadding, -ItemPadding);
                item.Control.Bounds = r;
            }
            base.OnLayout(e);
        }
        protected override void OnResize(EventArgs e) { base.OnResize(e); PerformLayout(); }

        SplitterItem SplitterAt(Point point) {
            Func<int, int> x = AxisMap(false), y = AxisMap(true);
            return Items.OfType<SplitterItem>().FirstOrDefault(s => MapBounds(s, x, y).Contains(point));
        }
        protected override void OnMouseMove(MouseEventArgs e) {
            base.OnMouseMove(e);
            if (draggedSplitter == null) {
                SplitterItem splitter = SplitterAt(e.Location);
                Cursor = splitter == null ? Cursors.Default : splitter.IsHorizontal ? Cursors.HSplit : Cursors.VSplit;
                return;
            }
            bool vertical = draggedSplitter.IsHorizontal;
            int position = vertical ? e.Y : e.X;
            Func<int, int> map = AxisMap(vertical);
            // Moves the splitter by whole item units until its mapped place is under the pointer.
            int delta = 0, start = vertical ? draggedSplitter.Location.Y : draggedSplitter.Location.X;
            while (map(start + delta) < position - dragStart && CanMove(delta + 1)) delta++;
            while (map(start + delta) > position - dragStart && CanMove(delta - 1)) delta--;
            if (delta != 0) { MoveSplitter(delta); PerformLayout(); }
        }
        protected override void OnMouseDown(MouseEventArgs e) {
            base.OnMouseDown(e);
            draggedSplitter = e.Button == MouseButtons.Left ? SplitterAt(e.Location) : null;
            if (draggedSplitter != null) {
                Func<int, int> map = AxisMap(draggedSplitter.IsHorizontal);
                dragStart = draggedSplitter.IsHorizontal ? e.Y - map(draggedSplitter.Location.Y) : e.X - map(draggedSplitter.Location.X);
            }
        }
        protected override void OnMouseUp(MouseEventArgs e) { base.OnMouseUp(e); draggedSplitter = null; }

        /// <summary>The items before the splitter end where it starts, those after start where it ends; none may shrink below 20.</summary>
        IEnumerable<(BaseLayoutItem item, bool before)> Neighbours(SplitterItem s) {
            bool v = s.IsHorizontal;
            foreach (BaseLayoutItem item in Items) {
                if (item == s) continue;
                if ((v ? item.Bounds.Bottom : item.Bounds.Right) == (v ? s.Location.Y : s.Location.X)) yield return (item, true);
                if ((v ? item.Bounds.Top : item.Bounds.Left) == (v ? s.Bounds.Bottom : s.Bounds.Right)) yield return (item, false);
            }
        }
        bool CanMove(int delta) {
            bool v = draggedSplitter.IsHorizontal;
            return Neighbours(draggedSplitter).All(n => (v ? n.item.Size.Height : n.item.Size.Width) + (n.before ? delta : -delta) >= 20);
        }
        void MoveSplitter(int delta) {
            bool v = draggedSplitter.IsHorizontal;
            Size grow = v ? new Size(0, delta) : new Size(delta, 0);
            foreach ((BaseLayoutItem item, bool before) in Neighbours(draggedSplitter).ToList()) {
                if (before) item.Size += grow;
                else { item.Location += grow; item.Size -= grow; }
            }
            draggedSplitter.Location += grow;
        }
    }
}
