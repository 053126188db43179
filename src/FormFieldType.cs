using System;

namespace DevExpress.Docs.Demos {
    /// <summary>The content types the accordion drags onto the viewer.</summary>
    public static class FormFieldType {
        static readonly string[] types = { "text", "image", "shape", "path" };

        public static bool IsValidType(string type) => Array.IndexOf(types, type) >= 0;
    }
}
