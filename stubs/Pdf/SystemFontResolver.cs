// Replacement for the outside PDF library: its use of the installed fonts, as a PDFsharp font resolver that finds a family's font files with fontconfig.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using PdfSharp.Fonts;

namespace DevExpress.Pdf {
    /// <summary>Maps a family and style to the installed TrueType file fc-match finds for them; a family not installed goes to the failsafe resolver.</summary>
    class SystemFontResolver : IFontResolver {
        readonly IFontResolver failsafe = new PdfSharp.Snippets.Font.FailsafeFontResolver();

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic) {
            string pattern = familyName + ":fontformat=TrueType" + (bold ? ":bold" : "") + (italic ? ":italic" : "");
            ProcessStartInfo start = new ProcessStartInfo("fc-match", $"-f \"%{{family}}\\n%{{weight}}\\n%{{slant}}\\n%{{file}}\" \"{pattern}\"") { UseShellExecute = false, RedirectStandardOutput = true };
            string[] found;
            using (Process process = Process.Start(start))
                found = process.StandardOutput.ReadToEnd().Split('\n');
            if (found.Length < 4 || !found[0].Split(',').Contains(familyName, StringComparer.OrdinalIgnoreCase))
                return failsafe.ResolveTypeface(familyName, bold, italic);
            // A family without a bold or italic face has it simulated.
            return new FontResolverInfo(found[3], bold && !(int.TryParse(found[1], out int weight) && weight >= 200), italic && found[2] == "0");
        }

        public byte[] GetFont(string faceName) => File.Exists(faceName) ? File.ReadAllBytes(faceName) : failsafe.GetFont(faceName);
    }
}
