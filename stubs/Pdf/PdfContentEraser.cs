// Replacement for the outside PDF library: clearing text, images, path graphics and annotations out of regions of a page, on PDFsharp.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Content;
using PdfSharp.Pdf.Content.Objects;
using SharpPage = PdfSharp.Pdf.PdfPage;

namespace DevExpress.Pdf {
    /// <summary>
    /// Rewrites a page's content stream without what lies in the regions: a glyph, an image or a
    /// painted path goes when the middle of its bounds (in page units) is in a region. A taken-out
    /// glyph leaves its advance as a TJ offset, so the glyphs after it keep their places. An inline
    /// image is kept byte for byte or taken out whole. A form XObject's content is cleared the same
    /// way, on a copy for this page; shadings are left as they are. An annotation goes when the
    /// middle of its /Rect is in a region.
    /// </summary>
    internal static partial class PdfContentEraser {
        public static void Clear(SharpPage page, IList<PdfRectangle> regions, PdfClearContentOptions options) {
            bool InRegion(double x, double y) => regions.Any(r => r.Contains(x, y));
            if (options.ClearText || options.ClearImages || options.ClearGraphics) {
                byte[] content = new Eraser(page.Resources, InRegion, options).Run(page.Contents.CreateSingleContent().Stream.Value);
                page.Contents.ReplaceContent(new CSequence()).Stream.Value = content;
            }
            PdfArray annotations = page.Elements.GetArray("/Annots");
            if (options.ClearAnnotations && annotations != null)
                for (int i = annotations.Elements.Count - 1; i >= 0; i--) {
                    // /Rect is an array, or a rectangle object once PDFsharp's annotation API has read it.
                    PdfSharp.Pdf.PdfRectangle rect = (annotations.Elements[i] is PdfSharp.Pdf.Advanced.PdfReference reference ? reference.Value : annotations.Elements[i]) is PdfDictionary annotation && annotation.Elements.ContainsKey("/Rect") ? annotation.Elements.GetRectangle("/Rect") : null;
                    if (rect != null && InRegion((rect.X1 + rect.X2) / 2, (rect.Y1 + rect.Y2) / 2))
                        annotations.Elements.RemoveAt(i);
                }
        }

        /// <summary>An affine matrix as PDF writes it: [a b c d e f], points as row vectors.</summary>
        struct Matrix {
            public double A, B, C, D, E, F;
            public static readonly Matrix Identity = new Matrix(1, 0, 0, 1, 0, 0);
            public Matrix(double a, double b, double c, double d, double e, double f) { A = a; B = b; C = c; D = d; E = e; F = f; }
            /// <summary>This matrix, then m.</summary>
            public Matrix Then(Matrix m) => new Matrix(A * m.A + B * m.C, A * m.B + B * m.D, C * m.A + D * m.C, C * m.B + D * m.D, E * m.A + F * m.C + m.E, E * m.B + F * m.D + m.F);
            public void Apply(double x, double y, out double tx, out double ty) { tx = A * x + C * y + E; ty = B * x + D * y + F; }
        }

        /// <summary>The graphics and text state that q and Q save and restore.</summary>
        struct State {
            public Matrix Ctm;
            public double CharSpacing, WordSpacing, Scaling, Leading, Rise, FontSize;
            public FontWidths Font;
        }

        /// <summary>Glyph widths of one font resource, in thousandths of the font size.</summary>
        sealed class FontWidths {
            public bool TwoByte;
            readonly Dictionary<int, double> widths = new Dictionary<int, double>();
            double missing = 500;

            public FontWidths(PdfDictionary font) {
                if (font == null)
                    return;
                if (font.Elements.GetName("/Subtype") == "/Type0") {
                    TwoByte = true;
                    PdfDictionary cid = font.Elements.GetArray("/DescendantFonts")?.Elements.GetDictionary(0);
                    missing = cid?.Elements.ContainsKey("/DW") == true ? cid.Elements.GetReal("/DW") : 1000;
                    PdfArray w = cid?.Elements.GetArray("/W");
                    for (int i = 0; w != null && i + 1 < w.Elements.Count;) {
                        int first = w.Elements.GetInteger(i);
                        if (Resolve(w.Elements[i + 1]) is PdfArray list) {
                            for (int k = 0; k < list.Elements.Count; k++)
                                widths[first + k] = list.Elements.GetReal(k);
                            i += 2;
                        }
                        else {
                            for (int code = first; code <= w.Elements.GetInteger(i + 1); code++)
                                widths[code] = w.Elements.GetReal(i + 2);
                            i += 3;
                        }
                    }
                }
                else {
                    int firstChar = font.Elements.GetInteger("/FirstChar");
                    PdfArray list = font.Elements.GetArray("/Widths");
                    for (int k = 0; list != null && k < list.Elements.Count; k++)
                        widths[firstChar + k] = list.Elements.GetReal(k);
                    PdfDictionary descriptor = font.Elements.GetDictionary("/FontDescriptor");
                    if (descriptor != null && descriptor.Elements.ContainsKey("/MissingWidth"))
                        missing = descriptor.Elements.GetReal("/MissingWidth");
                }
            }
            public double this[int code] => widths.TryGetValue(code, out double w) ? w : missing;
        }

        static PdfItem Resolve(PdfItem item) => item is PdfSharp.Pdf.Advanced.PdfReference reference ? reference.Value : item;
        static double Number(CObject value) => value is CInteger i ? i.Value : value is CReal r ? r.Value : 0;
        static readonly Encoding Latin1 = Encoding.GetEncoding(28591);
        /// <summary>Strings and comments (skipped, so nothing in them is taken for an image), and inline images from BI to EI.</summary>
        static readonly Regex InlineImages = new Regex(@"\((?:\\.|\([^()]*\)|[^\\()])*\)|%[^\r\n]*|<[^<>]*>|(?<!\S)BI(?![^\s/]).*?\bID\s.*?\sEI(?!\S)", RegexOptions.Singleline);

        sealed class Eraser {
            readonly PdfDictionary resources;
            readonly Func<double, double, bool> inRegion;
            readonly PdfClearContentOptions options;
            readonly Dictionary<string, FontWidths> fonts = new Dictionary<string, FontWidths>();
            readonly Stack<State> saved = new Stack<State>();
            readonly CSequence result = new CSequence();
            readonly List<COperator> path = new List<COperator>();
            readonly List<double> pathPoints = new List<double>();
            State state = new State { Ctm = Matrix.Identity, Scaling = 1 };
            Matrix textMatrix = Matrix.Identity, lineMatrix = Matrix.Identity;
            readonly MemoryStream output = new MemoryStream();
            readonly Queue<string> images = new Queue<string>();
            bool clipping, changed;

            public Eraser(PdfDictionary resources, Func<double, double, bool> inRegion, PdfClearContentOptions options) {
                this.resources = resources;
                this.inRegion = inRegion;
                this.options = options;
            }

            /// <summary>The content without what is cleared; each inline image is read as an empty one and written back from the original bytes.</summary>
            public byte[] Run(byte[] content) {
                string text = InlineImages.Replace(Latin1.GetString(content), m => {
                    if (!m.Value.StartsWith("BI"))
                        return m.Value;
                    images.Enqueue(m.Value);
                    return "BI ID \nEI\n";
                });
                foreach (COperator op in ContentReader.ReadContent(Latin1.GetBytes(text)).OfType<COperator>()) {
                    if (!Step(op))
                        continue;
                    if (path.Count > 0)
                        path.Add(op);
                    else
                        result.Add(op);
                }
                foreach (COperator op in path)
                    result.Add(op);
                Write("");
                return output.ToArray();
            }

            /// <summary>Writes out the operators so far, then the text.</summary>
            void Write(string text) {
                byte[] bytes = result.ToContent().Concat(Latin1.GetBytes(text)).ToArray();
                output.Write(bytes, 0, bytes.Length);
                result.Clear();
            }

            /// <summary>Follows one operator; false when it is taken out or replaced in the result.</summary>
            bool Step(COperator op) {
                CSequence x = op.Operands;
                switch (op.Name) {
                    case "q": saved.Push(state); break;
                    case "Q": if (saved.Count > 0) state = saved.Pop(); break;
                    case "cm": state.Ctm = new Matrix(Number(x[0]), Number(x[1]), Number(x[2]), Number(x[3]), Number(x[4]), Number(x[5])).Then(state.Ctm); break;
                    case "BT": textMatrix = lineMatrix = Matrix.Identity; break;
                    case "Tc": state.CharSpacing = Number(x[0]); break;
                    case "Tw": state.WordSpacing = Number(x[0]); break;
                    case "Tz": state.Scaling = Number(x[0]) / 100; break;
                    case "TL": state.Leading = Number(x[0]); break;
                    case "Ts": state.Rise = Number(x[0]); break;
                    case "Tf":
                        string name = ((CName)x[0]).Name;
                        if (!fonts.TryGetValue(name, out state.Font))
                            fonts[name] = state.Font = new FontWidths(resources.Elements.GetDictionary("/Font")?.Elements.GetDictionary(name));
                        state.FontSize = Number(x[1]);
                        break;
                    case "Td": MoveLine(Number(x[0]), Number(x[1])); break;
                    case "TD": state.Leading = -Number(x[1]); MoveLine(Number(x[0]), Number(x[1])); break;
                    case "Tm": textMatrix = lineMatrix = new Matrix(Number(x[0]), Number(x[1]), Number(x[2]), Number(x[3]), Number(x[4]), Number(x[5])); break;
                    case "T*": MoveLine(0, -state.Leading); break;
                    case "Tj": return ShowText(op, new[] { x[0] }, null);
                    case "TJ": return ShowText(op, ((CArray)x[0]).ToArray(), null);
                    case "'": return ShowText(op, new[] { x[0] }, "T*");
                    case "\"":
                        state.WordSpacing = Number(x[0]);
                        state.CharSpacing = Number(x[1]);
                        return ShowText(op, new[] { x[2] }, "\"");
                    case "m": case "l": case "c": case "v": case "y": case "h":
                        for (int i = 0; i + 1 < x.Count; i += 2)
                            AddPathPoint(Number(x[i]), Number(x[i + 1]));
                        path.Add(op);
                        return false;
                    case "re":
                        double rx = Number(x[0]), ry = Number(x[1]), rw = Number(x[2]), rh = Number(x[3]);
                        AddPathPoint(rx, ry);
                        AddPathPoint(rx + rw, ry + rh);
                        AddPathPoint(rx + rw, ry);
                        AddPathPoint(rx, ry + rh);
                        path.Add(op);
                        return false;
                    case "W": case "W*":
                        clipping = true;
                        break;
                    case "S": case "s": case "f": case "F": case "f*": case "B": case "B*": case "b": case "b*": case "n":
                        PaintPath(op);
                        return false;
                    case "BI":
                        string image = images.Dequeue();
                        if (options.ClearImages && Center(state.Ctm, 0.5, 0.5))
                            changed = true;
                        else
                            Write(image + "\n");
                        return false;
                    case "Do":
                        PdfDictionary xobjects = resources.Elements.GetDictionary("/XObject"), xobject = xobjects?.Elements.GetDictionary(((CName)x[0]).Name);
                        if (xobject?.Elements.GetName("/Subtype") == "/Form")
                            ClearForm(xobjects, xobject, (CName)x[0]);
                        else if (options.ClearImages && xobject?.Elements.GetName("/Subtype") == "/Image" && Center(state.Ctm, 0.5, 0.5)) {
                            changed = true;
                            return false;
                        }
                        break;
                }
                return true;
            }

            void MoveLine(double tx, double ty) => textMatrix = lineMatrix = new Matrix(1, 0, 0, 1, tx, ty).Then(lineMatrix);

            bool Center(Matrix m, double x, double y) {
                m.Apply(x, y, out double px, out double py);
                return inRegion(px, py);
            }

            void AddPathPoint(double x, double y) {
                state.Ctm.Apply(x, y, out double px, out double py);
                pathPoints.Add(px);
                pathPoints.Add(py);
            }

            /// <summary>Ends the path: it goes (with its construction) when it is in a region; a clipping path then stays as a clip that paints nothing.</summary>
            void PaintPath(COperator paint) {
                bool erase = false;
                if (options.ClearGraphics && paint.Name != "n" && pathPoints.Count > 0) {
                    IEnumerable<double> xs = pathPoints.Where((v, i) => i % 2 == 0), ys = pathPoints.Where((v, i) => i % 2 == 1);
                    changed |= erase = inRegion((xs.Min() + xs.Max()) / 2, (ys.Min() + ys.Max()) / 2);
                }
                if (!erase || clipping) {
                    foreach (COperator op in path)
                        result.Add(op);
                    result.Add(erase ? OpCodes.OperatorFromName("n") : paint);
                }
                path.Clear();
                pathPoints.Clear();
                clipping = false;
            }

            /// <summary>
            /// Clears the form's content under its /Matrix and the current state; when anything is
            /// taken out, the Do draws a changed copy, under a new name, so other users of the form keep it.
            /// </summary>
            void ClearForm(PdfDictionary xobjects, PdfDictionary form, CName name) {
                PdfArray m = form.Elements.GetArray("/Matrix");
                Eraser inner = new Eraser(form.Elements.GetDictionary("/Resources") ?? resources, inRegion, options) { state = state };
                if (m != null)
                    inner.state.Ctm = new Matrix(m.Elements.GetReal(0), m.Elements.GetReal(1), m.Elements.GetReal(2), m.Elements.GetReal(3), m.Elements.GetReal(4), m.Elements.GetReal(5)).Then(state.Ctm);
                byte[] content = inner.Run(form.Stream.UnfilteredValue);
                if (!inner.changed)
                    return;
                changed = true;
                PdfDictionary copy = form.Clone();
                copy.Elements.Remove("/Filter");
                copy.Elements.Remove("/DecodeParms");
                copy.Stream.Value = content;
                form.Owner.Internals.AddObject(copy);
                while (xobjects.Elements.ContainsKey(name.Name))
                    name.Name += "c";
                xobjects.Elements[name.Name] = copy.Reference;
            }

            /// <summary>
            /// Advances the text matrix over the strings and numbers as the text operator does; when
            /// a glyph is in a region and text is cleared, the operator is replaced by a TJ whose
            /// numbers stand for the glyphs taken out.
            /// </summary>
            bool ShowText(COperator op, CObject[] parts, string prefix) {
                if (prefix != null)
                    MoveLine(0, -state.Leading);
                FontWidths font = state.Font ?? new FontWidths(null);
                double size = state.FontSize, h = state.Scaling;
                CArray kept = new CArray();
                bool erased = false;
                foreach (CObject part in parts) {
                    if (!(part is CString text)) {
                        double shift = -Number(part) / 1000 * size * h;
                        textMatrix = new Matrix(1, 0, 0, 1, shift, 0).Then(textMatrix);
                        Append(kept, part);
                        continue;
                    }
                    string run = "";
                    int step = font.TwoByte ? 2 : 1;
                    for (int i = 0; i + step <= text.Value.Length; i += step) {
                        int code = font.TwoByte ? text.Value[i] << 8 | text.Value[i + 1] : text.Value[i];
                        double w0 = font[code] / 1000;
                        double advance = (w0 * size + state.CharSpacing + (!font.TwoByte && code == 32 ? state.WordSpacing : 0)) * h;
                        Matrix glyph = new Matrix(size * h, 0, 0, size, 0, state.Rise).Then(textMatrix).Then(state.Ctm);
                        if (options.ClearText && size != 0 && Center(glyph, w0 / 2, 0.3)) {
                            erased = true;
                            if (run.Length > 0)
                                Append(kept, new CString { Value = run, CStringType = CStringType.String });
                            run = "";
                            Append(kept, new CReal { Value = -advance / h / size * 1000 });
                        }
                        else
                            run += text.Value.Substring(i, step);
                        textMatrix = new Matrix(1, 0, 0, 1, advance, 0).Then(textMatrix);
                    }
                    if (run.Length > 0)
                        Append(kept, new CString { Value = run, CStringType = CStringType.String });
                }
                if (!erased)
                    return true;
                changed = true;
                if (prefix == "\"") {
                    result.Add(Operator("Tw", new CReal { Value = state.WordSpacing }));
                    result.Add(Operator("Tc", new CReal { Value = state.CharSpacing }));
                }
                if (prefix != null)
                    result.Add(Operator("T*"));
                result.Add(Operator("TJ", kept));
                return false;
            }

            /// <summary>Adds to a TJ array, summing neighbouring numbers.</summary>
            static void Append(CArray array, CObject item) {
                if (!(item is CString) && array.Count > 0 && !(array[array.Count - 1] is CString))
                    array[array.Count - 1] = new CReal { Value = Number(array[array.Count - 1]) + Number(item) };
                else
                    array.Add(item);
            }

            static COperator Operator(string name, params CObject[] operands) {
                COperator op = OpCodes.OperatorFromName(name);
                foreach (CObject operand in operands)
                    op.Operands.Add(operand);
                return op;
            }
        }
    }
}
