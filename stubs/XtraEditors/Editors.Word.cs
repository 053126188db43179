// Replacement for the outside editors library: the colour and font-name editors of the watermark module.
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors {
    /// <summary>Shows the chosen colour's name, and the colour on its button, which picks another in a colour dialog.</summary>
    public partial class ColorEdit : ButtonEdit {
        Color color;
        public ColorEdit() { ReadOnly = true; }
        public Color Color {
            get => color;
            set {
                color = value;
                Text = value.IsEmpty ? "" : value.Name;
                foreach (Control button in Controls)
                    button.BackColor = value.IsEmpty || value.A == 0 ? SystemColors.Control : value;
            }
        }
        public new object EditValue { get => Color; set => Color = value is Color c ? c : Color.Empty; }
        protected override void OnButtonClick(ButtonPressedEventArgs e) {
            using (ColorDialog dialog = new ColorDialog { Color = Color })
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    Color = dialog.Color;
            base.OnButtonClick(e);
        }
    }

    /// <summary>An editable list of the installed font families; its value is the typed or chosen name.</summary>
    public partial class FontEdit : ComboBoxEdit {
        public FontEdit() {
            DropDownStyle = ComboBoxStyle.DropDown;
            using (InstalledFontCollection fonts = new InstalledFontCollection())
                Items.AddRange(fonts.Families.Select(family => (object)family.Name).ToArray());
        }
        public new object EditValue { get => Text; set => Text = Convert.ToString(value); }
    }
}
