// Replacement for the outside splash screen library: a wait form shown over the program while it works.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraSplashScreen {
    /// <summary>The base of wait forms: a small borderless window whose caption and commands come from SplashScreenManager.</summary>
    public partial class WaitForm : Form {
        public WaitForm() {
            FormBorderStyle = FormBorderStyle.FixedSingle;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            TopMost = true;
        }
        public virtual void SetCaption(string caption) { Text = caption; }
        public virtual void ProcessCommand(Enum cmd, object arg) { }
    }

    /// <summary>
    /// Shows one wait form at a time, on the program's own thread: while it is shown the parent's form takes no
    /// input, and each command sent lets the wait form handle its pending input (its Cancel button, say).
    /// </summary>
    public partial class SplashScreenManager {
        WaitForm form;
        Form disabledForm;
        public static SplashScreenManager Default { get; private set; }

        public static void ShowForm(Control parent, Type formType, bool useFadeIn, bool useFadeOut) {
            CloseForm();
            SplashScreenManager manager = new SplashScreenManager { form = (WaitForm)Activator.CreateInstance(formType) };
            Form owner = parent?.FindForm();
            if (owner != null && owner.Visible) {
                manager.disabledForm = owner;
                owner.Enabled = false;
            }
            Default = manager;
            manager.form.Show();
            manager.form.Update();
        }
        public static void CloseForm() {
            SplashScreenManager manager = Default;
            Default = null;
            if (manager == null) return;
            manager.form.Close();
            manager.form.Dispose();
            if (manager.disabledForm != null) {
                manager.disabledForm.Enabled = true;
                // The wait form had the focus: it goes back to the window the wait form covered.
                manager.disabledForm.Activate();
            }
        }
        public void SetWaitFormCaption(string caption) { form.SetCaption(caption); form.Update(); }
        public void SendCommand(Enum cmd, object arg) {
            form.ProcessCommand(cmd, arg);
            Application.DoEvents();
        }
    }
}
