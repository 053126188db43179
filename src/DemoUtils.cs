using System.ComponentModel;
using System.Diagnostics;
using System.IO;

namespace DevExpress.Docs.Demos {
    public static class DemoUtils {
        /// <summary>The path of a sample file in the Data folder beside the program.</summary>
        public static string GetRelativePath(string name) =>
            Path.Combine(Path.GetDirectoryName(typeof(DemoUtils).Assembly.Location), "Data", name);

        /// <summary>Opens the file with the program the system associates with it.</summary>
        public static void PreviewDocument(string path) {
            try {
                Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
            }
            catch (Win32Exception) {
                // No program is associated with the file: there is nothing to show it in.
            }
        }
    }
}
