// Stand-in for the framework: the modal form of a popup window (its view, its actions, the dialog's OK and Cancel); only what the program calls.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Win.Editors;

namespace DevExpress.ExpressApp.Win.Templates
{
    /// <summary>Closes when its window closes; closing it otherwise (the X) cancels the dialog.</summary>
    class PopupWindowForm : Form, IFrameTemplate
    {
        readonly WinApplication application;
        readonly Window window;
        readonly DialogController dialog;
        readonly FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Padding = new Padding(6) };
        bool windowClosed, cancelling;

        public PopupWindowForm(WinApplication application, Window window)
        {
            this.application = application;
            this.window = window;
            // The dialog controller the caller gave comes after the ones every window gets.
            dialog = window.Controllers.OfType<DialogController>().LastOrDefault();
            Text = window.View?.Caption;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;
            var viewPanel = new Panel { Dock = DockStyle.Fill };
            var toolBar = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
            Host = new FrameHost(application, window, viewPanel, toolBar, a => !(a.Controller is DialogController));
            if (dialog != null)
            {
                var accept = AddButton(dialog.AcceptAction);
                AcceptButton = accept;
                Host.ProcessCurrentObject = () => { if (accept.Enabled) accept.PerformClick(); };
                var cancel = AddButton(dialog.CancelAction);
                CancelButton = cancel;
                cancel.DialogResult = DialogResult.None;
                Host.Refreshed += (s, e) => ShowButtons();
            }
            Controls.Add(viewPanel);
            Controls.Add(toolBar);
            Controls.Add(buttons);
            window.Closed += WindowClosed;
            Host.ShowView();
            var editor = viewPanel.Controls.Count > 0 ? viewPanel.Controls[0] as ObjectEditorPanel : null;
            ClientSize = editor != null ? new Size(480, Math.Min(560, 110 + 30 * editor.RowStyles.Count)) : new Size(640, 420);
        }

        public FrameHost Host { get; }

        Button AddButton(SimpleAction action)
        {
            var button = new Button { Text = action.Caption, Name = action.Id, AutoSize = true, MinimumSize = new Size(80, 0) };
            button.Click += (s, e) => Host.Execute(action, action.DoExecute);
            buttons.Controls.Add(button);
            return button;
        }

        void ShowButtons()
        {
            foreach (Button button in buttons.Controls)
            {
                var action = button.Name == dialog.AcceptAction.Id ? dialog.AcceptAction : dialog.CancelAction;
                button.Visible = action.Active;
                button.Enabled = action.Available;
            }
        }

        void WindowClosed(object sender, EventArgs e)
        {
            windowClosed = true;
            if (!cancelling && Visible) Close();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (windowClosed) Close();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (windowClosed || e.Cancel) return;
            cancelling = true;
            try
            {
                var cancel = dialog?.CancelAction;
                if (cancel != null && cancel.Active && cancel.Enabled)
                    try { cancel.DoExecute(); } catch (Exception error) { application.ShowError(error); }
                if (!windowClosed) window.Close();
            }
            finally { cancelling = false; }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            window.Closed -= WindowClosed;
            base.OnFormClosed(e);
        }
    }
}
