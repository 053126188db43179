/*
 * Converts between PdfRGBColor, whose components run from 0 to 1, and text of three integers from
 * 0 to 255. ConvertFrom clamps each typed integer and divides it by 255, and ConvertTo multiplies
 * back and rounds, so a typed value comes back as typed. Other source and target types go to the
 * base TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using DevExpress.Pdf;

namespace DevExpress.Docs.Demos {
    /// <summary>
    /// Shows a PdfRGBColor in a property grid as "red; green; blue" in 0..255, which can be typed over.
    /// </summary>
    public class PdfRGBColorConverter : TypeConverter {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
            if (value is string text) {
                string[] parts = text.Split(';');
                if (parts.Length != 3)
                    throw new FormatException("Type three numbers from 0 to 255: red; green; blue.");
                // Each part is parsed as an integer in the given culture, or the current one when
                // none is given, then clamped to 0..255 and divided by 255. For example, "300; -5;
                // 128" gives 1, 0 and about 0.502. A part that is not an integer makes int.Parse
                // throw.
                double[] components = Array.ConvertAll(parts, part => Math.Max(0, Math.Min(255, int.Parse(part.Trim(), culture ?? CultureInfo.CurrentCulture))) / 255.0);
                return new PdfRGBColor(components[0], components[1], components[2]);
            }
            return base.ConvertFrom(context, culture, value);
        }
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
            if (destinationType == typeof(string) && value is PdfRGBColor color)
                return string.Format(culture ?? CultureInfo.CurrentCulture, "{0}; {1}; {2}", ToByte(color.R), ToByte(color.G), ToByte(color.B));
            return base.ConvertTo(context, culture, value, destinationType);
        }
        static int ToByte(double component) {
            // Rounds to the nearest integer, so 0.502 gives 128. Nothing is clamped here, so a
            // component outside 0..1 gives a number outside 0..255.
            return (int)Math.Round(component * 255);
        }
    }

    /// <summary>The same converter under the name the text markup module registers.</summary>
    public class PdfRGBColorTypeConverter : PdfRGBColorConverter {
    }
}
