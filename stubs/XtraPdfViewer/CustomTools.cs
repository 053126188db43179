// Plain stand-in for the outside PDF viewer's custom tools namespace: the page content module imports it but uses none of its types.
namespace DevExpress.XtraPdfViewer.CustomTools {
    static class NamespaceAnchor { }
}
