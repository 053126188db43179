using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraSplashScreen;

namespace DevExpress.Docs.Demos.Pdf.Forms {
    /// <summary>The commands the annotation retrieval sends to its progress form.</summary>
    public enum WaitFormCommand {
        /// <summary>The argument is the progress, 0 to 100.</summary>
        CmdId,
        /// <summary>The argument is the module whose retrieval the Cancel button stops.</summary>
        CancelId
    }

    /// <summary>A wait form with a caption, a progress bar and a Cancel button.</summary>
    public class PdfProgressForm : WaitForm {
        readonly Label captionLabel = new Label { Location = new Point(12, 12), AutoSize = true };
        readonly ProgressBar progressBar = new ProgressBar { Location = new Point(12, 36), Size = new Size(276, 18) };
        PdfTextMarkupAnnotations module;

        public PdfProgressForm() {
            ClientSize = new Size(300, 96);
            Button cancelButton = new Button { Text = "Cancel", Location = new Point(213, 62) };
            cancelButton.Click += (s, e) => module?.CancelAnnotationsRetrieving();
            Controls.AddRange(new Control[] { captionLabel, progressBar, cancelButton });
        }

        public override void SetCaption(string caption) {
            captionLabel.Text = caption;
        }

        public override void ProcessCommand(Enum cmd, object arg) {
            if (cmd is WaitFormCommand command) {
                if (command == WaitFormCommand.CmdId)
                    progressBar.Value = (int)arg;
                else
                    module = (PdfTextMarkupAnnotations)arg;
            }
        }
    }
}
