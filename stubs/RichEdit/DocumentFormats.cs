// Replacement for the outside word-processing library: readers of HTML (parsed by HtmlAgilityPack), MHT, Word 2003 XML,
// OpenDocument text, EPUB and Word 97-2003 (.doc, its text through the piece table) into paragraphs, headings and tables.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using HtmlAgilityPack;
using NPOI.POIFS.FileSystem;
using NPOI.XWPF.UserModel;
using static System.BitConverter;

namespace DevExpress.XtraRichEdit {
    static class DocumentFormats {
        /// <summary>Each reader by extension, adding what it reads to the document.</summary>
        internal static readonly Dictionary<string, Action<string, XWPFDocument>> Readers = new Dictionary<string, Action<string, XWPFDocument>> {
            [".html"] = (file, package) => { HtmlDocument html = new HtmlDocument(); html.Load(file); ReadHtml(html, package); },
            [".mht"] = ReadMht, [".xml"] = ReadWordXml, [".odt"] = ReadOdt, [".epub"] = ReadEpub, [".doc"] = ReadDoc };

        /// <summary>A paragraph of the text with its white space collapsed; a heading is bold in 16 points, which the page layout tags H1.</summary>
        static void AddParagraph(XWPFDocument package, string text, bool heading = false) {
            text = Regex.Replace(text, @"\s+", " ").Trim();
            // Empty or all-white-space paragraphs are dropped in this stub, and every run of white
            // space becomes one space, while the library's importers keep a document's empty
            // paragraphs.
            if (text.Length == 0)
                return;
            // Only the plain text goes into the run here, with bold 16 points as the sole mark of
            // a heading; the library's importers carry over the source's character and paragraph
            // formatting, lists and images.
            XWPFRun run = package.CreateParagraph().CreateRun();
            run.SetText(text);
            if (heading) {
                run.IsBold = true;
                run.FontSize = 16;
            }
        }
        static void AddTable(XWPFDocument package, List<string[]> rows) {
            rows.RemoveAll(row => row.Length == 0);
            if (rows.Count == 0)
                return;
            XWPFTable table = package.CreateTable(rows.Count, rows.Max(row => row.Length));
            for (int r = 0; r < rows.Count; r++)
                for (int c = 0; c < rows[r].Length; c++)
                    table.GetRow(r).GetCell(c).Paragraphs[0].CreateRun().SetText(Regex.Replace(rows[r][c], @"\s+", " ").Trim());
        }

        static readonly HashSet<string> htmlBlocks = new HashSet<string> { "p", "div", "li", "ul", "ol", "dl", "dt", "dd", "blockquote", "pre", "br", "hr",
            "section", "article", "header", "footer", "main", "nav", "table", "h1", "h2", "h3", "h4", "h5", "h6", "head", "script", "style", "title" };
        /// <summary>The body's block elements: each run of inline content between them is a paragraph, h1 to h6 are headings.</summary>
        static void ReadHtml(HtmlDocument html, XWPFDocument package) => ReadHtml(html.DocumentNode.SelectSingleNode("//body") ?? html.DocumentNode, package);
        static void ReadHtml(HtmlNode node, XWPFDocument package) {
            StringBuilder inline = new StringBuilder();
            foreach (HtmlNode child in node.ChildNodes.Where(child => child.NodeType != HtmlNodeType.Comment)) {
                if (!htmlBlocks.Contains(child.Name)) {
                    inline.Append(child.InnerText);
                    continue;
                }
                AddParagraph(package, HtmlEntity.DeEntitize(inline.ToString()));
                inline.Clear();
                if (child.Name == "table")
                    AddTable(package, child.Descendants("tr").Select(row => row.ChildNodes.Where(cell => cell.Name == "td" || cell.Name == "th")
                        .Select(cell => HtmlEntity.DeEntitize(cell.InnerText)).ToArray()).ToList());
                else if (Regex.IsMatch(child.Name, "^h[1-6]$"))
                    AddParagraph(package, HtmlEntity.DeEntitize(child.InnerText), true);
                else if (child.Name != "head" && child.Name != "script" && child.Name != "style" && child.Name != "title")
                    ReadHtml(child, package);
            }
            AddParagraph(package, HtmlEntity.DeEntitize(inline.ToString()));
        }

        /// <summary>The HTML part of a MIME archive, decoded from quoted-printable or base64 in its charset.</summary>
        static void ReadMht(string fileName, XWPFDocument package) {
            Encoding latin1 = Encoding.GetEncoding(28591);
            string mht = File.ReadAllText(fileName, latin1);
            string boundary = Regex.Match(mht, "boundary=\"?([^\"\r\n;]+)", RegexOptions.IgnoreCase).Groups[1].Value;
            string part = (boundary.Length > 0 ? mht.Split(new[] { "--" + boundary }, StringSplitOptions.None) : new[] { mht })
                .Select(p => p.TrimStart()).First(p => Regex.IsMatch(p, @"^Content-Type:\s*text/html", RegexOptions.IgnoreCase | RegexOptions.Multiline));
            Match blank = Regex.Match(part, @"\r?\n\r?\n");
            string header = part.Substring(0, blank.Index), body = part.Substring(blank.Index + blank.Length);
            byte[] bytes = Regex.IsMatch(header, "base64", RegexOptions.IgnoreCase) ? Convert.FromBase64String(body)
                : latin1.GetBytes(Regex.IsMatch(header, "quoted-printable", RegexOptions.IgnoreCase)
                    ? Regex.Replace(Regex.Replace(body, @"=\r?\n", ""), "=([0-9A-Fa-f]{2})", m => ((char)Convert.ToByte(m.Groups[1].Value, 16)).ToString()) : body);
            string charset = Regex.Match(header, "charset=\"?([\\w-]+)", RegexOptions.IgnoreCase).Groups[1].Value;
            HtmlDocument html = new HtmlDocument();
            html.LoadHtml(Encoding.GetEncoding(charset.Length > 0 ? charset : "utf-8").GetString(bytes));
            ReadHtml(html, package);
        }

        /// <summary>Walks an XML body: kind names an element "h" (heading), "p", "table", "row" or "cell"; other elements are walked into.</summary>
        static void ReadXml(XElement parent, XWPFDocument package, Func<XElement, string> kind, Func<XElement, string> text) {
            foreach (XElement element in parent.Elements()) {
                string name = kind(element);
                if (name == "h" || name == "p")
                    AddParagraph(package, text(element), name == "h");
                else if (name == "table")
                    AddTable(package, element.Descendants().Where(row => kind(row) == "row").Select(row => row.Elements().Where(cell => kind(cell) == "cell")
                        .Select(cell => string.Join(" ", cell.Descendants().Where(p => kind(p) == "p" || kind(p) == "h").Select(text))).ToArray()).ToList());
                else
                    ReadXml(element, package, kind, text);
            }
        }

        /// <summary>WordprocessingML 2003: w:p (its w:t text; a paragraph style named Heading... is a heading) and w:tbl.</summary>
        static void ReadWordXml(string fileName, XWPFDocument package) {
            XNamespace w = "http://schemas.microsoft.com/office/word/2003/wordml";
            XElement body = XDocument.Load(fileName).Root.Element(w + "body") ?? throw new InvalidDataException("It is not a Word 2003 XML document.");
            ReadXml(body, package, e => e.Name == w + "p" ? (Regex.IsMatch((string)e.Element(w + "pPr")?.Element(w + "pStyle")?.Attribute(w + "val") ?? "", "^heading", RegexOptions.IgnoreCase) ? "h" : "p")
                : e.Name == w + "tbl" ? "table" : e.Name == w + "tr" ? "row" : e.Name == w + "tc" ? "cell" : null,
                p => string.Concat(p.Descendants(w + "t").Select(t => t.Value)));
        }

        /// <summary>OpenDocument text: content.xml's text:h, text:p and tables.</summary>
        static void ReadOdt(string fileName, XWPFDocument package) {
            XNamespace text = "urn:oasis:names:tc:opendocument:xmlns:text:1.0", table = "urn:oasis:names:tc:opendocument:xmlns:table:1.0";
            using (ZipArchive zip = new ZipArchive(File.OpenRead(fileName)))
                ReadXml(XDocument.Load(zip.GetEntry("content.xml").Open()).Root, package,
                    e => e.Name == text + "h" ? "h" : e.Name == text + "p" ? "p" : e.Name == table + "table" ? "table" : e.Name == table + "table-row" ? "row" : e.Name == table + "table-cell" ? "cell" : null,
                    p => p.Value);
        }

        /// <summary>EPUB: the package's spine documents in order, each through the HTML reader.</summary>
        static void ReadEpub(string fileName, XWPFDocument package) {
            XNamespace container = "urn:oasis:names:tc:opendocument:xmlns:container", opf = "http://www.idpf.org/2007/opf";
            using (ZipArchive zip = new ZipArchive(File.OpenRead(fileName))) {
                string root = (string)XDocument.Load(zip.GetEntry("META-INF/container.xml").Open()).Descendants(container + "rootfile").First().Attribute("full-path");
                XDocument opfDocument = XDocument.Load(zip.GetEntry(root).Open());
                Dictionary<string, string> items = opfDocument.Descendants(opf + "item").ToDictionary(item => (string)item.Attribute("id"), item => (string)item.Attribute("href"));
                foreach (XElement itemref in opfDocument.Descendants(opf + "itemref")) {
                    HtmlDocument html = new HtmlDocument();
                    html.Load(zip.GetEntry(root.Substring(0, root.LastIndexOf('/') + 1) + Uri.UnescapeDataString(items[(string)itemref.Attribute("idref")])).Open(), Encoding.UTF8);
                    ReadHtml(html, package);
                }
            }
        }

        /// <summary>
        /// Word 97-2003: the main text's characters through the piece table (field instructions left out). Each paragraph's
        /// properties come from the PAPX pages: a style 1 to 9 (the heading styles) makes a heading, in-table paragraphs
        /// end cells at their cell marks and a row-end paragraph ends a table row.
        /// </summary>
        static void ReadDoc(string fileName, XWPFDocument package) {
            POIFSFileSystem fileSystem;
            using (FileStream stream = File.OpenRead(fileName))
                fileSystem = new POIFSFileSystem(stream);
            byte[] Bytes(string name) {
                using (Stream stream = fileSystem.CreateDocumentInputStream(name)) {
                    MemoryStream bytes = new MemoryStream();
                    stream.CopyTo(bytes);
                    return bytes.ToArray();
                }
            }
            byte[] word = Bytes("WordDocument"), table = Bytes((word[0x0B] & 0x02) != 0 ? "1Table" : "0Table");
            int pcd = ToInt32(word, 0x1A2), text = ToInt32(word, 0x4C);
            while (table[pcd] == 1)
                pcd += 3 + ToInt16(table, pcd + 1);
            int pieces = (ToInt32(table, pcd + 1) - 4) / 12;
            pcd += 5;
            List<(char Char, int Fc)> characters = new List<(char, int)>();
            for (int i = 0; i < pieces; i++) {
                int start = ToInt32(table, pcd + 4 * i), fc = ToInt32(table, pcd + 4 * (pieces + 1) + 8 * i + 2);
                bool compressed = (fc & 0x40000000) != 0;
                for (int cp = start; cp < ToInt32(table, pcd + 4 * i + 4) && cp < text; cp++) {
                    int at = compressed ? (fc & 0x3FFFFFFF) / 2 + cp - start : fc + 2 * (cp - start);
                    characters.Add((compressed ? RtfFormat.Encoding.GetChars(word, at, 1)[0] : ToChar(word, at), at));
                }
            }

            int bte = ToInt32(word, 0x102), btes = (ToInt32(word, 0x106) - 4) / 8;
            (int Style, bool InTable, bool RowEnd) Properties(int fc) {
                for (int i = 0; i < btes; i++) {
                    int page = ToInt32(table, bte + 4 * (btes + 1) + 4 * i) * 512, runs = word[page + 511];
                    for (int r = 0; r < runs; r++)
                        if (fc >= ToInt32(word, page + 4 * r) && fc < ToInt32(word, page + 4 * r + 4)) {
                            int papx = page + 2 * word[page + 4 * (runs + 1) + 13 * r];
                            if (papx == page)
                                return (0, false, false);
                            int start = word[papx] == 0 ? papx + 2 : papx + 1, end = start + (word[papx] == 0 ? 2 * word[papx + 1] : 2 * word[papx] - 1);
                            bool inTable = false, rowEnd = false;
                            for (int p = start + 2; p + 2 < end; ) {
                                int sprm = ToUInt16(word, p), kind = sprm >> 13;
                                p += 2;
                                inTable |= sprm == 0x2416 && word[p] != 0;
                                rowEnd |= sprm == 0x2417 && word[p] != 0;
                                p += kind == 6 ? (sprm == 0xD608 ? ToUInt16(word, p) + 1 : word[p] + 1) : kind == 2 || kind == 4 || kind == 5 ? 2 : kind == 3 ? 4 : kind == 7 ? 3 : 1;
                            }
                            return (ToUInt16(word, start), inTable, rowEnd);
                        }
                }
                return (0, false, false);
            }

            StringBuilder paragraph = new StringBuilder();
            List<string> cells = new List<string>();
            List<string[]> rows = new List<string[]>();
            Stack<bool> fields = new Stack<bool>();
            foreach ((char c, int fc) in characters) {
                if (c == '\x13') fields.Push(true);
                else if (c == '\x14' && fields.Count > 0) { fields.Pop(); fields.Push(false); }
                else if (c == '\x15' && fields.Count > 0) fields.Pop();
                else if (c != '\r' && c != '\x07') {
                    if (!fields.Contains(true) && (c >= ' ' || c == '\t' || c == '\v'))
                        paragraph.Append(c);
                }
                else {
                    (int style, bool inTable, bool rowEnd) = Properties(fc);
                    if (rowEnd) {
                        rows.Add(cells.ToArray());
                        cells.Clear();
                    }
                    else if (c == '\x07')
                        cells.Add(paragraph.ToString());
                    else if (inTable) {
                        paragraph.Append(' ');
                        continue;
                    }
                    else {
                        AddTable(package, rows);
                        rows.Clear();
                        AddParagraph(package, paragraph.ToString(), style >= 1 && style <= 9);
                    }
                    paragraph.Clear();
                }
            }
            AddTable(package, rows);
        }
    }
}
