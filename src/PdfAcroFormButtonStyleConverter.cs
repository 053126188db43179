/*
 * Lets a property grid edit a nullable button style as a closed drop-down in which null, shown as
 * "(None)", comes before the enum's values. Text from the grid is trimmed, and blank text or
 * "(None)" becomes null; any other text is parsed as a style name.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using DevExpress.Pdf;

namespace DevExpress.Docs.Demos {
    /// <summary>
    /// Edits a check mark style that may be unset (PdfAcroFormButtonStyle?): a drop-down of the
    /// styles led by "(None)", which stands for null.
    /// </summary>
    public class PdfAcroFormButtonStyleConverter : TypeConverter {
        const string noneText = "(None)";

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
            if (value is string text) {
                text = text.Trim();
                if (text.Length == 0 || text == noneText)
                    return null;
                // Parsing ignores case. Text that names no style throws from Enum.Parse, and a
                // numeric string parses even to a number no style has.
                return (PdfAcroFormButtonStyle)Enum.Parse(typeof(PdfAcroFormButtonStyle), text, true);
            }
            return base.ConvertFrom(context, culture, value);
        }
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
            if (destinationType == typeof(string))
                return value == null ? noneText : value.ToString();
            return base.ConvertTo(context, culture, value, destinationType);
        }
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context) {
            return true;
        }
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) {
            // Exclusive values make the grid offer only the list, with no typed entry.
            return true;
        }
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) {
            object[] values = Enum.GetValues(typeof(PdfAcroFormButtonStyle)).Cast<object>().ToArray();
            return new StandardValuesCollection(new object[] { null }.Concat(values).ToArray());
        }
    }
}
