// Replacement for the outside PDF library: the widgets of form fields (rectangle, colours, border, font, check style, push button caption and icon) and their appearance streams drawn with PDFsharp.
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using SharpDocument = PdfSharp.Pdf.PdfDocument;
using PdfSharp.Pdf.Advanced;

namespace DevExpress.Pdf {
    public enum PdfTextJustification { Left, Centered, Right }
    public enum PdfWidgetBorderStyle { Solid, Dashed, Beveled, Inset, Underline }
    /// <summary>The mark of a checked check box or radio button.</summary>
    public enum PdfAcroFormButtonStyle { Check, Circle, Cross, Diamond, Square, Star }
    public enum PdfIconScalingCircumstances { Always, BiggerThanAnnotationRectangle, SmallerThanAnnotationRectangle, Never }
    public enum PdfIconScalingType { Proportional, Anamorphic }

    // Value equality: a property grid takes an edit as done only when the value read back equals the one set.
    public partial class PdfRectangle {
        public override bool Equals(object obj) => obj is PdfRectangle r && r.Left == Left && r.Bottom == Bottom && r.Right == Right && r.Top == Top;
        public override int GetHashCode() => (Left, Bottom, Right, Top).GetHashCode();
    }

    // Colours are alike to a byte (as typed and shown), so the three decimals a file keeps give the colour set.
    public partial class PdfRGBColor {
        public override bool Equals(object obj) => obj is PdfRGBColor c && PdfWidgetFacade.ToColor(c) == PdfWidgetFacade.ToColor(this);
        public override int GetHashCode() => PdfWidgetFacade.ToColor(this).GetHashCode();
    }

    /// <summary>One widget (the on-page part) of a field; setters write the widget dictionary.</summary>
    public partial class PdfWidgetFacade {
        static readonly PropertyInfo formObjectProperty = typeof(XForm).GetProperty("PdfForm", BindingFlags.Instance | BindingFlags.NonPublic);

        readonly int index;
        SharpDocument resolvedIn;
        PdfDictionary dictionary;
        internal PdfWidgetFacade(PdfFormFieldFacade field, PdfDictionary dictionary, int index) {
            Field = field; this.dictionary = dictionary; this.index = index; resolvedIn = field.Form.Document;
        }
        internal PdfFormFieldFacade Field { get; }
        /// <summary>The widget's dictionary, looked up again (the field's index-th widget) in a replaced document.</summary>
        internal PdfDictionary Dictionary {
            get {
                if (resolvedIn != Document) {
                    dictionary = Field.WidgetDictionaries[index];
                    resolvedIn = Document;
                }
                return dictionary;
            }
        }
        internal SharpDocument Document => Field.Form.Document;

        public int PageNumber => Field.Form.GetPageNumber(Dictionary);
        public PdfRectangle Rectangle {
            get {
                // An array, or a rectangle object once PDFsharp's annotation API has read it.
                PdfSharp.Pdf.PdfRectangle r = Dictionary.Elements.GetRectangle("/Rect");
                double x1 = r.X1, y1 = r.Y1, x2 = r.X2, y2 = r.Y2;
                return new PdfRectangle(Math.Min(x1, x2), Math.Min(y1, y2), Math.Max(x1, x2), Math.Max(y1, y2));
            }
            set => Dictionary.Elements["/Rect"] = new PdfArray(Document, new PdfReal(value.Left), new PdfReal(value.Bottom), new PdfReal(value.Right), new PdfReal(value.Top));
        }
        public PdfRGBColor BorderColor { get => GetColor("/BC"); set => SetColor("/BC", value); }
        public PdfRGBColor BackgroundColor { get => GetColor("/BG"); set => SetColor("/BG", value); }
        public double BorderWidth {
            get => Dictionary.Elements.GetDictionary("/BS") is PdfDictionary bs && bs.Elements.ContainsKey("/W") ? bs.Elements.GetReal("/W") : 1;
            set => GetBorderStyleDictionary().Elements.SetReal("/W", value);
        }
        public PdfWidgetBorderStyle BorderStyle {
            get => (PdfWidgetBorderStyle)Math.Max(0, Array.IndexOf(borderStyleNames, Dictionary.Elements.GetDictionary("/BS")?.Elements.GetName("/S")));
            set => GetBorderStyleDictionary().Elements.SetName("/S", borderStyleNames[(int)value]);
        }
        static readonly string[] borderStyleNames = { "/S", "/D", "/B", "/I", "/U" };

        /// <summary>The text colour of the default appearance (/DA); null when it sets none.</summary>
        public PdfRGBColor FontColor {
            get {
                string[] da = DefaultAppearance;
                int op = Array.FindLastIndex(da, t => t == "g" || t == "rg" || t == "k");
                if (op < 0)
                    return null;
                double[] c = da.Skip(op - (da[op] == "g" ? 1 : da[op] == "rg" ? 3 : 4)).Take(da[op] == "g" ? 1 : da[op] == "rg" ? 3 : 4).Select(Number).ToArray();
                return ToRGB(c);
            }
            set => WriteDefaultAppearance(FontSize, value);
        }
        /// <summary>The font size of the default appearance; 0 sizes the text to the widget.</summary>
        public double FontSize {
            get {
                string[] da = DefaultAppearance;
                int op = Array.LastIndexOf(da, "Tf");
                return op > 0 ? Number(da[op - 1]) : 0;
            }
            set => WriteDefaultAppearance(value, FontColor);
        }
        public PdfTextJustification TextJustification {
            get => (PdfTextJustification)PdfAcroFormFacade.GetInteger(Dictionary, "/Q");
            set => Dictionary.Elements.SetInteger("/Q", (int)value);
        }

        string[] DefaultAppearance => ((PdfAcroFormFacade.GetInherited(Dictionary, "/DA") as PdfString)?.Value ?? Field.Form.DefaultAppearance)
            .Split(new[] { ' ', '\r', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries);

        void WriteDefaultAppearance(double size, PdfRGBColor color) {
            string[] da = DefaultAppearance;
            int op = Array.LastIndexOf(da, "Tf");
            string font = op > 1 ? da[op - 2] : "/Helv";
            if (font == "/Helv")
                Field.Form.EnsureHelvetica();
            // The size keeps every digit typed, so that it reads back as set.
            string text = font + " " + size.ToString("0.##########", CultureInfo.InvariantCulture) + " Tf";
            if (color != null)
                text += " " + string.Join(" ", new[] { color.R, color.G, color.B }.Select(PdfAcroFormFacade.Format)) + " rg";
            Dictionary.Elements.SetString("/DA", text);
        }

        static double Number(string text) => double.Parse(text, CultureInfo.InvariantCulture);

        internal PdfDictionary GetAppearanceCharacteristics(bool create) {
            PdfDictionary mk = Dictionary.Elements.GetDictionary("/MK");
            if (mk == null && create)
                Dictionary.Elements["/MK"] = mk = new PdfDictionary(Document);
            return mk;
        }

        PdfDictionary GetBorderStyleDictionary() {
            PdfDictionary bs = Dictionary.Elements.GetDictionary("/BS");
            if (bs == null)
                Dictionary.Elements["/BS"] = bs = new PdfDictionary(Document);
            return bs;
        }

        PdfRGBColor GetColor(string key) {
            PdfArray array = GetAppearanceCharacteristics(false)?.Elements.GetArray(key);
            return array == null || array.Elements.Count == 0 ? null : ToRGB(Enumerable.Range(0, array.Elements.Count).Select(array.Elements.GetReal).ToArray());
        }

        void SetColor(string key, PdfRGBColor color) {
            if (color == null)
                GetAppearanceCharacteristics(false)?.Elements.Remove(key);
            else
                GetAppearanceCharacteristics(true).Elements[key] = new PdfArray(Document, new PdfReal(color.R), new PdfReal(color.G), new PdfReal(color.B));
        }

        /// <summary>A gray, RGB or CMYK colour array as RGB.</summary>
        static PdfRGBColor ToRGB(double[] c) =>
            c.Length == 1 ? new PdfRGBColor(c[0], c[0], c[0]) :
            c.Length == 3 ? new PdfRGBColor(c[0], c[1], c[2]) :
            new PdfRGBColor((1 - c[0]) * (1 - c[3]), (1 - c[1]) * (1 - c[3]), (1 - c[2]) * (1 - c[3]));

        internal static Color ToColor(PdfRGBColor color) =>
            Color.FromArgb((int)Math.Round(color.R * 255), (int)Math.Round(color.G * 255), (int)Math.Round(color.B * 255));

        internal Color FontDrawingColor => FontColor is PdfRGBColor c ? ToColor(c) : Color.Black;
        internal float EffectiveFontSize(RectangleF inner) => FontSize > 0 ? (float)FontSize : Math.Max(4, Math.Min(12, inner.Height * 0.7f));

        /// <summary>Draws the widget (background, border, then the field's content) in points from its top left.</summary>
        internal void Draw(FormFieldCanvas canvas, bool on) {
            PdfRectangle rectangle = Rectangle;
            var bounds = new RectangleF(0, 0, (float)rectangle.Width, (float)rectangle.Height);
            bool round = this is PdfRadioButtonWidgetFacade;
            if (BackgroundColor is PdfRGBColor background)
                canvas.Fill(ToColor(background), bounds, round);
            float width = (float)BorderWidth;
            PdfWidgetBorderStyle style = BorderStyle;
            if (BorderColor is PdfRGBColor border && width > 0) {
                if (style == PdfWidgetBorderStyle.Underline)
                    canvas.Fill(ToColor(border), new RectangleF(0, bounds.Height - width, bounds.Width, width), false);
                else
                    canvas.Stroke(ToColor(border), width, RectangleF.Inflate(bounds, -width / 2, -width / 2), round, style == PdfWidgetBorderStyle.Dashed);
            }
            float padding = (style == PdfWidgetBorderStyle.Beveled || style == PdfWidgetBorderStyle.Inset ? 2 * width : width) + 1;
            Field.DrawContent(canvas, this, RectangleF.Inflate(bounds, -padding, -padding), on);
        }

        /// <summary>Replaces the widget's normal appearance (for check boxes and radio buttons: its on and off states).</summary>
        internal void RebuildAppearance() {
            var appearance = new PdfDictionary(Document);
            if (this is PdfCheckBoxWidgetFacade check) {
                var states = new PdfDictionary(Document);
                states.Elements[check.OnStateName] = DrawForm(true).Reference;
                states.Elements["/Off"] = DrawForm(false).Reference;
                appearance.Elements["/N"] = states;
            }
            else
                appearance.Elements["/N"] = DrawForm(true).Reference;
            Dictionary.Elements["/AP"] = appearance;
        }

        PdfFormXObject DrawForm(bool on) {
            PdfRectangle rectangle = Rectangle;
            var form = new XForm(Document, XUnit.FromPoint(Math.Max(1, rectangle.Width)), XUnit.FromPoint(Math.Max(1, rectangle.Height)));
            using (XGraphics graphics = XGraphics.FromForm(form))
                Draw(new PdfFormFieldCanvas(graphics), on);
            return FormObject(form);
        }

        internal static PdfFormXObject FormObject(XForm form) => (PdfFormXObject)formObjectProperty.GetValue(form);
    }

    /// <summary>A check box widget; also the base of radio buttons.</summary>
    public partial class PdfCheckBoxWidgetFacade : PdfWidgetFacade {
        static readonly string marks = "4l8unH";
        internal PdfCheckBoxWidgetFacade(PdfFormFieldFacade field, PdfDictionary dictionary, int index) : base(field, dictionary, index) { }

        /// <summary>The mark's style (/MK /CA, a ZapfDingbats character); null when the widget names none.</summary>
        public PdfAcroFormButtonStyle? ButtonStyle {
            get {
                string ca = GetAppearanceCharacteristics(false)?.Elements.GetString("/CA");
                int index = string.IsNullOrEmpty(ca) ? -1 : marks.IndexOf(ca[0]);
                return index < 0 ? (PdfAcroFormButtonStyle?)null : (PdfAcroFormButtonStyle)index;
            }
            set {
                if (value == null)
                    GetAppearanceCharacteristics(false)?.Elements.Remove("/CA");
                else
                    GetAppearanceCharacteristics(true).Elements.SetString("/CA", marks[(int)value].ToString());
            }
        }

        /// <summary>The name of the widget's on state: its appearance state other than /Off.</summary>
        internal string OnStateName {
            get {
                string name = Dictionary.Elements.GetDictionary("/AP")?.Elements.GetDictionary("/N")?.Elements.Keys.FirstOrDefault(k => k != "/Off");
                return name ?? (State != "/Off" && State.Length > 1 ? State : "/Yes");
            }
        }
        internal string State {
            get => Dictionary.Elements.GetName("/AS") is string s && s.Length > 0 ? s : "/Off";
            set => Dictionary.Elements.SetName("/AS", value);
        }

        internal void DrawMark(FormFieldCanvas canvas, RectangleF inner) {
            float side = Math.Min(inner.Width, inner.Height) * 0.8f;
            var box = new RectangleF(inner.X + (inner.Width - side) / 2, inner.Y + (inner.Height - side) / 2, side, side);
            Color color = FontDrawingColor;
            PdfAcroFormButtonStyle style = ButtonStyle ?? (this is PdfRadioButtonWidgetFacade ? PdfAcroFormButtonStyle.Circle : PdfAcroFormButtonStyle.Check);
            if (style == PdfAcroFormButtonStyle.Circle || style == PdfAcroFormButtonStyle.Square) {
                canvas.Fill(color, RectangleF.Inflate(box, -side / 5, -side / 5), style == PdfAcroFormButtonStyle.Circle);
                return;
            }
            float[] unit = style == PdfAcroFormButtonStyle.Check ? new[] { .05f, .55f, .2f, .4f, .4f, .6f, .8f, .12f, .95f, .27f, .4f, .9f } :
                style == PdfAcroFormButtonStyle.Diamond ? new[] { .5f, 0, 1, .5f, .5f, 1, 0, .5f } :
                style == PdfAcroFormButtonStyle.Cross ? new[] { .15f, 0, .5f, .35f, .85f, 0, 1, .15f, .65f, .5f, 1, .85f, .85f, 1, .5f, .65f, .15f, 1, 0, .85f, .35f, .5f, 0, .15f } :
                Enumerable.Range(0, 10).SelectMany(i => new[] { .5f + (i % 2 == 0 ? .5f : .2f) * (float)Math.Cos((i * 36 - 90) * Math.PI / 180), .5f + (i % 2 == 0 ? .5f : .2f) * (float)Math.Sin((i * 36 - 90) * Math.PI / 180) }).ToArray();
            canvas.Polygon(color, Enumerable.Range(0, unit.Length / 2).Select(i => new PointF(box.X + unit[2 * i] * side, box.Y + unit[2 * i + 1] * side)).ToArray());
        }
    }

    public partial class PdfRadioButtonWidgetFacade : PdfCheckBoxWidgetFacade {
        internal PdfRadioButtonWidgetFacade(PdfFormFieldFacade field, PdfDictionary dictionary, int index) : base(field, dictionary, index) { }
        public bool IsChecked => State != "/Off" && State == OnStateName;
    }

    /// <summary>A push button widget: its caption (/MK /CA) and icon (/MK /I, fitted as /MK /IF says).</summary>
    public partial class PdfButtonWidgetFacade : PdfWidgetFacade {
        static readonly ConditionalWeakTable<PdfDictionary, Image> decodedIcons = new ConditionalWeakTable<PdfDictionary, Image>();
        internal PdfButtonWidgetFacade(PdfFormFieldFacade field, PdfDictionary dictionary, int index) : base(field, dictionary, index) { }

        public string Caption {
            get => GetAppearanceCharacteristics(false)?.Elements.GetString("/CA");
            set => GetAppearanceCharacteristics(true).Elements.SetString("/CA", value ?? "");
        }
        public PdfButtonWidgetIconOptions IconOptions => new PdfButtonWidgetIconOptions(this);

        /// <summary>The icon: a form XObject drawing the image at its pixel size; read back from its JPEG image.</summary>
        internal Image Icon {
            get {
                PdfDictionary image = IconImage;
                return image == null ? null : decodedIcons.GetValue(image, d => Image.FromStream(new MemoryStream(d.Stream.Value)));
            }
            set {
                if (value == null) {
                    GetAppearanceCharacteristics(false)?.Elements.Remove("/I");
                    return;
                }
                var form = new XForm(Document, XUnit.FromPoint(value.Width), XUnit.FromPoint(value.Height));
                using (XGraphics graphics = XGraphics.FromForm(form))
                    graphics.DrawImage(PdfFormFieldCanvas.ToXImage(value), 0, 0, value.Width, value.Height);
                PdfDictionary mk = GetAppearanceCharacteristics(true);
                mk.Elements["/I"] = FormObject(form).Reference;
                mk.Elements.SetInteger("/TP", string.IsNullOrEmpty(Caption) ? 1 : 2);
                // Reading the icon back gives the image set, not a copy decoded from the document.
                decodedIcons.Add(IconImage, value);
            }
        }

        PdfDictionary IconImage {
            get {
                PdfDictionary images = GetAppearanceCharacteristics(false)?.Elements.GetDictionary("/I")?.Elements.GetDictionary("/Resources")?.Elements.GetDictionary("/XObject");
                return images?.Elements.Keys.Select(images.Elements.GetDictionary).FirstOrDefault(d => d?.Elements.GetName("/Filter") == "/DCTDecode");
            }
        }

        /// <summary>Draws the icon (above the caption line when there is a caption) and the caption.</summary>
        internal void DrawFace(FormFieldCanvas canvas, RectangleF inner) {
            string caption = Caption;
            Image icon = Icon;
            float size = EffectiveFontSize(inner), line = size * 1.3f;
            if (icon != null) {
                PdfButtonWidgetIconOptions options = IconOptions;
                PdfRectangle rectangle = Rectangle;
                RectangleF area = options.FitToAnnotationBounds ? new RectangleF(0, 0, (float)rectangle.Width, (float)rectangle.Height) : inner;
                if (!string.IsNullOrEmpty(caption))
                    area.Height -= line;
                canvas.Picture(icon, options.Fit(icon.Size, area));
            }
            if (!string.IsNullOrEmpty(caption))
                canvas.Text(caption, size, FontDrawingColor, icon == null ? inner : new RectangleF(inner.X, inner.Bottom - line, inner.Width, line), PdfTextJustification.Centered, false);
        }
    }

    /// <summary>How a push button's icon is fitted into the widget (/MK /IF).</summary>
    public partial class PdfButtonWidgetIconOptions {
        static readonly string[] scaleConditionNames = { "/A", "/B", "/S", "/N" };
        readonly PdfButtonWidgetFacade widget;
        internal PdfButtonWidgetIconOptions(PdfButtonWidgetFacade widget) { this.widget = widget; }

        PdfDictionary Read => widget.GetAppearanceCharacteristics(false)?.Elements.GetDictionary("/IF");
        PdfDictionary Write {
            get {
                PdfDictionary mk = widget.GetAppearanceCharacteristics(true), fit = mk.Elements.GetDictionary("/IF");
                if (fit == null)
                    mk.Elements["/IF"] = fit = new PdfDictionary(widget.Document);
                return fit;
            }
        }

        public PdfIconScalingCircumstances ScaleCondition {
            get => (PdfIconScalingCircumstances)Math.Max(0, Array.IndexOf(scaleConditionNames, Read?.Elements.GetName("/SW")));
            set => Write.Elements.SetName("/SW", scaleConditionNames[(int)value]);
        }
        public PdfIconScalingType ScaleType {
            get => Read?.Elements.GetName("/S") == "/A" ? PdfIconScalingType.Anamorphic : PdfIconScalingType.Proportional;
            set => Write.Elements.SetName("/S", value == PdfIconScalingType.Anamorphic ? "/A" : "/P");
        }
        /// <summary>Where the leftover space goes, 0 (all right of the icon) to 1 (all left).</summary>
        public double HorizontalPosition { get => GetPosition(0); set => SetPosition(0, value); }
        /// <summary>Where the leftover space goes, 0 (all above the icon) to 1 (all below).</summary>
        public double VerticalPosition { get => GetPosition(1); set => SetPosition(1, value); }
        /// <summary>Whether the icon fits the whole widget rectangle, border included.</summary>
        public bool FitToAnnotationBounds {
            get => Read?.Elements.GetBoolean("/FB") ?? false;
            set => Write.Elements.SetBoolean("/FB", value);
        }

        double GetPosition(int index) => Read?.Elements.GetArray("/A") is PdfArray a && a.Elements.Count == 2 ? a.Elements.GetReal(index) : 0.5;
        void SetPosition(int index, double value) {
            double[] position = { HorizontalPosition, VerticalPosition };
            position[index] = value;
            Write.Elements["/A"] = new PdfArray(widget.Document, new PdfReal(position[0]), new PdfReal(position[1]));
        }

        /// <summary>The icon's rectangle in an area (top-left coordinates), scaled and placed as these options say.</summary>
        internal RectangleF Fit(SizeF icon, RectangleF area) {
            float sx = area.Width / icon.Width, sy = area.Height / icon.Height;
            PdfIconScalingCircumstances condition = ScaleCondition;
            bool scale = condition == PdfIconScalingCircumstances.Always ||
                condition == PdfIconScalingCircumstances.BiggerThanAnnotationRectangle && (sx < 1 || sy < 1) ||
                condition == PdfIconScalingCircumstances.SmallerThanAnnotationRectangle && sx > 1 && sy > 1;
            if (!scale)
                sx = sy = 1;
            else if (ScaleType == PdfIconScalingType.Proportional)
                sx = sy = Math.Min(sx, sy);
            float width = icon.Width * sx, height = icon.Height * sy;
            return new RectangleF(area.X + (area.Width - width) * (float)HorizontalPosition, area.Y + (area.Height - height) * (1 - (float)VerticalPosition), width, height);
        }
    }
}
