/*
 * A fixed modal dialog that collects the text to find and a markup type; the caller reads
 * TextToFind and MarkupType after the dialog closes with OK. The combo box holds every
 * PdfTextMarkupAnnotationType value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Pdf;

namespace DevExpress.Docs.Demos.Pdf.Forms {
    /// <summary>Asks for the text to find and the kind of markup each match gets.</summary>
    public class PdfFindAndMarkupForm : Form {
        readonly TextBox textBox = new TextBox { Location = new Point(120, 12), Width = 200 };
        readonly ComboBox markupTypeBox = new ComboBox { Location = new Point(120, 42), Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };

        public PdfFindAndMarkupForm() {
            Text = "Find and Markup";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(334, 112);
            foreach (PdfTextMarkupAnnotationType type in Enum.GetValues(typeof(PdfTextMarkupAnnotationType)))
                markupTypeBox.Items.Add(type);
            // Preselecting the first value keeps SelectedItem from being null, which the cast in
            // MarkupType could not unbox.
            markupTypeBox.SelectedIndex = 0;
            // Clicking a button that has a DialogResult closes a modal dialog with that result.
            Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(164, 78) };
            Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(245, 78) };
            Controls.AddRange(new Control[] {
                new Label { Text = "Text to find:", Location = new Point(12, 15), AutoSize = true }, textBox,
                new Label { Text = "Markup type:", Location = new Point(12, 45), AutoSize = true }, markupTypeBox,
                okButton, cancelButton });
            // Enter presses OK and Esc presses Cancel.
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        /// <summary>
        /// Not checked here, so it may be empty.
        /// </summary>
        public string TextToFind => textBox.Text;
        public PdfTextMarkupAnnotationType MarkupType => (PdfTextMarkupAnnotationType)markupTypeBox.SelectedItem;
    }
}
