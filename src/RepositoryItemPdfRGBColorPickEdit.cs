/*
 * The constructor registers a type description provider for this instance, so TypeDescriptor
 * queries about the item pass through EditorProvider. Its descriptor answers a UITypeEditor
 * request with a ColorEditor holding this item and passes every other request to the default
 * descriptor. ColorEditor opens a modal color dialog, converts between PdfRGBColor's 0..1
 * components and 0..255 bytes in both directions, and paints the value as a filled swatch.
 * AutomaticColor is used only by that editor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using DevExpress.Pdf;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.Docs.Demos {
    /// <summary>
    /// The grid editor for PdfRGBColor rows: a colour swatch in the cell and a colour dialog that
    /// starts from the row's colour, or from AutomaticColor when the row has none. A property grid
    /// asks the item for its editor (TypeDescriptor.GetEditor), so the item hands out one bound to itself.
    /// </summary>
    public class RepositoryItemPdfRGBColorPickEdit : RepositoryItemButtonEdit {
        public RepositoryItemPdfRGBColorPickEdit() {
            // The provider is registered for this instance, not for the type, so other objects
            // keep the default editor lookup.
            TypeDescriptor.AddProvider(new EditorProvider(this), this);
        }

        public string Name { get; set; }
        public bool AutoHeight { get; set; }
        public Color AutomaticColor { get; set; }

        /// <summary>
        /// Scales each 0..1 component to a byte and rounds, so 0.502 gives 128.
        /// </summary>
        static Color ToColor(PdfRGBColor color) {
            return Color.FromArgb((int)Math.Round(color.R * 255), (int)Math.Round(color.G * 255), (int)Math.Round(color.B * 255));
        }

        sealed class EditorProvider : TypeDescriptionProvider {
            readonly RepositoryItemPdfRGBColorPickEdit item;
            /// <summary>
            /// Wrapping the provider already registered for the item lets the base class return the
            /// ordinary descriptor, which EditorDescriptor then extends with the editor override.
            /// </summary>
            public EditorProvider(RepositoryItemPdfRGBColorPickEdit item) : base(TypeDescriptor.GetProvider(item)) {
                this.item = item;
            }
            public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance) {
                return new EditorDescriptor(base.GetTypeDescriptor(objectType, instance), item);
            }
        }

        sealed class EditorDescriptor : CustomTypeDescriptor {
            readonly RepositoryItemPdfRGBColorPickEdit item;
            public EditorDescriptor(ICustomTypeDescriptor parent, RepositoryItemPdfRGBColorPickEdit item) : base(parent) {
                this.item = item;
            }
            public override object GetEditor(Type editorBaseType) {
                return editorBaseType == typeof(UITypeEditor) ? new ColorEditor(item) : base.GetEditor(editorBaseType);
            }
        }

        sealed class ColorEditor : UITypeEditor {
            readonly RepositoryItemPdfRGBColorPickEdit item;
            public ColorEditor(RepositoryItemPdfRGBColorPickEdit item) {
                this.item = item;
            }
            public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
                return UITypeEditorEditStyle.Modal;
            }
            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
                using (ColorDialog dialog = new ColorDialog()) {
                    dialog.FullOpen = true;
                    // Any value that is not a PdfRGBColor, null included, starts the dialog from
                    // AutomaticColor.
                    dialog.Color = value is PdfRGBColor color ? ToColor(color) : item.AutomaticColor;
                    // Cancelling returns the incoming value, so the grid keeps the old color.
                    if (dialog.ShowDialog() != DialogResult.OK)
                        return value;
                    // The dialog's alpha is ignored, and each byte is divided by 255, so 255 gives
                    // a component of 1.
                    return new PdfRGBColor(dialog.Color.R / 255.0, dialog.Color.G / 255.0, dialog.Color.B / 255.0);
                }
            }
            public override bool GetPaintValueSupported(ITypeDescriptorContext context) {
                return true;
            }
            public override void PaintValue(PaintValueEventArgs e) {
                // A value that is not a PdfRGBColor leaves the swatch area unpainted.
                if (e.Value is PdfRGBColor color)
                    using (SolidBrush brush = new SolidBrush(ToColor(color)))
                        e.Graphics.FillRectangle(brush, e.Bounds);
            }
        }
    }
}
