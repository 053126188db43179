// Replacement for the outside drawing library: DXImage, an image kept as its file's bytes (PNG, JPEG or BMP) for drawing into PDF pages.
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;

namespace DevExpress.Drawing {
    [Editor(typeof(DXImageEditor), typeof(UITypeEditor))]
    public partial class DXImage {
        DXImage(byte[] data) { Data = data; }
        internal byte[] Data { get; }
        public static DXImage FromStream(Stream stream) {
            MemoryStream copy = new MemoryStream();
            stream.CopyTo(copy);
            return new DXImage(copy.ToArray());
        }
        public override string ToString() => "(Image)";
    }

    /// <summary>Lets a property grid pick an image file for a DXImage property.</summary>
    class DXImageEditor : UITypeEditor {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) => UITypeEditorEditStyle.Modal;
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "Images|*.png;*.jpg;*.jpeg;*.bmp" }) {
                if (dialog.ShowDialog() != DialogResult.OK)
                    return value;
                using (Stream stream = File.OpenRead(dialog.FileName))
                    return DXImage.FromStream(stream);
            }
        }
    }
}
