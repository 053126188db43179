using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Tests {
    /// <summary>Reaches a module's private fields and handlers, as its Designer code wires them.</summary>
    static class ModuleAccess {
        const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;
        public static T Field<T>(object target, string name) => (T)target.GetType().GetField(name, Private).GetValue(target);
        public static void Call(object target, string name, params object[] args) => target.GetType().GetMethod(name, Private).Invoke(target, args);

        /// <summary>Types text into the grid's row of that label, through the row's own entry as its text editor does.</summary>
        public static void Type(PropertyGrid grid, string label, string text) {
            GridItem root = grid.SelectedGridItem;
            while (root.Parent != null)
                root = root.Parent;
            IEnumerable<GridItem> All(GridItem item) => new[] { item }.Concat(item.GridItems.Cast<GridItem>().SelectMany(All));
            GridItem row = All(root).First(i => i.Label == label);
            row.GetType().GetMethod("SetValue").Invoke(row, new object[] { text, null });
        }
    }
}
