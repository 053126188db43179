// Replacement for the outside editors library: the editors the modules use, each on its Windows Forms kin.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.Utils {
    public partial class AppearanceOptions {
        public bool UseFont { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseBackColor { get; set; }
        public bool UseTextOptions { get; set; }
    }
    public partial class AppearanceObject {
        /// <summary>
        /// Nothing in these stubs sets the Use flags or reads these values, so a font or colour set
        /// here changes no control. In the toolkit, setting such a value turns its Use flag on and
        /// the editor draws with it.
        /// </summary>
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public Font Font { get; set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
    }
}

namespace DevExpress.XtraEditors.Repository {
    /// <summary>The settings object behind an editor's Properties; it writes what is set through to the editor.</summary>
    public partial class RepositoryItem : Component, ISupportInitialize {
        protected internal Control OwnerEdit { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        /// <summary>
        /// This is only stored, so the editor stays editable, unlike the toolkit, where a read-only
        /// Properties stops the user changing the value.
        /// </summary>
        public bool ReadOnly { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }
    public partial class RepositoryItemTextEdit : RepositoryItem {
        int maxLength = 32767;
        char passwordChar;
        public int MaxLength { get => maxLength; set { maxLength = value; if (OwnerEdit is TextBoxBase box) box.MaxLength = value; } }
        public char PasswordChar { get => passwordChar; set { passwordChar = value; if (OwnerEdit is TextBox box) box.PasswordChar = value; } }
    }
    public partial class RepositoryItemButtonEdit : RepositoryItemTextEdit {
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public TextEditStyles TextEditStyle { get; set; }
    }
    public partial class RepositoryItemComboBox : RepositoryItemButtonEdit {
        public ComboBox.ObjectCollection Items => ((ComboBox)OwnerEdit).Items;
        public new TextEditStyles TextEditStyle {
            get => base.TextEditStyle;
            set { base.TextEditStyle = value; ((ComboBox)OwnerEdit).DropDownStyle = value == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList; }
        }
    }
    public partial class RepositoryItemCheckEdit : RepositoryItem {
        int radioGroupIndex = -1;
        public string Caption { get => OwnerEdit.Text; set => OwnerEdit.Text = value; }
        /// <summary>Check edits of one form that share a group index of 0 or more act as radio buttons: one of them is checked.</summary>
        public int RadioGroupIndex { get => radioGroupIndex; set => radioGroupIndex = value; }
        public CheckStyles CheckStyle { get; set; }
    }
}

namespace DevExpress.XtraEditors.Controls {
    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }
    public enum ButtonPredefines { Glyph, Combo, Ellipsis, Close, Delete, OK, Plus, Minus, Redo, Undo, Down, Up, Left, Right, Search, Clear, DropDown }
    public enum CheckStyles { Standard, Radio, Default, Style3D, UseFlatAppearance, Flat, SemiFlat, FlatCorners }
    public partial class EditorButton {
        public EditorButton() : this(ButtonPredefines.Ellipsis) { }
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        public ButtonPredefines Kind { get; set; }
        public string Caption { get; set; }
    }
    public partial class EditorButtonCollection : System.Collections.ObjectModel.Collection<EditorButton> {
        internal Action<EditorButton> ItemAdded;
        protected override void InsertItem(int index, EditorButton item) { base.InsertItem(index, item); ItemAdded?.Invoke(item); }
        public void AddRange(EditorButton[] buttons) { foreach (EditorButton button in buttons) Add(button); }
    }
    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);
    public partial class ButtonPressedEventArgs : EventArgs {
        public ButtonPressedEventArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; }
    }
    public partial class CheckedListBoxItem {
        public CheckedListBoxItem(object value) : this(value, CheckState.Unchecked) { }
        public CheckedListBoxItem(object value, CheckState checkState) { Value = value; CheckState = checkState; }
        public CheckedListBoxItem(object value, string description, CheckState checkState) : this(value, checkState) { Description = description; }
        public object Value { get; set; }
        public string Description { get; set; }
        public CheckState CheckState { get; set; }
        public override string ToString() => Description ?? Convert.ToString(Value);
    }
}

namespace DevExpress.XtraEditors {
    public partial class XtraUserControl : UserControl {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }
    public partial class SidePanel : Panel {
        public bool AllowResize { get; set; }
    }
    public partial class SimpleButton : Button {
        /// <summary>
        /// The toolkit draws a caption 4 px inside the button's padding and leaves out one that does not fit, as in the
        /// 20 px buttons the modules lay out; the padding gives that room back. The System style ignores padding.
        /// </summary>
        public SimpleButton() { Padding = new Padding(0, -3, 0, -3); }
    }
    public partial class LabelControl : Label {
        public LabelControl() { AutoSize = true; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public bool LineVisible { get; set; }
    }
    public partial class TextEdit : TextBox {
        public TextEdit() { Properties = CreateProperties(); Properties.OwnerEdit = this; }
        protected virtual RepositoryItemTextEdit CreateProperties() => new RepositoryItemTextEdit();
        public RepositoryItemTextEdit Properties { get; }
        /// <summary>
        /// The getter reads back the text, so a number or other object set here comes back as a
        /// string; the toolkit's EditValue keeps the object it was given.
        /// </summary>
        public object EditValue { get => Text; set => Text = Convert.ToString(value); }
    }
    /// <summary>A text editor with a button docked inside it for each of its EditorButtons.</summary>
    public partial class ButtonEdit : TextEdit {
        /// <summary>
        /// The editor starts with no buttons until some are added to Properties.Buttons, unlike the
        /// toolkit's ButtonEdit, which shows one ellipsis button by default.
        /// </summary>
        public ButtonEdit() { Properties.Buttons.ItemAdded = AddButton; }
        protected override RepositoryItemTextEdit CreateProperties() => new RepositoryItemButtonEdit();
        public new RepositoryItemButtonEdit Properties => (RepositoryItemButtonEdit)base.Properties;
        public event ButtonPressedEventHandler ButtonClick;
        void AddButton(EditorButton editorButton) {
            // The button's Kind is not drawn: it shows the caption, or three dots when there is
            // none, where the toolkit draws the glyph of the kind.
            Button button = new Button { Text = editorButton.Caption ?? "...", Dock = DockStyle.Right, Width = 22, Cursor = Cursors.Default };
            button.Click += (s, e) => OnButtonClick(new ButtonPressedEventArgs(editorButton));
            Controls.Add(button);
        }
        protected virtual void OnButtonClick(ButtonPressedEventArgs e) => ButtonClick?.Invoke(this, e);
    }
    public partial class ComboBoxEdit : ComboBox {
        public ComboBoxEdit() { Properties = new RepositoryItemComboBox { OwnerEdit = this }; }
        public RepositoryItemComboBox Properties { get; }
        /// <summary>The chosen item, or else the typed text unless the text editor is disabled.</summary>
        public object EditValue {
            get => DropDownStyle == ComboBoxStyle.DropDownList || SelectedItem != null && GetItemText(SelectedItem) == Text ? SelectedItem : Text;
            set => SelectedItem = value;
        }
    }
    public partial class CheckEdit : CheckBox {
        /// <summary>Sized to its caption, which the toolkit's check box would otherwise wrap out of sight.</summary>
        public CheckEdit() { Properties = new RepositoryItemCheckEdit { OwnerEdit = this }; AutoSize = true; }
        public RepositoryItemCheckEdit Properties { get; }
        public object EditValue { get => Checked; set => Checked = value is bool b && b; }
        protected override void OnCheckedChanged(EventArgs e) {
            if (Checked && Properties.RadioGroupIndex >= 0 && Parent != null)
                foreach (Control control in Parent.Controls)
                    if (control != this && control is CheckEdit other && other.Properties.RadioGroupIndex == Properties.RadioGroupIndex)
                        other.Checked = false;
            base.OnCheckedChanged(e);
        }
        protected override void OnClick(EventArgs e) {
            // A checked radio-group member stays checked when clicked again, as a radio button does.
            if (Checked && Properties.RadioGroupIndex >= 0) { base.OnClick(e); Checked = true; return; }
            base.OnClick(e);
        }
    }
    public partial class CheckedListBoxControl : CheckedListBox, ISupportInitialize {
        public CheckedListBoxControl() { Items = new CheckedItemCollection(this); }
        public new CheckedItemCollection Items { get; }
        public void BeginInit() { }
        public void EndInit() { }
        public partial class CheckedItemCollection {
            readonly CheckedListBoxControl owner;
            internal CheckedItemCollection(CheckedListBoxControl owner) { this.owner = owner; }
            public int Count => owner.BaseItems.Count;
            /// <summary>
            /// An item keeps the CheckState it was added with, and a check the user makes shows
            /// only in the list box itself, while the toolkit updates the item's CheckState.
            /// </summary>
            public CheckedListBoxItem this[int index] => (CheckedListBoxItem)owner.BaseItems[index];
            public void Add(CheckedListBoxItem item) => owner.BaseItems.Add(item, item.CheckState);
            public void AddRange(CheckedListBoxItem[] items) { foreach (CheckedListBoxItem item in items) Add(item); }
        }
        CheckedListBox.ObjectCollection BaseItems => base.Items;
    }
    public static partial class XtraMessageBox {
        /// <summary>
        /// Shows the standard Windows message box rather than the toolkit's own skinned dialog.
        /// </summary>
        public static DialogResult Show(string text) => MessageBox.Show(text);
        public static DialogResult Show(string text, string caption) => MessageBox.Show(text, caption);
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => MessageBox.Show(text, caption, buttons, icon);
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => MessageBox.Show(owner, text, caption, buttons, icon);
    }
}
