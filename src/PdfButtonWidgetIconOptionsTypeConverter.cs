using System;
using System.ComponentModel;
using System.Globalization;
using DevExpress.Pdf;

namespace DevExpress.Docs.Demos {
    /// <summary>
    /// Lets a property grid expand a push button's icon options to their rows, and sums them up on
    /// the collapsed row as "scale condition, scale type".
    /// </summary>
    public class PdfButtonWidgetIconOptionsTypeConverter : ExpandableObjectConverter {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
            if (destinationType == typeof(string) && value is PdfButtonWidgetIconOptions options)
                return string.Format(culture ?? CultureInfo.CurrentCulture, "{0}, {1}", options.ScaleCondition, options.ScaleType);
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
