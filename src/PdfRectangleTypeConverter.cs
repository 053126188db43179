/*
 * Converts PdfRectangle to and from text of four semicolon-separated edges, and in a property grid
 * lists only the four edge properties, in a fixed order. Because GetCreateInstanceSupported
 * returns true, an edit to one edge makes the grid call CreateInstance with all four current edge
 * values, and a new rectangle replaces the old one. The text form keeps at most two decimals, so
 * turning a rectangle into text and back can shift an edge slightly.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using DevExpress.Pdf;

namespace DevExpress.Docs.Demos {
    /// <summary>
    /// Shows a PdfRectangle in a property grid as "left; bottom; right; top" that can be typed over,
    /// and expands it to its four edges, each editable (the rectangle is rebuilt from them).
    /// </summary>
    public class PdfRectangleTypeConverter : ExpandableObjectConverter {
        static readonly string[] edgeNames = { "Left", "Bottom", "Right", "Top" };

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
            if (value is string text) {
                string[] parts = text.Split(';');
                if (parts.Length != 4)
                    throw new FormatException("Type four numbers: left; bottom; right; top.");
                // Each part is parsed as a double in the given culture, or the current one when
                // none is given, and a part that is not a number makes double.Parse throw. The
                // parts go to the constructor in the order left, bottom, right, top.
                double[] edges = Array.ConvertAll(parts, part => double.Parse(part.Trim(), culture ?? CultureInfo.CurrentCulture));
                return new PdfRectangle(edges[0], edges[1], edges[2], edges[3]);
            }
            return base.ConvertFrom(context, culture, value);
        }
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
            if (destinationType == typeof(string) && value is PdfRectangle rectangle)
                return string.Format(culture ?? CultureInfo.CurrentCulture, "{0:0.##}; {1:0.##}; {2:0.##}; {3:0.##}", rectangle.Left, rectangle.Bottom, rectangle.Right, rectangle.Top);
            return base.ConvertTo(context, culture, value, destinationType);
        }
        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context) {
            return true;
        }
        public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues) {
            return new PdfRectangle(Convert.ToDouble(propertyValues["Left"]), Convert.ToDouble(propertyValues["Bottom"]), Convert.ToDouble(propertyValues["Right"]), Convert.ToDouble(propertyValues["Top"]));
        }
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes) {
            PropertyDescriptorCollection all = TypeDescriptor.GetProperties(value, attributes);
            // Looks up each name in edgeNames among the rectangle's own properties and keeps only
            // those. Sorting by edgeNames then makes the grid show Left, Bottom, Right, Top rather
            // than its alphabetical order.
            PropertyDescriptor[] edges = Array.ConvertAll(edgeNames, name => all[name]);
            return new PropertyDescriptorCollection(edges).Sort(edgeNames);
        }
    }
}
