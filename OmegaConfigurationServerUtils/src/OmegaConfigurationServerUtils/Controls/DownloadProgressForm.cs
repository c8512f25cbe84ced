/*
 * A modal progress dialog for a WebClient file download. SetDownloadClient hooks the client's
 * progress and completion events, and their work is moved onto the UI thread. Completion only
 * records a result; a timer started in the constructor closes the dialog with that result once the
 * dialog is showing. Cancel asks the client to stop and closes at once with Cancel.
 * SetDownloadClient must be called before the download starts, or early events are missed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Windows.Forms;

namespace OmegaConfigurationServerUtils.Controls
{
    /// <summary>
    /// Shows a download's progress; closes with OK when it completes, with Cancel when it fails or
    /// the user cancels it.
    /// </summary>
    public class DownloadProgressForm : Form
    {
        private readonly Label lblFileName = new Label { AutoSize = false, AutoEllipsis = true, Location = new Point(12, 12), Size = new Size(376, 20) };
        private readonly ProgressBar progressBar = new ProgressBar { Location = new Point(12, 38), Size = new Size(376, 23) };
        private readonly Button btnCancel = new Button { Text = "Cancel", Location = new Point(313, 70) };
        private WebClient client;
        /// <summary>
        /// Null until the download ends; then OK for success, or Cancel for an error or a
        /// cancellation.
        /// </summary>
        private DialogResult? finished;
        private readonly Timer poll = new Timer { Interval = 100 };

        public DownloadProgressForm()
        {
            Text = "Downloading";
            ClientSize = new Size(400, 104);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            Controls.AddRange(new Control[] { lblFileName, progressBar, btnCancel });
            CancelButton = btnCancel;
            // The download's end may come on another thread, before or while the dialog shows: the dialog's own loop picks it up.
            poll.Tick += (s, e) =>
            {
                if (finished.HasValue && Visible)
                {
                    poll.Stop();
                    // Setting DialogResult on a modal form that is showing closes it.
                    DialogResult = finished.Value;
                }
            };
            poll.Start();
            btnCancel.Click += (s, e) =>
            {
                // The client may not have been set yet, hence the null check. The completion event
                // that follows a cancellation reports Cancelled, but by then the dialog has
                // already closed.
                client?.CancelAsync();
                DialogResult = DialogResult.Cancel;
            };
        }

        public void SetDownloadClient(WebClient webClient)
        {
            client = webClient;
            // Clamped to 0 through 100, because ProgressBar.Value throws outside its range.
            client.DownloadProgressChanged += (s, e) => OnUIThread(() => progressBar.Value = Math.Max(0, Math.Min(100, e.ProgressPercentage)));
            client.DownloadFileCompleted += (s, e) => OnUIThread(() => Finish(e.Error == null && !e.Cancelled ? DialogResult.OK : DialogResult.Cancel));
        }

        public void SetFileName(string filename)
        {
            lblFileName.Text = filename;
        }

        private void Finish(DialogResult result)
        {
            finished = result;
        }

        private void OnUIThread(Action action)
        {
            // Events that arrive after the form is disposed are dropped, since invoking on a
            // disposed control throws.
            if (IsDisposed)
            {
                return;
            }
            if (InvokeRequired)
            {
                BeginInvoke(action);
            }
            else
            {
                action();
            }
        }
    }
}
