using DevExpress.DXperience.Demos;

namespace DevExpress.Docs.Demos {
    /// <summary>The base of the PDF modules that build on it.</summary>
    public class PdfTutorialControl : TutorialControlBase {
    }
}
