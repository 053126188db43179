// Replacement for the outside drawing library: DXImage, an image kept as its file's bytes (PNG, JPEG or BMP; as a PNG when PDFsharp does not take the file) for drawing into PDF pages.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using PdfSharp.Drawing;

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
                byte[] data = File.ReadAllBytes(dialog.FileName);
                try {
                    XImage.FromStream(new MemoryStream(data)).Dispose();
                }
                catch (InvalidOperationException) {
                    // A picture PDFsharp does not take as it is (a 2-bit palette PNG, say) goes to it as a 32-bit PNG.
                    try {
                        using (Image image = Image.FromStream(new MemoryStream(data)))
                        using (Bitmap bitmap = new Bitmap(image))
                        using (MemoryStream png = new MemoryStream()) {
                            bitmap.Save(png, ImageFormat.Png);
                            data = png.ToArray();
                        }
                    }
                    catch (ArgumentException) {
                        XtraMessageBox.Show("The file is not a picture: " + dialog.FileName, "Image", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return value;
                    }
                }
                return DXImage.FromStream(new MemoryStream(data));
            }
        }
    }
}
