// Replacement for the outside PDF viewer: form fields in the viewer (focus, value changes by mouse and typing, the widgets drawn over the pages).
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Pdf;

namespace DevExpress.XtraPdfViewer {
    public delegate void PdfFormFieldFocusEventHandler(object sender, PdfFormFieldFocusEventArgs e);
    public delegate void PdfFormFieldValueChangedEventHandler(object sender, PdfFormFieldValueChangedEventArgs e);

    public partial class PdfFormFieldFocusEventArgs : EventArgs {
        public PdfFormFieldFocusEventArgs(string fieldName) { FieldName = fieldName; }
        public string FieldName { get; }
    }

    public partial class PdfFormFieldValueChangedEventArgs : EventArgs {
        public PdfFormFieldValueChangedEventArgs(string fieldName, object oldValue, object newValue) { FieldName = fieldName; OldValue = oldValue; NewValue = newValue; }
        public string FieldName { get; }
        public object OldValue { get; }
        public object NewValue { get; }
    }

    public partial class PdfViewer {
        bool highlightFormFields;
        string focusedFormField;
        /// <summary>The text box or combo box shown over the widget being typed in.</summary>
        Control formFieldEditor;
        PdfWidgetFacade editedWidget;

        /// <summary>A click on a widget focuses its field; a click elsewhere takes the focus away.</summary>
        public event PdfFormFieldFocusEventHandler FormFieldGotFocus;
        public event PdfFormFieldFocusEventHandler FormFieldLostFocus;
        /// <summary>Raised after a value is changed in the viewer (typed, toggled or chosen) and the field redrawn.</summary>
        public event PdfFormFieldValueChangedEventHandler FormFieldValueChanged;

        /// <summary>Outlines every widget.</summary>
        public bool HighlightFormFields {
            get => highlightFormFields;
            set { highlightFormFields = value; Invalidate(); }
        }

        PdfAcroFormFacade FormFacade => GetDocumentFacade()?.AcroForm;

        /// <summary>The widget's rectangle in client coordinates.</summary>
        RectangleF GetWidgetClientBounds(PdfWidgetFacade widget) {
            PdfRectangle r = widget.Rectangle;
            PointF topLeft = GetClientPoint(new PdfDocumentPosition(widget.PageNumber, new PdfPoint(r.Left, r.Top)));
            return new RectangleF(topLeft.X, topLeft.Y, (float)r.Width * PageScale, (float)r.Height * PageScale);
        }

        partial void OnFormFieldMouse(PdfViewerMouseAction action, MouseEventArgs e, ref bool handled) {
            if (action != PdfViewerMouseAction.Down || !IsDocumentOpened)
                return;
            EndFormFieldEditing();
            PdfDocumentPosition position = GetDocumentPosition(e.Location, false);
            PdfWidgetFacade widget = position == null ? null : FormFacade.GetWidgets(position.PageNumber).LastOrDefault(w => w.Rectangle.Contains(position.Point.X, position.Point.Y));
            string name = widget?.Field.FullName;
            if (focusedFormField != null && focusedFormField != name)
                SetFocusedFormField(null);
            if (widget == null)
                return;
            handled = true;
            if (focusedFormField != name)
                SetFocusedFormField(name);
            if (!ReadOnly && !widget.Field.ReadOnly)
                ChangeValueAt(widget, position.Point);
        }

        void SetFocusedFormField(string name) {
            string old = focusedFormField;
            focusedFormField = name;
            if (name == null)
                FormFieldLostFocus?.Invoke(this, new PdfFormFieldFocusEventArgs(old));
            else
                FormFieldGotFocus?.Invoke(this, new PdfFormFieldFocusEventArgs(name));
        }

        /// <summary>What a click does to a value: toggles a check box, checks a radio button, picks a list item, opens an editor over a text or combo box.</summary>
        void ChangeValueAt(PdfWidgetFacade widget, PdfPoint point) {
            switch (widget.Field) {
                case PdfCheckBoxFormFieldFacade check:
                    ChangeFormFieldValue(check, check.IsChecked, !check.IsChecked, () => check.IsChecked = !check.IsChecked);
                    break;
                case PdfRadioGroupFormFieldFacade radio:
                    // Without NoToggleToOff a click on the checked button unchecks the group.
                    var button = (PdfRadioButtonWidgetFacade)widget;
                    string state = button.IsChecked && !radio.Flags.HasFlag(PdfFormFieldFlags.NoToggleToOff) ? null : button.OnStateName.Substring(1);
                    ChangeFormFieldValue(radio, radio.Value, state, () => radio.Value = state);
                    break;
                case PdfListBoxFormFieldFacade list:
                    float size = widget.FontSize > 0 ? (float)widget.FontSize : 12, padding = (float)widget.BorderWidth + 1;
                    int index = (int)((widget.Rectangle.Top - padding - point.Y) / PdfListBoxFormFieldFacade.RowHeight(size));
                    if (index >= 0 && index < list.Items.Count)
                        ChangeFormFieldValue(list, list.Value, list.Items[index], () => list.Value = list.Items[index]);
                    break;
                case PdfTextFormFieldFacade text:
                    ShowFormFieldEditor(widget, new TextBox { Text = text.Value ?? "", Multiline = text.Multiline, MaxLength = text.MaxLength > 0 ? text.MaxLength : 32767, UseSystemPasswordChar = text.Password });
                    break;
                case PdfComboBoxFormFieldFacade combo:
                    var box = new ComboBox { DropDownStyle = combo.Editable ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList };
                    box.Items.AddRange(combo.Items.ToArray());
                    box.SelectedItem = combo.Value;
                    if (combo.Editable)
                        box.Text = combo.Value ?? "";
                    box.SelectionChangeCommitted += (s, e) => BeginInvoke((Action)EndFormFieldEditing);
                    ShowFormFieldEditor(widget, box);
                    break;
            }
        }

        void ChangeFormFieldValue(PdfFormFieldFacade field, object oldValue, object newValue, Action change) {
            if (Equals(oldValue, newValue))
                return;
            change();
            field.RebuildAppearance();
            FormFieldValueChanged?.Invoke(this, new PdfFormFieldValueChangedEventArgs(field.FullName, oldValue, newValue));
        }

        void ShowFormFieldEditor(PdfWidgetFacade widget, Control editor) {
            editedWidget = widget;
            formFieldEditor = editor;
            editor.Bounds = Rectangle.Round(GetWidgetClientBounds(widget));
            editor.Font = new Font(FontFamily.GenericSansSerif, (widget.FontSize > 0 ? (float)widget.FontSize : 12) * PageScale, GraphicsUnit.Pixel);
            editor.KeyDown += (s, e) => {
                if (e.KeyCode == Keys.Enter && !(editor is TextBox box && box.Multiline) || e.KeyCode == Keys.Escape) {
                    e.SuppressKeyPress = true;
                    EndFormFieldEditing(e.KeyCode == Keys.Enter);
                }
            };
            editor.Leave += (s, e) => EndFormFieldEditing();
            Controls.Add(editor);
            editor.Focus();
            if (editor is ComboBox combo)
                combo.DroppedDown = true;
        }

        void EndFormFieldEditing() => EndFormFieldEditing(true);

        /// <summary>Takes the editor away and, when committing, writes its text as the field's value.</summary>
        void EndFormFieldEditing(bool commit) {
            Control editor = formFieldEditor;
            if (editor == null)
                return;
            formFieldEditor = null;
            PdfFormFieldFacade field = editedWidget.Field;
            string text = editor.Text;
            Controls.Remove(editor);
            editor.Dispose();
            Focus();
            if (!commit)
                return;
            if (field is PdfTextFormFieldFacade textField)
                ChangeFormFieldValue(textField, textField.Value ?? "", text, () => textField.Value = text);
            else if (field is PdfComboBoxFormFieldFacade combo)
                ChangeFormFieldValue(combo, combo.Value ?? "", text, () => combo.Value = text);
        }

        partial void OnFormFieldPaint(Graphics graphics) {
            PdfAcroFormFacade form = FormFacade;
            if (form == null)
                return;
            foreach (PdfWidgetFacade widget in form.GetFields().SelectMany(f => f.Widgets)) {
                if (widget.PageNumber == 0)
                    continue;
                RectangleF bounds = GetWidgetClientBounds(widget);
                if (!graphics.ClipBounds.IntersectsWith(bounds))
                    continue;
                GraphicsState state = graphics.Save();
                graphics.SetClip(bounds, CombineMode.Intersect);
                widget.Draw(new GdiFormFieldCanvas(graphics, bounds.Location, PageScale), !(widget is PdfCheckBoxWidgetFacade check) || check.State != "/Off");
                graphics.Restore(state);
                // The outline colours are fixed in this stub, unlike the DevExpress viewer, which
                // takes the highlight colour from its HighlightedFormFieldColor property.
                if (highlightFormFields)
                    using (var pen = new Pen(widget.Field.FullName == focusedFormField ? Color.FromArgb(0, 90, 200) : Color.FromArgb(120, 160, 230)))
                        graphics.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width, bounds.Height);
            }
            if (formFieldEditor != null)
                formFieldEditor.Bounds = Rectangle.Round(GetWidgetClientBounds(editedWidget));
        }

        partial void OnFormFieldDocumentChanged(bool reloaded) {
            if (!reloaded)
                return;
            EndFormFieldEditing(false);
            if (focusedFormField != null)
                SetFocusedFormField(null);
        }
    }
}
