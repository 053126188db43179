// Replacement for the outside utility library: tri-state settings, super tooltips, SVG images, GraphicsCache and the command base.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace DevExpress.Utils {
    public enum DefaultBoolean { True, False, Default }

    /// <summary>A tooltip made of items; the controls show the items' texts, one per line.</summary>
    public partial class SuperToolTip {
        public List<BaseToolTipItem> Items { get; } = new List<BaseToolTipItem>();
        public override string ToString() => string.Join(Environment.NewLine, Items.ConvertAll(item => item.Text));
    }
    public partial class BaseToolTipItem {
        public string Text { get; set; }
    }
    public partial class ToolTipTitleItem : BaseToolTipItem { }
}

namespace DevExpress.Utils.Svg {
    /// <summary>An SVG picture kept as its markup. Resources give it as the SVG text or its bytes; nothing here rasterizes it.</summary>
    [Serializable, TypeConverter(typeof(SvgImageConverter))]
    public partial class SvgImage {
        public SvgImage(byte[] data) { Data = data; }
        public byte[] Data { get; }
    }
    public partial class SvgImageConverter : TypeConverter {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) =>
            sourceType == typeof(string) || sourceType == typeof(byte[]) || base.CanConvertFrom(context, sourceType);
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
            if (value is string text) return new SvgImage(Encoding.UTF8.GetBytes(text));
            if (value is byte[] bytes) return new SvgImage(bytes);
            return base.ConvertFrom(context, culture, value);
        }
    }
}

namespace DevExpress.Utils.Drawing {
    /// <summary>Drawing over the Graphics of a paint event; brushes are made per call.</summary>
    public partial class GraphicsCache : IDisposable {
        public GraphicsCache(PaintEventArgs e) { Graphics = e.Graphics; }
        public Graphics Graphics { get; }
        public void FillRectangle(Color color, RectangleF rectangle) {
            using (SolidBrush brush = new SolidBrush(color))
                Graphics.FillRectangle(brush, rectangle);
        }
        public void Dispose() { }
    }
}

namespace DevExpress.Utils.Commands {
    /// <summary>The base of the commands the controls offer; Execute does the command's work.</summary>
    public abstract partial class Command {
        public abstract void Execute();
    }
}
