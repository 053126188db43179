// Replacement for the outside PDF library: a document's interactive form and its fields found by name, on PDFsharp's dictionaries.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using SharpDocument = PdfSharp.Pdf.PdfDocument;

namespace DevExpress.Pdf {
    public partial class PdfDocumentFacade {
        PdfAcroFormFacade acroForm;
        public PdfAcroFormFacade AcroForm => acroForm ??= new PdfAcroFormFacade(this);
    }

    /// <summary>The form of a document; a field's full name joins its ancestors' partial names with dots.</summary>
    public partial class PdfAcroFormFacade {
        internal PdfAcroFormFacade(PdfDocumentFacade document) { DocumentFacade = document; }
        internal PdfDocumentFacade DocumentFacade { get; }
        internal SharpDocument Document => DocumentFacade.PdfSharpDocument;

        public PdfFormFieldFacade GetFormField(string name) => GetFields().FirstOrDefault(f => f.FullName == name);

        /// <summary>The terminal fields (those whose kids, if any, are widgets only).</summary>
        internal IEnumerable<PdfFormFieldFacade> GetFields() {
            PdfArray fields = Document.Internals.Catalog.Elements.GetDictionary("/AcroForm")?.Elements.GetArray("/Fields");
            var result = new List<PdfFormFieldFacade>();
            for (int i = 0; fields != null && i < fields.Elements.Count; i++)
                Collect(fields.Elements.GetDictionary(i), null, result);
            return result;
        }

        void Collect(PdfDictionary field, string parentName, List<PdfFormFieldFacade> result) {
            string name = field.Elements.GetString("/T");
            string fullName = parentName == null ? name : name.Length == 0 ? parentName : parentName + "." + name;
            PdfArray kids = field.Elements.GetArray("/Kids");
            List<PdfDictionary> children = kids == null ? new List<PdfDictionary>() : Enumerable.Range(0, kids.Elements.Count).Select(kids.Elements.GetDictionary).ToList();
            if (children.Any(k => k.Elements.ContainsKey("/T")))
                children.ForEach(k => Collect(k, fullName, result));
            else
                result.Add(CreateField(field, fullName));
        }

        PdfFormFieldFacade CreateField(PdfDictionary field, string name) {
            var flags = (PdfFormFieldFlags)GetInteger(field, "/Ff");
            switch ((GetInherited(field, "/FT") as PdfName)?.Value) {
                case "/Tx": return new PdfTextFormFieldFacade(this, field, name);
                case "/Ch": return flags.HasFlag(PdfFormFieldFlags.Combo) ? new PdfComboBoxFormFieldFacade(this, field, name) : new PdfListBoxFormFieldFacade(this, field, name);
                case "/Btn":
                    if (flags.HasFlag(PdfFormFieldFlags.PushButton))
                        return new PdfButtonFormFieldFacade(this, field, name);
                    return flags.HasFlag(PdfFormFieldFlags.Radio) ? new PdfRadioGroupFormFieldFacade(this, field, name) : new PdfCheckBoxFormFieldFacade(this, field, name);
                default: return new PdfFormFieldFacade(this, field, name);
            }
        }

        /// <summary>The page (from 1) whose annotations hold the widget; 0 when none does.</summary>
        internal int GetPageNumber(PdfDictionary widget) {
            for (int i = 0; i < Document.PageCount; i++) {
                PdfArray annots = Document.Pages[i].Elements.GetArray("/Annots");
                for (int j = 0; annots != null && j < annots.Elements.Count; j++)
                    if (annots.Elements.GetDictionary(j) == widget)
                        return i + 1;
            }
            return 0;
        }

        /// <summary>The widgets, of every field, that lie on a page.</summary>
        internal IEnumerable<PdfWidgetFacade> GetWidgets(int pageNumber) =>
            GetFields().SelectMany(f => f.Widgets).Where(w => w.PageNumber == pageNumber);

        /// <summary>A field value that may sit on an ancestor field (/FT, /Ff, /V, /DA, /Q).</summary>
        internal static PdfItem GetInherited(PdfDictionary dictionary, string key) {
            for (PdfDictionary d = dictionary; d != null; d = d.Elements.GetDictionary("/Parent"))
                if (d.Elements[key] is PdfItem item)
                    return item is PdfReference reference ? reference.Value : item;
            return null;
        }

        internal static int GetInteger(PdfDictionary dictionary, string key) => GetInherited(dictionary, key) is PdfInteger i ? i.Value : 0;

        /// <summary>The document-wide default appearance (/DA of the form).</summary>
        internal string DefaultAppearance =>
            Document.Internals.Catalog.Elements.GetDictionary("/AcroForm")?.Elements.GetString("/DA") is string da && da.Length > 0 ? da : "/Helv 0 Tf 0 g";

        /// <summary>Puts Helvetica as /Helv into the form's default resources, where other readers look up the font a /DA names.</summary>
        internal void EnsureHelvetica() {
            PdfDictionary form = Document.Internals.Catalog.Elements.GetDictionary("/AcroForm");
            PdfDictionary resources = form.Elements.GetDictionary("/DR");
            if (resources == null)
                form.Elements["/DR"] = resources = new PdfDictionary(Document);
            PdfDictionary fonts = resources.Elements.GetDictionary("/Font");
            if (fonts == null)
                resources.Elements["/Font"] = fonts = new PdfDictionary(Document);
            if (fonts.Elements.ContainsKey("/Helv"))
                return;
            var helvetica = new PdfDictionary(Document);
            helvetica.Elements.SetName("/Type", "/Font");
            helvetica.Elements.SetName("/Subtype", "/Type1");
            helvetica.Elements.SetName("/BaseFont", "/Helvetica");
            helvetica.Elements.SetName("/Encoding", "/WinAnsiEncoding");
            fonts.Elements["/Helv"] = helvetica;
        }

        internal static string Format(double value) => value.ToString("0.###", CultureInfo.InvariantCulture);
    }
}
