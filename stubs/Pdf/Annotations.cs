// Replacement for the outside PDF library: a page's annotations and rubber stamps, kept in the PDFsharp document (a /Stamp annotation with its icon name and an appearance drawn with PDFsharp).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Annotations;
using SharpAnnotation = PdfSharp.Pdf.Annotations.PdfAnnotation;
using SharpDocument = PdfSharp.Pdf.PdfDocument;

namespace DevExpress.Pdf {
    public partial class PdfPageFacade {
        /// <summary>The facades handed out, by the key that finds their annotation again (see PdfAnnotationFacade).</summary>
        readonly Dictionary<string, PdfAnnotationFacade> annotationFacades = new Dictionary<string, PdfAnnotationFacade>();

        /// <summary>The page's annotations in drawing order; each keeps its facade while the document is open.</summary>
        public IReadOnlyList<PdfAnnotationFacade> Annotations {
            get {
                if (!PdfSharpPage.Elements.ContainsKey("/Annots"))
                    return new PdfAnnotationFacade[0];
                PdfAnnotations annotations = PdfSharpPage.Annotations;
                return Enumerable.Range(0, annotations.Count).Select(i => GetAnnotationFacade(annotations[i], i)).ToList();
            }
        }

        PdfAnnotationFacade GetAnnotationFacade(SharpAnnotation annotation, int index) {
            string name = PdfAnnotationFacade.NameOf(annotation);
            string key = name ?? "#" + index;
            if (!annotationFacades.TryGetValue(key, out PdfAnnotationFacade facade))
                annotationFacades[key] = facade = annotation.Elements.GetName("/Subtype") == "/Stamp" ? new PdfRubberStampAnnotationFacade(this, name, index) : new PdfAnnotationFacade(this, name, index);
            return facade;
        }

        /// <summary>Adds a stamp of its own size (its caption's) whose top left corner is the point.</summary>
        public PdfRubberStampAnnotationFacade AddRubberStampAnnotation(PdfPoint point, string iconName) {
            XSize size = RubberStampAppearance.NaturalSize(iconName);
            return AddRubberStampAnnotation(new PdfRectangle(point.X, point.Y - size.Height, point.X + size.Width, point.Y), iconName);
        }

        /// <summary>Adds a stamp that fills the rectangle; PDFsharp gives each new annotation a unique /NM, its Name.</summary>
        public PdfRubberStampAnnotationFacade AddRubberStampAnnotation(PdfRectangle rectangle, string iconName) {
            PdfRubberStampAnnotation annotation = new PdfRubberStampAnnotation(DocumentFacade.PdfSharpDocument);
            annotation.Flags = PdfAnnotationFlags.Print;
            annotation.Elements.SetName("/Name", "/" + iconName);
            annotation.Color = RubberStampAppearance.DefaultColor(iconName);
            annotation.Rectangle = PdfAnnotationFacade.ToSharp(rectangle);
            RubberStampAppearance.Draw(annotation, DocumentFacade.PdfSharpDocument);
            PdfSharpPage.Annotations.Add(annotation);
            PdfRubberStampAnnotationFacade facade = (PdfRubberStampAnnotationFacade)GetAnnotationFacade(annotation, PdfSharpPage.Annotations.Count - 1);
            DocumentFacade.Changed();
            return facade;
        }
    }

    /// <summary>
    /// One annotation of a page. The processor replaces its PDFsharp document on each change, so the facade
    /// finds its annotation again on each use: by its /NM, or by its place on the page when it has none.
    /// Each change is written into the document.
    /// </summary>
    public partial class PdfAnnotationFacade {
        readonly int index;
        internal PdfAnnotationFacade(PdfPageFacade page, string name, int index) { Page = page; Name = name; this.index = index; }
        internal PdfPageFacade Page { get; }
        internal SharpAnnotation Annotation {
            get {
                PdfAnnotations annotations = Page.PdfSharpPage.Annotations;
                return Name == null ? annotations[index] : Enumerable.Range(0, annotations.Count).Select(i => annotations[i]).First(a => NameOf(a) == Name);
            }
        }
        internal static string NameOf(SharpAnnotation annotation) => annotation.Elements.ContainsKey("/NM") ? annotation.Elements.GetString("/NM") : null;
        public int PageNumber => Page.PageNumber;
        /// <summary>The annotation's /NM; null when it has none.</summary>
        public string Name { get; }

        public PdfRectangle Rectangle {
            get {
                PdfSharp.Pdf.PdfRectangle r = Annotation.Rectangle;
                return new PdfRectangle(r.X1, r.Y1, r.X2, r.Y2);
            }
            set {
                PdfRectangle old = Rectangle;
                Annotation.Rectangle = ToSharp(value);
                Changed(old.Width != value.Width || old.Height != value.Height);
            }
        }
        public string Contents {
            get => Annotation.Contents;
            set { Annotation.Contents = value; Changed(false); }
        }
        /// <summary>The /C colour; null when the annotation has none.</summary>
        public PdfRGBColor Color {
            get => ColorOf(Annotation);
            set {
                Annotation.Color = ToXColor(value);
                Changed(true);
            }
        }
        /// <summary>The /C numbers as they stand; PDFsharp's XColor would cut each down to a whole byte.</summary>
        internal static PdfRGBColor ColorOf(SharpAnnotation annotation) {
            PdfArray c = annotation.Elements.GetArray("/C");
            return c == null ? null : new PdfRGBColor(c.Elements.GetReal(0), c.Elements.GetReal(1), c.Elements.GetReal(2));
        }
        internal static XColor ToXColor(PdfRGBColor c) => XColor.FromArgb((int)Math.Round(c.R * 255), (int)Math.Round(c.G * 255), (int)Math.Round(c.B * 255));

        /// <summary>Takes the annotation off its page.</summary>
        internal void Delete() {
            Page.PdfSharpPage.Annotations.Remove(Annotation);
            Page.DocumentFacade.Changed();
        }

        /// <summary>Redraws the appearance where it shows what changed, then lets the viewers redraw.</summary>
        internal void Changed(bool appearanceChanged) {
            if (appearanceChanged)
                UpdateAppearance();
            Page.DocumentFacade.Changed();
        }
        internal virtual void UpdateAppearance() { }

        internal static PdfSharp.Pdf.PdfRectangle ToSharp(PdfRectangle r) => new PdfSharp.Pdf.PdfRectangle(new XPoint(r.Left, r.Bottom), new XPoint(r.Right, r.Top));
    }

    public partial class PdfRubberStampAnnotationFacade : PdfAnnotationFacade {
        internal PdfRubberStampAnnotationFacade(PdfPageFacade page, string name, int index) : base(page, name, index) { }

        /// <summary>The stamp's /Name without its slash, e.g. "Approved", "#DReviewed", "SHSignHere".</summary>
        public string IconName {
            get => Annotation.Elements.GetName("/Name").TrimStart('/');
            set { Annotation.Elements.SetName("/Name", "/" + value); Changed(true); }
        }
        public string Author {
            get => Annotation.Title;
            set { Annotation.Title = value; Changed(false); }
        }
        public string Subject {
            get => Annotation.Subject;
            set { Annotation.Subject = value; Changed(false); }
        }
        /// <summary>The /CA constant opacity (0 to 1) the appearance is drawn with.</summary>
        public double Opacity {
            get => Annotation.Opacity;
            set { Annotation.Opacity = value; Changed(false); }
        }

        internal override void UpdateAppearance() => RubberStampAppearance.Draw(Annotation, Page.DocumentFacade.PdfSharpDocument);
    }

    /// <summary>A stamp's look: its caption (the icon name in words) in a rounded frame, in the stamp's colour.</summary>
    internal static class RubberStampAppearance {
        const double FontSize = 16, Padding = 8;
        /// <summary>PDFsharp keeps the form XObject of an XForm internal; the appearance dictionary needs its reference.</summary>
        static readonly PropertyInfo pdfFormProperty = typeof(XForm).GetProperty("PdfForm", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>"#DReviewed" gives "REVIEWED", "SHSignHere" "SIGN HERE", "NotForPublicRelease" "NOT FOR PUBLIC RELEASE".</summary>
        internal static string Caption(string iconName) {
            string words = Regex.Replace(iconName ?? "", "^(#D|SH(?=[A-Z]))", "");
            return Regex.Replace(words, "(?<=[a-z])(?=[A-Z])", " ").ToUpperInvariant();
        }

        internal static XColor DefaultColor(string iconName) {
            return Regex.IsMatch(iconName ?? "", "^(#D|SH)?(Approved|Accepted|Final|Received|Reviewed|Revised)$") ? XColor.FromArgb(0x1E, 0x7B, 0x34) : XColor.FromArgb(0xC0, 0x1C, 0x1C);
        }

        static XFont Font(double size) {
            PdfDocumentProcessor.EnsureFontResolver();
            return new XFont("Arial", size, XFontStyleEx.Bold);
        }

        static XSize Measure(string text, double size) {
            using (XGraphics graphics = XGraphics.CreateMeasureContext(new XSize(1, 1), XGraphicsUnit.Point, XPageDirection.Downwards))
                return graphics.MeasureString(text, Font(size));
        }

        internal static XSize NaturalSize(string iconName) {
            XSize text = Measure(Caption(iconName), FontSize);
            return new XSize(text.Width + 2 * Padding, text.Height + Padding);
        }

        /// <summary>Draws the normal appearance (/AP /N) to fill the annotation's rectangle, the caption scaled to fit.</summary>
        internal static void Draw(SharpAnnotation annotation, SharpDocument document) {
            PdfSharp.Pdf.PdfRectangle rectangle = annotation.Rectangle;
            double width = rectangle.Width, height = rectangle.Height;
            string caption = Caption(annotation.Elements.GetName("/Name").TrimStart('/'));
            XColor color = annotation.Elements.ContainsKey("/C") ? PdfAnnotationFacade.ToXColor(PdfAnnotationFacade.ColorOf(annotation)) : DefaultColor(null);
            XSize text = Measure(caption, FontSize);
            double fontSize = FontSize * Math.Min((width - 2 * Padding) / text.Width, (height - Padding) / text.Height);
            XForm form = new XForm(document, new XRect(0, 0, width, height));
            using (XGraphics graphics = XGraphics.FromForm(form)) {
                graphics.DrawRoundedRectangle(new XPen(color, 2), 1, 1, width - 2, height - 2, 6, 6);
                if (caption.Length > 0 && fontSize > 0)
                    graphics.DrawString(caption, Font(fontSize), new XSolidBrush(color), new XRect(0, 0, width, height), XStringFormats.Center);
            }
            form.DrawingFinished();
            PdfDictionary appearance = new PdfDictionary(document);
            appearance.Elements["/N"] = ((PdfDictionary)pdfFormProperty.GetValue(form)).Reference;
            annotation.Elements["/AP"] = appearance;
        }
    }
}
