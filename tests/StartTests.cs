/*
 * Drives the main form's module list. It checks that the list shows exactly the fifteen module
 * types, by name and in declared order, then selects each entry and checks which module is shown.
 */
using System.Linq;
using System.Windows.Forms;
using DevExpress.Docs.Demos;
using Xunit;

namespace Tests {
    public class StartTests {
        [Fact]
        public void MainWindowListsEveryModuleAndShowsTheChosenOneDocked() {
            using (MainForm form = new MainForm()) {
                ListBox list = form.Controls.OfType<ListBox>().Single();
                Assert.Equal(15, MainForm.ModuleTypes.Length);
                Assert.Equal(MainForm.ModuleTypes.Select(type => type.Name), list.Items.Cast<string>());
                // No listed module type may be the direct base class of another listed one.
                Assert.DoesNotContain(MainForm.ModuleTypes, type => MainForm.ModuleTypes.Any(other => other.BaseType == type));
                foreach (System.Type type in MainForm.ModuleTypes) {
                    list.SelectedItem = type.Name;
                    Assert.IsType(type, form.CurrentModule);
                    Assert.Equal(DockStyle.Fill, form.CurrentModule.Dock);
                    // NoGap must hold exactly when the host's padding is empty.
                    Assert.Equal(form.CurrentModule.NoGap, form.CurrentModule.Parent.Padding == Padding.Empty);
                }
            }
        }
    }
}
