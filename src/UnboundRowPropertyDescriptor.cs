using System;
using System.ComponentModel;

namespace DevExpress.Docs.Demos {
    /// <summary>
    /// A grid row named and typed as given that shows, and writes back, that property of one fixed
    /// object rather than of the object the grid lists; the row is empty when that object is null.
    /// </summary>
    public class UnboundRowPropertyDescriptor : PropertyDescriptor {
        readonly Type propertyType;
        readonly object source;

        public UnboundRowPropertyDescriptor(string name, Type propertyType, object source) : base(name, null) {
            this.propertyType = propertyType;
            this.source = source;
        }

        PropertyDescriptor SourceProperty {
            get { return source == null ? null : TypeDescriptor.GetProperties(source)[Name]; }
        }

        public override Type ComponentType {
            get { return typeof(object); }
        }
        public override Type PropertyType {
            get { return propertyType; }
        }
        public override bool IsReadOnly {
            get { return SourceProperty == null || SourceProperty.IsReadOnly; }
        }
        public override object GetValue(object component) {
            return SourceProperty == null ? null : SourceProperty.GetValue(source);
        }
        public override void SetValue(object component, object value) {
            if (SourceProperty == null)
                return;
            SourceProperty.SetValue(source, value);
            OnValueChanged(component, EventArgs.Empty);
        }
        public override bool CanResetValue(object component) {
            return false;
        }
        public override void ResetValue(object component) {
        }
        public override bool ShouldSerializeValue(object component) {
            return false;
        }
    }
}
