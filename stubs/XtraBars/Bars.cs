// Replacement for the outside bars library: the bar manager's parts and a popup menu on a ContextMenuStrip.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraBars {
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);
    public partial class ItemClickEventArgs : EventArgs {
        public ItemClickEventArgs(BarItem item) { Item = item; }
        public BarItem Item { get; }
    }
    public partial class BarItem : Component {
        public string Caption { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public event ItemClickEventHandler ItemClick;
        internal void PerformClick() => ItemClick?.Invoke(this, new ItemClickEventArgs(this));
    }
    public partial class BarButtonItem : BarItem { }

    public partial class BarManager : Component, ISupportInitialize {
        public BarManager(IContainer container) { container?.Add(this); }
        public BarAndDockingController Controller { get; set; }
        public List<BarDockControl> DockControls { get; } = new List<BarDockControl>();
        /// <summary>
        /// Kept only: no bars dock to this form here, while the library's manager puts its bars and
        /// dock controls on it.
        /// </summary>
        public Control Form { get; set; }
        public List<BarItem> Items { get; } = new List<BarItem>();
        public void BeginInit() { }
        public void EndInit() { }
    }
    public partial class BarAndDockingControllerPropertiesBar {
        /// <summary>
        /// Kept only: nothing here highlights a link under the mouse, as the library's bars do when
        /// this is on.
        /// </summary>
        public bool AllowLinkLighting { get; set; }
    }
    public partial class BarAndDockingController : Component, ISupportInitialize {
        public BarAndDockingController(IContainer container) { container?.Add(this); }
        public BarAndDockingControllerPropertiesBar PropertiesBar { get; } = new BarAndDockingControllerPropertiesBar();
        public void BeginInit() { }
        public void EndInit() { }
    }
    /// <summary>The place bars dock in; these modules dock no bars, so it stays empty.</summary>
    public partial class BarDockControl : Control {
        public BarManager Manager { get; set; }
    }
    public partial class LinkPersistInfo {
        public LinkPersistInfo(BarItem item) { Item = item; }
        public BarItem Item { get; }
    }

    /// <summary>A menu of its linked items, each raising its ItemClick when chosen.</summary>
    public partial class PopupMenu : Component, ISupportInitialize {
        public PopupMenu(IContainer container) { container?.Add(this); }
        public List<LinkPersistInfo> LinksPersistInfo { get; } = new List<LinkPersistInfo>();
        public BarManager Manager { get; set; }
        public string Name { get; set; }
        /// <summary>Shows the menu at a point on the screen.</summary>
        public void ShowPopup(Point point) {
            ContextMenuStrip menu = new ContextMenuStrip();
            foreach (BarItem item in LinksPersistInfo.Select(link => link.Item))
                menu.Items.Add(item.Caption, null, (s, e) => item.PerformClick());
            menu.Closed += (s, e) => menu.BeginInvoke((Action)menu.Dispose);
            menu.Show(point);
        }
        public void BeginInit() { }
        public void EndInit() { }
    }
}
