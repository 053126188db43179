// Replacement for the outside editors library: the image combo box, group and panel controls the PDF modules use.
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.Utils {
    public enum GroupStyle { Default, Title, Inherited, Card, Light }
}

namespace DevExpress.XtraEditors.Controls {
    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }

    public partial class ImageComboBoxItem {
        public ImageComboBoxItem(string description, object value, int imageIndex) { Description = description; Value = value; ImageIndex = imageIndex; }
        public string Description { get; set; }
        public object Value { get; set; }
        /// <summary>
        /// Kept only: the list shows Description alone, with no image, while the library draws the
        /// item's image.
        /// </summary>
        public int ImageIndex { get; set; }
        public override string ToString() => Description;
    }
}

namespace DevExpress.XtraEditors.Repository {
    public partial class RepositoryItemImageComboBox : RepositoryItemComboBox { }
}

namespace DevExpress.XtraEditors {
    /// <summary>A drop-down list of ImageComboBoxItems; EditValue is the chosen item's Value.</summary>
    public partial class ImageComboBoxEdit : ComboBox {
        public ImageComboBoxEdit() { Properties = new RepositoryItemImageComboBox { OwnerEdit = this }; DropDownStyle = ComboBoxStyle.DropDownList; }
        public RepositoryItemImageComboBox Properties { get; }
        public object EditValue {
            get => (SelectedItem as ImageComboBoxItem)?.Value;
            set {
                foreach (ImageComboBoxItem item in Items)
                    if (Equals(item.Value, value)) { SelectedItem = item; return; }
            }
        }
    }
    public partial class GroupControl : GroupBox, ISupportInitialize {
        public GroupStyle GroupStyle { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }
    public partial class PanelControl : Panel, ISupportInitialize {
        /// <summary>
        /// Reads back only as NoBorder or Default, and every other style draws a single line, while
        /// the library keeps and draws each style.
        /// </summary>
        public new BorderStyles BorderStyle {
            get => base.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyles.NoBorder : BorderStyles.Default;
            set => base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
        }
        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraEditors {
    public static partial class XtraMessageBox {
        public static DialogResult Show(IWin32Window owner, string text, string caption) => MessageBox.Show(owner, text, caption);
    }
}
