// Replacement for the outside PDF library: the form field facades (text, check box, radio group, combo box, list box, push button), written through to the field dictionaries.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using PdfSharp.Pdf;
using SharpDocument = PdfSharp.Pdf.PdfDocument;

namespace DevExpress.Pdf {
    /// <summary>The field flags of the /Ff entry (bit positions as the PDF reference numbers them).</summary>
    [Flags]
    public enum PdfFormFieldFlags {
        None = 0, ReadOnly = 1, Required = 1 << 1, NoExport = 1 << 2,
        Multiline = 1 << 12, Password = 1 << 13, NoToggleToOff = 1 << 14, Radio = 1 << 15, PushButton = 1 << 16,
        Combo = 1 << 17, Edit = 1 << 18, Sort = 1 << 19, FileSelect = 1 << 20, MultiSelect = 1 << 21,
        DoNotSpellCheck = 1 << 22, DoNotScroll = 1 << 23, Comb = 1 << 24, RadiosInUnison = 1 << 25, CommitOnSelChange = 1 << 26
    }

    /// <summary>A terminal form field; its edits change the document, RebuildAppearance redraws its widgets.</summary>
    public partial class PdfFormFieldFacade : IEnumerable<PdfWidgetFacade> {
        SharpDocument resolvedIn;
        PdfDictionary dictionary;
        internal PdfFormFieldFacade(PdfAcroFormFacade form, PdfDictionary dictionary, string fullName) {
            Form = form; this.dictionary = dictionary; FullName = fullName; resolvedIn = form.Document;
        }
        internal PdfAcroFormFacade Form { get; }
        /// <summary>The field's dictionary, looked up again by name once the processor has replaced its document (as each redraw and save does).</summary>
        internal PdfDictionary Dictionary {
            get {
                if (resolvedIn != Form.Document) {
                    dictionary = Form.GetFormField(FullName).dictionary;
                    resolvedIn = Form.Document;
                }
                return dictionary;
            }
        }

        public string FullName { get; }
        public PdfFormFieldFlags Flags => (PdfFormFieldFlags)PdfAcroFormFacade.GetInteger(Dictionary, "/Ff");
        public bool ReadOnly { get => GetFlag(PdfFormFieldFlags.ReadOnly); set => SetFlag(PdfFormFieldFlags.ReadOnly, value); }
        public bool Required { get => GetFlag(PdfFormFieldFlags.Required); set => SetFlag(PdfFormFieldFlags.Required, value); }
        public string ToolTip {
            get => Dictionary.Elements.GetString("/TU");
            set => SetText("/TU", value);
        }
        public IList<PdfWidgetFacade> Widgets => WidgetDictionaries.Select((widget, index) => CreateWidget(widget, index)).ToArray();

        /// <summary>The field itself when it is merged with its only widget, else its kids.</summary>
        internal PdfDictionary[] WidgetDictionaries {
            get {
                if (Dictionary.Elements.GetName("/Subtype") == "/Widget")
                    return new[] { Dictionary };
                PdfArray kids = Dictionary.Elements.GetArray("/Kids");
                return kids == null ? new PdfDictionary[0] : Enumerable.Range(0, kids.Elements.Count).Select(kids.Elements.GetDictionary).ToArray();
            }
        }

        public IEnumerator<PdfWidgetFacade> GetEnumerator() => Widgets.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>Draws each widget's appearance stream anew from the field's and widget's properties.</summary>
        public void RebuildAppearance() {
            foreach (PdfWidgetFacade widget in Widgets)
                widget.RebuildAppearance();
            Form.DocumentFacade.Changed();
        }

        internal virtual PdfWidgetFacade CreateWidget(PdfDictionary widget, int index) => new PdfWidgetFacade(this, widget, index);
        /// <summary>Draws the value into the widget's inner rectangle (points, from its top left).</summary>
        internal virtual void DrawContent(FormFieldCanvas canvas, PdfWidgetFacade widget, RectangleF inner, bool on) { }
        /// <summary>The values a user picks the field's value from, for the grid's drop-down.</summary>
        internal virtual string[] ValueChoices => new string[0];

        bool GetFlag(PdfFormFieldFlags flag) => (Flags & flag) != 0;
        internal void SetFlag(PdfFormFieldFlags flag, bool value) =>
            Dictionary.Elements.SetInteger("/Ff", (int)(value ? Flags | flag : Flags & ~flag));

        internal void SetText(string key, string value) {
            if (value == null)
                Dictionary.Elements.Remove(key);
            else
                Dictionary.Elements[key] = new PdfString(value, value.Any(c => c > 127) ? PdfStringEncoding.Unicode : PdfStringEncoding.PDFDocEncoding);
        }

        internal string TextValue {
            get {
                PdfItem value = PdfAcroFormFacade.GetInherited(Dictionary, "/V");
                return value is PdfString s ? s.Value : value is PdfArray a && a.Elements.Count > 0 ? (a.Elements[0] as PdfString)?.Value : (value as PdfName)?.Value.Substring(1);
            }
            set => SetText("/V", value);
        }
    }

    /// <summary>Offers a field's choices in the grid while still taking typed text.</summary>
    internal sealed class FormFieldValueConverter : StringConverter {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context) => context?.Instance is PdfFormFieldFacade;
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) =>
            new StandardValuesCollection(((PdfFormFieldFacade)context.Instance).ValueChoices);
    }

    public partial class PdfTextFormFieldFacade : PdfFormFieldFacade {
        internal PdfTextFormFieldFacade(PdfAcroFormFacade form, PdfDictionary dictionary, string fullName) : base(form, dictionary, fullName) { }
        public string Value { get => TextValue; set => TextValue = value; }
        /// <summary>Most characters the value may hold; 0 for no limit.</summary>
        public int MaxLength {
            get => PdfAcroFormFacade.GetInteger(Dictionary, "/MaxLen");
            set { if (value > 0) Dictionary.Elements.SetInteger("/MaxLen", value); else Dictionary.Elements.Remove("/MaxLen"); }
        }
        public bool Multiline { get => Flags.HasFlag(PdfFormFieldFlags.Multiline); set => SetFlag(PdfFormFieldFlags.Multiline, value); }
        public bool Password { get => Flags.HasFlag(PdfFormFieldFlags.Password); set => SetFlag(PdfFormFieldFlags.Password, value); }

        internal override void DrawContent(FormFieldCanvas canvas, PdfWidgetFacade widget, RectangleF inner, bool on) {
            string text = Value ?? "";
            canvas.Text(Password ? new string('*', text.Length) : text, widget.EffectiveFontSize(inner), widget.FontDrawingColor, inner, widget.TextJustification, Multiline);
        }
    }

    public partial class PdfCheckBoxFormFieldFacade : PdfFormFieldFacade {
        internal PdfCheckBoxFormFieldFacade(PdfAcroFormFacade form, PdfDictionary dictionary, string fullName) : base(form, dictionary, fullName) { }
        public bool IsChecked {
            get => TextValue is string v && v != "Off";
            set {
                foreach (PdfCheckBoxWidgetFacade widget in Widgets)
                    widget.State = value ? widget.OnStateName : "/Off";
                Dictionary.Elements.SetName("/V", value ? ((PdfCheckBoxWidgetFacade)Widgets[0]).OnStateName : "/Off");
            }
        }
        internal override PdfWidgetFacade CreateWidget(PdfDictionary widget, int index) => new PdfCheckBoxWidgetFacade(this, widget, index);
        internal override void DrawContent(FormFieldCanvas canvas, PdfWidgetFacade widget, RectangleF inner, bool on) {
            if (on)
                ((PdfCheckBoxWidgetFacade)widget).DrawMark(canvas, inner);
        }
    }

    /// <summary>Radio buttons sharing one field; its value names the checked button's on state.</summary>
    public partial class PdfRadioGroupFormFieldFacade : PdfFormFieldFacade {
        internal PdfRadioGroupFormFieldFacade(PdfAcroFormFacade form, PdfDictionary dictionary, string fullName) : base(form, dictionary, fullName) { }
        [TypeConverter(typeof(FormFieldValueConverter))]
        public string Value {
            get => TextValue is string v && v != "Off" ? v : null;
            set {
                string state = string.IsNullOrEmpty(value) ? "/Off" : "/" + value;
                foreach (PdfCheckBoxWidgetFacade widget in Widgets)
                    widget.State = widget.OnStateName == state ? state : "/Off";
                Dictionary.Elements.SetName("/V", state);
            }
        }
        internal override string[] ValueChoices => Widgets.Select(w => ((PdfCheckBoxWidgetFacade)w).OnStateName.Substring(1)).Distinct().ToArray();
        internal override PdfWidgetFacade CreateWidget(PdfDictionary widget, int index) => new PdfRadioButtonWidgetFacade(this, widget, index);
        internal override void DrawContent(FormFieldCanvas canvas, PdfWidgetFacade widget, RectangleF inner, bool on) {
            if (on)
                ((PdfCheckBoxWidgetFacade)widget).DrawMark(canvas, inner);
        }
    }

    /// <summary>A combo box or list box: its items (/Opt) and the chosen one.</summary>
    public abstract partial class PdfChoiceFormFieldFacade : PdfFormFieldFacade {
        internal PdfChoiceFormFieldFacade(PdfAcroFormFacade form, PdfDictionary dictionary, string fullName) : base(form, dictionary, fullName) { }
        /// <summary>The items' shown texts (an item given as [export, text] shows its text).</summary>
        public IList<string> Items {
            get {
                PdfArray options = PdfAcroFormFacade.GetInherited(Dictionary, "/Opt") as PdfArray;
                return options == null ? new string[0] : options.Elements.Select(o => o is PdfArray pair ? pair.Elements.GetString(1) : ((PdfString)o).Value).ToArray();
            }
        }
        [TypeConverter(typeof(FormFieldValueConverter))]
        public string Value {
            get => TextValue;
            set {
                TextValue = value;
                int index = Items.IndexOf(value);
                if (index >= 0)
                    Dictionary.Elements["/I"] = new PdfArray(Form.Document, new PdfInteger(index));
                else
                    Dictionary.Elements.Remove("/I");
            }
        }
        internal override string[] ValueChoices => Items.ToArray();
    }

    public partial class PdfComboBoxFormFieldFacade : PdfChoiceFormFieldFacade {
        internal PdfComboBoxFormFieldFacade(PdfAcroFormFacade form, PdfDictionary dictionary, string fullName) : base(form, dictionary, fullName) { }
        /// <summary>Whether text other than the items may be typed.</summary>
        public bool Editable { get => Flags.HasFlag(PdfFormFieldFlags.Edit); set => SetFlag(PdfFormFieldFlags.Edit, value); }
        internal override void DrawContent(FormFieldCanvas canvas, PdfWidgetFacade widget, RectangleF inner, bool on) =>
            canvas.Text(Value ?? "", widget.EffectiveFontSize(inner), widget.FontDrawingColor, inner, widget.TextJustification, false);
    }

    public partial class PdfListBoxFormFieldFacade : PdfChoiceFormFieldFacade {
        internal PdfListBoxFormFieldFacade(PdfAcroFormFacade form, PdfDictionary dictionary, string fullName) : base(form, dictionary, fullName) { }

        /// <summary>The height of one item row for a font size.</summary>
        internal static float RowHeight(float fontSize) => fontSize * 1.25f;

        internal override void DrawContent(FormFieldCanvas canvas, PdfWidgetFacade widget, RectangleF inner, bool on) {
            float size = widget.FontSize > 0 ? (float)widget.FontSize : 12, row = RowHeight(size);
            IList<string> items = Items;
            for (int i = 0; i < items.Count && i * row < inner.Height; i++) {
                var line = new RectangleF(inner.X, inner.Y + i * row, inner.Width, row);
                if (items[i] == Value)
                    canvas.Fill(Color.FromArgb(153, 193, 218), line, false);
                canvas.Text(items[i], size, widget.FontDrawingColor, line, widget.TextJustification, false);
            }
        }
    }

    /// <summary>A push button; Image is the icon of its widgets.</summary>
    public partial class PdfButtonFormFieldFacade : PdfFormFieldFacade {
        internal PdfButtonFormFieldFacade(PdfAcroFormFacade form, PdfDictionary dictionary, string fullName) : base(form, dictionary, fullName) { }
        /// <summary>Not a row of its own: the grid shows it under the widget's icon options.</summary>
        [Browsable(false)]
        public Image Image {
            get => ((PdfButtonWidgetFacade)Widgets.FirstOrDefault())?.Icon;
            set { foreach (PdfButtonWidgetFacade widget in Widgets) widget.Icon = value; }
        }
        internal override PdfWidgetFacade CreateWidget(PdfDictionary widget, int index) => new PdfButtonWidgetFacade(this, widget, index);
        internal override void DrawContent(FormFieldCanvas canvas, PdfWidgetFacade widget, RectangleF inner, bool on) =>
            ((PdfButtonWidgetFacade)widget).DrawFace(canvas, inner);
    }
}
