/*
 * Lists the module classes found by reflection on the left and, when one is picked, docks a fresh
 * instance of it in the panel that fills the rest. Items are added in ModuleTypes order, so the
 * selected index points straight into ModuleTypes. Each module shown replaces and disposes the
 * previous one and puts its name in the title.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.DXperience.Demos;

namespace DevExpress.Docs.Demos {
    /// <summary>The main window: the list of modules on the left, the chosen one docked beside it.</summary>
    public class MainForm : Form {
        readonly ListBox moduleList = new ListBox { Dock = DockStyle.Left, Width = 240, IntegralHeight = false };
        readonly Panel contentPanel = new Panel { Dock = DockStyle.Fill };

        public MainForm() {
            Text = Application.ProductName;
            ClientSize = new System.Drawing.Size(1200, 760);
            // Added before the list, the fill panel is docked last, so it takes only the space the
            // left-docked list leaves.
            Controls.Add(contentPanel);
            Controls.Add(moduleList);
            moduleList.Items.AddRange(ModuleTypes.Select(type => (object)type.Name).ToArray());
            moduleList.SelectedIndexChanged += (s, e) => ShowModule(ModuleTypes[moduleList.SelectedIndex]);
        }

        /// <summary>Every module the program holds: the TutorialControlBase classes of this assembly that no other module builds on.</summary>
        public static Type[] ModuleTypes { get; } = typeof(MainForm).Assembly.GetTypes()
            .Where(type => type.IsSubclassOf(typeof(TutorialControlBase)) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
            .Where(type => !typeof(MainForm).Assembly.GetTypes().Any(other => other.BaseType == type))
            .OrderBy(type => type.Name).ToArray();

        public TutorialControlBase CurrentModule { get; private set; }

        public void ShowModule(Type moduleType) {
            TutorialControlBase module = (TutorialControlBase)Activator.CreateInstance(moduleType);
            module.Dock = DockStyle.Fill;
            contentPanel.Padding = module.NoGap ? Padding.Empty : new Padding(8);
            Control previous = CurrentModule;
            // The new module goes in before the old one is taken out and disposed, so the panel is
            // not left empty between the two.
            contentPanel.Controls.Add(module);
            if (previous != null) {
                contentPanel.Controls.Remove(previous);
                previous.Dispose();
            }
            CurrentModule = module;
            Text = Application.ProductName + " - " + moduleType.Name;
        }
    }
}
