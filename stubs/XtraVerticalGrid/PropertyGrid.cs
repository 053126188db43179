// Replacement for the outside vertical grid library: a property grid whose rows can be hidden, made read-only, replaced and given editors.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid.Events;
using DevExpress.XtraVerticalGrid.Rows;

namespace DevExpress.XtraVerticalGrid.Rows {
    public partial class RowProperties {
        readonly BaseRow row;
        bool readOnly;
        internal RowProperties(BaseRow row, string fieldName) { this.row = row; FieldName = fieldName; }
        public string FieldName { get; }
        public bool ReadOnly { get => readOnly; set { readOnly = value; row.Grid.RowsChanged(); } }
    }
    /// <summary>The row of one property of the shown object, named by its field path ("Parent.Child" below the top level).</summary>
    public partial class BaseRow {
        bool visible = true;
        internal BaseRow(PropertyGridControl grid, string fieldName) { Grid = grid; Properties = new RowProperties(this, fieldName); }
        internal PropertyGridControl Grid { get; }
        public RowProperties Properties { get; }
        public bool Visible { get => visible; set { visible = value; Grid.RowsChanged(); } }
    }
}

namespace DevExpress.XtraVerticalGrid.Events {
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);
    public partial class CellValueChangedEventArgs : EventArgs {
        public CellValueChangedEventArgs(BaseRow row, object value) { Row = row; Value = value; }
        public BaseRow Row { get; }
        public object Value { get; }
    }
    public delegate void CustomPropertyDescriptorsEventHandler(object sender, CustomPropertyDescriptorsEventArgs e);
    /// <summary>Raised for the shown object and for each value whose rows open below it; Properties may be replaced.</summary>
    public partial class CustomPropertyDescriptorsEventArgs : EventArgs {
        public CustomPropertyDescriptorsEventArgs(object source, PropertyDescriptorCollection properties) { Source = source; Properties = properties; }
        public object Source { get; }
        public PropertyDescriptorCollection Properties { get; set; }
    }
}

namespace DevExpress.XtraVerticalGrid {
    /// <summary>The editor for every row of a type: the grid uses the UITypeEditor that the repository item's class names by its Editor attribute.</summary>
    public partial class DefaultEditor {
        public DefaultEditor(Type editingType, RepositoryItem editor) { EditingType = editingType; Editor = editor; }
        public Type EditingType { get; }
        public RepositoryItem Editor { get; }
    }
    public partial class PropertyGridOptionsView {
        readonly PropertyGridControl grid;
        bool showRootCategories = true;
        internal PropertyGridOptionsView(PropertyGridControl grid) { this.grid = grid; }
        /// <summary>
        /// This stub only stores the value and nothing reads it, so read-only rows look like any
        /// other; in the library this option decides whether read-only rows are drawn in their
        /// read-only appearance.
        /// </summary>
        public DefaultBoolean AllowReadOnlyRowAppearance { get; set; }
        public int FixedLineWidth { get; set; }
        /// <summary>Without root categories the rows show in the order the object declares them.</summary>
        public bool ShowRootCategories {
            get => showRootCategories;
            set { showRootCategories = value; grid.PropertySort = value ? PropertySort.Categorized : PropertySort.NoSort; }
        }
    }

    /// <summary>
    /// Shows SelectedObject through a wrapper whose properties carry the rows' settings: hidden rows are left out,
    /// read-only rows cannot be edited, CustomPropertyDescriptors may replace an object's properties, and
    /// DefaultEditors give the editors of their types. The same holds for the values whose rows open below.
    /// </summary>
    public partial class PropertyGridControl : PropertyGrid, ISupportInitialize {
        object source;
        bool notifying, rowsChanged;
        readonly Dictionary<string, BaseRow> rows = new Dictionary<string, BaseRow>();

        public PropertyGridControl() {
            OptionsView = new PropertyGridOptionsView(this);
            ToolbarVisible = false;
            HelpVisible = false;
            PropertyValueChanged += (s, e) => {
                string fieldName = (e.ChangedItem.PropertyDescriptor as RowDescriptor)?.FieldName;
                CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(fieldName == null ? null : GetRowByFieldName(fieldName), e.ChangedItem.Value));
            };
            ForwardKeys(this);
        }
        /// <summary>Keys pressed in the grid's parts (its rows, its text editor) reach the grid's own KeyDown.</summary>
        void ForwardKeys(Control control) {
            foreach (Control child in control.Controls) {
                child.KeyDown += (s, e) => OnKeyDown(e);
                ForwardKeys(child);
            }
        }
        public PropertyGridOptionsView OptionsView { get; }
        /// <summary>
        /// Only stored in this stub, and the border is not drawn from it, unlike the library's
        /// grid, whose border follows this style.
        /// </summary>
        public BorderStyles BorderStyle { get; set; }
        /// <summary>
        /// Stored and ignored by this stub; the library lays its bands of rows this far apart.
        /// </summary>
        public int BandsInterval { get; set; }
        public List<DefaultEditor> DefaultEditors { get; } = new List<DefaultEditor>();
        public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();
        public event EventHandler DataSourceChanged;
        public event CellValueChangedEventHandler CellValueChanged;
        public event CustomPropertyDescriptorsEventHandler CustomPropertyDescriptors;

        public new object SelectedObject {
            get => source;
            set {
                source = value;
                rows.Clear();
                Rebind();
                // Row changes made by the handlers show once, when they are done.
                notifying = true;
                try { DataSourceChanged?.Invoke(this, EventArgs.Empty); } finally { notifying = false; }
                if (rowsChanged) Rebind();
            }
        }
        void Rebind() {
            rowsChanged = false;
            base.SelectedObject = source == null ? null : new GridObject(this, source);
        }
        internal void RowsChanged() {
            if (notifying) rowsChanged = true;
            else Rebind();
        }
        /// <summary>Shows the current values of the object's properties again.</summary>
        public void UpdateData() => Refresh();

        /// <summary>The row of a field path, or null when the shown object has no such property.</summary>
        public BaseRow GetRowByFieldName(string fieldName) {
            object value = source;
            foreach (string name in fieldName.Split('.')) {
                PropertyDescriptor property = value == null ? null : TypeDescriptor.GetProperties(value)[name];
                if (property == null) return null;
                value = property.GetValue(value);
            }
            if (!rows.TryGetValue(fieldName, out BaseRow row)) rows[fieldName] = row = new BaseRow(this, fieldName);
            return row;
        }
        /// <summary>
        /// Empty here, so each row change rebinds at once even during setup; the library's grid
        /// holds back its updates between BeginInit and EndInit.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }

        internal PropertyDescriptorCollection GetRowDescriptors(object value, PropertyDescriptorCollection properties, string path) {
            CustomPropertyDescriptorsEventArgs e = new CustomPropertyDescriptorsEventArgs(value, properties);
            CustomPropertyDescriptors?.Invoke(this, e);
            List<PropertyDescriptor> result = new List<PropertyDescriptor>();
            foreach (PropertyDescriptor property in e.Properties) {
                string fieldName = path + property.Name;
                if (!rows.TryGetValue(fieldName, out BaseRow row) || row.Visible)
                    result.Add(new RowDescriptor(this, fieldName, property, row != null && row.Properties.ReadOnly));
            }
            return new PropertyDescriptorCollection(result.ToArray());
        }
        internal object GetEditor(Type propertyType, Type editorBaseType) {
            DefaultEditor defaultEditor = DefaultEditors.FirstOrDefault(d => d.EditingType == propertyType);
            return defaultEditor == null ? null : TypeDescriptor.GetEditor(defaultEditor.Editor, editorBaseType);
        }

        /// <summary>The shown object as the grid sees it: its properties are the rows' descriptors.</summary>
        sealed class GridObject : CustomTypeDescriptor {
            readonly PropertyGridControl grid;
            internal GridObject(PropertyGridControl grid, object target) : base(TypeDescriptor.GetProvider(target).GetTypeDescriptor(target)) {
                this.grid = grid;
                Target = target;
            }
            internal object Target { get; }
            public override PropertyDescriptorCollection GetProperties() => GetProperties(null);
            public override PropertyDescriptorCollection GetProperties(Attribute[] attributes) =>
                grid.GetRowDescriptors(Target, TypeDescriptor.GetProperties(Target, attributes), "");
            public override TypeConverter GetConverter() => new TypeConverter();
            // The grid keeps what this returns as its object, so it must stay the wrapper; the rows unwrap it.
            public override object GetPropertyOwner(PropertyDescriptor pd) => this;
        }
        static object Unwrap(object component) => component is GridObject gridObject ? gridObject.Target : component;

        sealed class RowDescriptor : PropertyDescriptor {
            readonly PropertyGridControl grid;
            readonly PropertyDescriptor inner;
            readonly bool readOnly;
            internal RowDescriptor(PropertyGridControl grid, string fieldName, PropertyDescriptor inner, bool readOnly) : base(inner) {
                this.grid = grid;
                this.inner = inner;
                this.readOnly = readOnly;
                FieldName = fieldName;
            }
            internal string FieldName { get; }
            public override Type ComponentType => inner.ComponentType;
            public override Type PropertyType => inner.PropertyType;
            public override bool IsReadOnly => readOnly || inner.IsReadOnly;
            public override TypeConverter Converter => new RowConverter(grid, FieldName + ".", inner.Converter);
            public override object GetValue(object component) => inner.GetValue(Unwrap(component));
            public override void SetValue(object component, object value) => inner.SetValue(Unwrap(component), value);
            public override bool CanResetValue(object component) => !IsReadOnly && inner.CanResetValue(Unwrap(component));
            public override void ResetValue(object component) => inner.ResetValue(Unwrap(component));
            public override bool ShouldSerializeValue(object component) => inner.ShouldSerializeValue(Unwrap(component));
            public override object GetEditor(Type editorBaseType) =>
                IsReadOnly ? null : grid.GetEditor(PropertyType, editorBaseType) ?? inner.GetEditor(editorBaseType);
        }

        /// <summary>A property's own converter whose sub-properties become rows too.</summary>
        sealed class RowConverter : TypeConverter {
            readonly PropertyGridControl grid;
            readonly string path;
            readonly TypeConverter inner;
            internal RowConverter(PropertyGridControl grid, string path, TypeConverter inner) { this.grid = grid; this.path = path; this.inner = inner; }
            static ITypeDescriptorContext Shown(ITypeDescriptorContext context) => context == null ? null : new ShownContext(context);
            public override bool GetPropertiesSupported(ITypeDescriptorContext context) => inner.GetPropertiesSupported(Shown(context));
            public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes) {
                PropertyDescriptorCollection properties = inner.GetProperties(Shown(context), value, attributes);
                return properties == null ? null : grid.GetRowDescriptors(value, properties, path);
            }
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => inner.CanConvertFrom(Shown(context), sourceType);
            public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) => inner.CanConvertTo(Shown(context), destinationType);
            public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) => inner.ConvertFrom(Shown(context), culture, value);
            public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) => inner.ConvertTo(Shown(context), culture, value, destinationType);
            public override bool GetCreateInstanceSupported(ITypeDescriptorContext context) => inner.GetCreateInstanceSupported(Shown(context));
            public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues) => inner.CreateInstance(Shown(context), propertyValues);
            public override bool GetStandardValuesSupported(ITypeDescriptorContext context) => inner.GetStandardValuesSupported(Shown(context));
            public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) => inner.GetStandardValuesExclusive(Shown(context));
            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) => inner.GetStandardValues(Shown(context));
            public override bool IsValid(ITypeDescriptorContext context, object value) => inner.IsValid(Shown(context), value);
        }
        /// <summary>The grid's context with the shown object as its Instance, in place of the grid's wrapper of it.</summary>
        sealed class ShownContext : ITypeDescriptorContext {
            readonly ITypeDescriptorContext inner;
            internal ShownContext(ITypeDescriptorContext inner) { this.inner = inner; }
            public object Instance => Unwrap(inner.Instance);
            public IContainer Container => inner.Container;
            public PropertyDescriptor PropertyDescriptor => inner.PropertyDescriptor;
            public object GetService(Type serviceType) => inner.GetService(serviceType);
            public void OnComponentChanged() => inner.OnComponentChanged();
            public bool OnComponentChanging() => inner.OnComponentChanging();
        }
    }
}
