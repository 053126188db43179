// Replacement for the outside editors library: the error provider namespace the spreadsheet protection module imports.
namespace DevExpress.XtraEditors.DXErrorProvider {
    /// <summary>Shows an error icon beside an editor, as its Windows Forms kin does.</summary>
    public partial class DXErrorProvider : System.Windows.Forms.ErrorProvider { }
}
