// Replacement for the outside word-processing library: a small RTF reader (paragraph text) and writer (paragraph text and document protection).
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DevExpress.XtraRichEdit.API.Native;
using NPOI.POIFS.Crypt;

namespace DevExpress.XtraRichEdit {
    static class RtfFormat {
        internal static readonly Encoding Encoding = Encoding.GetEncoding(1252);
        /// <summary>Destinations whose content is not document text.</summary>
        static readonly HashSet<string> skippedDestinations = new HashSet<string> {
            "fonttbl", "colortbl", "stylesheet", "info", "pict", "header", "headerl", "headerr", "headerf", "footer", "footerl", "footerr",
            "footerf", "footnote", "fldinst", "object", "listtable", "listoverridetable", "rsidtbl", "generator", "themedata", "latentstyles" };
        static readonly Dictionary<string, string> symbols = new Dictionary<string, string> {
            ["tab"] = "\t", ["emdash"] = "\u2014", ["endash"] = "\u2013", ["bullet"] = "\u2022", ["lquote"] = "\u2018", ["rquote"] = "\u2019",
            ["ldblquote"] = "\u201C", ["rdblquote"] = "\u201D", ["~"] = "\u00A0" };

        /// <summary>The text of each paragraph; \par and \line end one.</summary>
        internal static List<string> Read(string rtf) {
            List<string> paragraphs = new List<string>();
            StringBuilder text = new StringBuilder();
            Stack<(bool skip, int uc)> groups = new Stack<(bool, int)>();
            bool skip = false;
            int uc = 1, pendingSkip = 0;
            void Append(string s) {
                if (pendingSkip > 0) pendingSkip--;
                else if (!skip) text.Append(s);
            }
            for (int i = 0; i < rtf.Length; i++) {
                char c = rtf[i];
                if (c == '{') groups.Push((skip, uc));
                else if (c == '}') { if (groups.Count > 0) (skip, uc) = groups.Pop(); }
                else if (c == '\r' || c == '\n') continue;
                else if (c != '\\') Append(c.ToString());
                else if (++i < rtf.Length) {
                    c = rtf[i];
                    if (c == '*') skip = true;
                    else if (c == '\'') {
                        Append(Encoding.GetString(new[] { System.Convert.ToByte(rtf.Substring(i + 1, 2), 16) }));
                        i += 2;
                    }
                    else if (!char.IsLetter(c)) {
                        if (c == '\r' || c == '\n') EndParagraph();
                        else Append(symbols.TryGetValue(c.ToString(), out string symbol) ? symbol : c == '_' ? "-" : c == '-' ? "" : c.ToString());
                    }
                    else {
                        int start = i;
                        while (i < rtf.Length && char.IsLetter(rtf[i])) i++;
                        string word = rtf.Substring(start, i - start);
                        start = i;
                        if (i < rtf.Length && rtf[i] == '-') i++;
                        while (i < rtf.Length && char.IsDigit(rtf[i])) i++;
                        int? parameter = i > start ? int.Parse(rtf.Substring(start, i - start)) : (int?)null;
                        if (i >= rtf.Length || rtf[i] != ' ') i--;
                        // A \line ends the paragraph here, just as \par does, while the library
                        // reads it as a line break inside the same paragraph.
                        if (skippedDestinations.Contains(word)) skip = true;
                        else if (word == "par" || word == "line") EndParagraph();
                        else if (word == "uc") uc = parameter ?? 1;
                        else if (word == "u") { Append(((char)(parameter ?? 0)).ToString()); pendingSkip = uc; }
                        else if (symbols.TryGetValue(word, out string symbol)) Append(symbol);
                    }
                }
            }
            if (text.Length > 0) paragraphs.Add(text.ToString());
            return paragraphs;

            void EndParagraph() {
                if (!skip) { paragraphs.Add(text.ToString()); text.Clear(); }
            }
        }

        /// <summary>
        /// Writes the paragraphs, and the document's protection: \readprot or \annotprot with the matching \protlevel,
        /// enforced, and the legacy 32-bit hash of the password in \*\password.
        /// </summary>
        internal static string Write(Document document) {
            StringBuilder rtf = new StringBuilder(@"{\rtf1\ansi\ansicpg1252\deff0{\fonttbl{\f0\fswiss Calibri;}}");
            bool readOnly = document.Package.IsEnforcedReadonlyProtection(), comments = document.Package.IsEnforcedCommentsProtection();
            if (readOnly || comments) {
                rtf.Append(readOnly ? @"\readprot\enforceprot1\protlevel3" : @"\annotprot\enforceprot1\protlevel1");
                if (!string.IsNullOrEmpty(document.ProtectionPassword))
                    rtf.Append(@"{\*\password ").Append(CryptoFunctions.CreateXorVerifier2(document.ProtectionPassword).ToString("x8")).Append('}');
            }
            rtf.AppendLine();
            // Every paragraph is written in the one font at 11 points (\fs counts half-points)
            // without its own formatting, which the library's RTF export keeps.
            foreach (string paragraph in document.Paragraphs)
                rtf.Append(@"\pard\f0\fs22 ").Append(Escape(paragraph)).AppendLine(@"\par");
            return rtf.Append('}').ToString();
        }
        static string Escape(string text) => string.Concat(text.Select(c =>
            c == '\\' || c == '{' || c == '}' ? "\\" + c : c == '\t' ? @"\tab " : c > 127 ? @"\u" + (short)c + "?" : c.ToString()));
    }
}
