// Replacement for the outside word-processing library: text and image watermarks, written as VML shapes in the document's header.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using NPOI.OpenXmlFormats.Vml;
using NPOI.OpenXmlFormats.Wordprocessing;
using NPOI.XWPF.Model;
using NPOI.XWPF.UserModel;

namespace DevExpress.XtraRichEdit.API.Native {
    public enum WatermarkLayout { Horizontal, Diagonal }

    public partial class TextWatermarkOptions {
        public Color Color { get; set; } = Color.Silver;
        public string FontFamily { get; set; } = "Calibri";
        /// <summary>In points; 0 fits the text to the page.</summary>
        public int FontSize { get; set; }
        public WatermarkLayout Layout { get; set; } = WatermarkLayout.Diagonal;
        public bool Semitransparent { get; set; } = true;
    }
    public partial class ImageWatermarkOptions {
        /// <summary>Lightens the image so the text stays readable over it.</summary>
        public bool Washout { get; set; } = true;
    }

    /// <summary>Holds the document's one watermark: a text or an image, in the default header and drawn on each page.</summary>
    public partial class WatermarkManager {
        const string TextShapeId = "PowerPlusWaterMarkObject", ImageShapeId = "WordPictureWatermark";
        readonly Document document;
        internal WatermarkManager(Document document) { this.document = document; }

        internal string Text { get; private set; }
        internal TextWatermarkOptions TextOptions { get; private set; }
        internal Image Image { get; private set; }
        internal ImageWatermarkOptions ImageOptions { get; private set; }

        public void SetText(string text, TextWatermarkOptions options) {
            Remove();
            Text = text;
            TextOptions = options;
            // NPOI builds the text-path shape (with its shape type) only into headers it creates, so it is built in a
            // scratch document and moved into this document's header.
            XWPFDocument scratch = new XWPFDocument();
            scratch.CreateHeaderFooterPolicy().CreateWatermark(text);
            CT_Picture built = scratch.GetHeaderFooterPolicy().GetDefaultHeader().Paragraphs[0].GetCTP().GetRList()[0].GetPictList()[0];
            CT_Shape shape = built.Items.OfType<CT_Shape>().First();
            string size = options.FontSize > 0 ? $"width:{options.FontSize * 0.6 * text.Length:0.#}pt;height:{options.FontSize}pt" : "width:415pt;height:103.75pt";
            shape.style = "position:absolute;margin-left:0;margin-top:0;" + size + (options.Layout == WatermarkLayout.Diagonal ? ";rotation:315" : "") +
                ";z-index:-251654144;mso-position-horizontal:center;mso-position-horizontal-relative:margin;mso-position-vertical:center;mso-position-vertical-relative:margin";
            shape.fillcolor = ColorTranslator.ToHtml(Color.FromArgb(options.Color.ToArgb()));
            shape.fill.opacity = options.Semitransparent ? ".5" : "1";
            shape.textpath.style = $"font-family:\"{options.FontFamily}\";font-size:{(options.FontSize > 0 ? options.FontSize : 1)}pt";
            CT_Picture pict = AddWatermarkRun(Header());
            pict.Items.AddRange(built.Items);
            pict.ItemsElementName.AddRange(built.ItemsElementName);
        }

        public void SetImage(Image image, ImageWatermarkOptions options) {
            Remove();
            Image = image;
            ImageOptions = options;
            XWPFHeader header = Header();
            MemoryStream png = new MemoryStream();
            image.Save(png, ImageFormat.Png);
            string relationId = header.AddPictureData(png.ToArray(), (int)PictureType.PNG);
            CT_Group group = new CT_Group();
            CT_Shape shape = group.AddNewShape();
            shape.id = ImageShapeId;
            shape.style = $"position:absolute;margin-left:0;margin-top:0;width:{image.Width * 0.75:0.#}pt;height:{image.Height * 0.75:0.#}pt;z-index:-251657216;" +
                "mso-position-horizontal:center;mso-position-horizontal-relative:margin;mso-position-vertical:center;mso-position-vertical-relative:margin";
            shape.imagedata = new CT_ImageData { relid = relationId };
            if (options.Washout) {
                shape.imagedata.gain = "19661f";
                shape.imagedata.blacklevel = "22938f";
            }
            AddWatermarkRun(header).Set(group);
        }

        /// <summary>Takes the watermark paragraphs out of every header.</summary>
        public void Remove() {
            Text = null;
            Image = null;
            XWPFHeaderFooterPolicy policy = document.Package.GetHeaderFooterPolicy();
            if (policy == null)
                return;
            foreach (XWPFHeader header in new[] { policy.GetDefaultHeader(), policy.GetFirstPageHeader(), policy.GetEvenPageHeader() }.Where(h => h != null)) {
                // NPOI's RemoveParagraph is not implemented: the paragraphs are taken out of the header's XML, which is then read again.
                CT_HdrFtr content = header._getHdrFtr();
                for (int i = content.Items.Count - 1; i >= 0; i--)
                    if (content.Items[i] is CT_P paragraph && IsWatermark(paragraph)) {
                        content.Items.RemoveAt(i);
                        content.ItemsElementName.RemoveAt(i);
                    }
                header.ReadHdrFtr();
            }
        }
        static bool IsWatermark(CT_P paragraph) =>
            paragraph.GetRList().SelectMany(run => run.GetPictList()).SelectMany(pict => pict.Items.OfType<CT_Shape>())
                .Any(shape => shape.id != null && (shape.id.StartsWith(TextShapeId) || shape.id.StartsWith(ImageShapeId)));

        XWPFHeader Header() {
            XWPFHeaderFooterPolicy policy = document.Package.GetHeaderFooterPolicy() ?? document.Package.CreateHeaderFooterPolicy();
            return policy.GetDefaultHeader() ?? policy.CreateHeader(XWPFHeaderFooterPolicy.DEFAULT);
        }
        static CT_Picture AddWatermarkRun(XWPFHeader header) {
            CT_R run = header.CreateParagraph().GetCTP().AddNewR();
            run.AddNewRPr().AddNewNoProof();
            return run.AddNewPict();
        }
    }
}
