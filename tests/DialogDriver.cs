using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests {
    /// <summary>
    /// Answers the modal dialogs that a module's handler opens, as a user would: each file dialog gets
    /// the next of the given paths (null cancels it), and each message box is closed with its first
    /// button, its text kept in Messages.
    /// </summary>
    sealed class DialogDriver : IDisposable {
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        readonly Queue<string> paths;
        readonly HashSet<Form> answered = new HashSet<Form>();
        readonly Timer timer = new Timer { Interval = 50 };
        public List<string> Messages { get; } = new List<string>();

        public DialogDriver(params string[] paths) {
            this.paths = new Queue<string>(paths);
            timer.Tick += (s, e) => Answer();
            timer.Start();
        }

        /// <summary>Runs the action with this driver answering its dialogs, and returns the message boxes' texts.</summary>
        public static List<string> Run(Action action, params string[] paths) {
            using (DialogDriver driver = new DialogDriver(paths)) {
                action();
                return driver.Messages;
            }
        }

        /// <summary>
        /// Each answer is posted rather than given inside the tick, so that a dialog the answer opens
        /// (a message box about the chosen folder, say) is answered by a later tick.
        /// </summary>
        void Answer() {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToArray()) {
                if (!answered.Add(form))
                    continue;
                string typeName = form.GetType().FullName;
                if (typeName == "System.Windows.Forms.MessageBox+MessageBoxForm") {
                    Messages.Add((string)form.GetType().GetField("msgbox_text", Private).GetValue(form));
                    Button[] buttons = (Button[])form.GetType().GetField("buttons", Private).GetValue(form);
                    form.BeginInvoke(new Action(buttons.First(b => b != null).PerformClick));
                }
                else if (typeName == "System.Windows.Forms.CommonDialog+DialogForm") {
                    FileDialog dialog = (FileDialog)form.GetType().GetField("owner", Private).GetValue(form);
                    string path = paths.Count > 0 ? paths.Dequeue() : null;
                    string button = path == null ? "cancelButton" : "openSaveButton";
                    if (path != null)
                        ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Private).GetValue(dialog)).Text = path;
                    form.BeginInvoke(new Action(((Button)typeof(FileDialog).GetField(button, Private).GetValue(dialog)).PerformClick));
                }
            }
        }

        public void Dispose() {
            timer.Stop();
            timer.Dispose();
        }
    }
}
