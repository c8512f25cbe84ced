// Stand-in for the framework: a wizard control (pages shown one at a time with Back, Next, Finish
// and Cancel buttons), holding only what the program calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraWizard
{
    /// <summary>
    /// Pages here are plain docked panels with no header and no welcome or completion kinds, and
    /// Finish is always shown beside Next, where the library shows Finish in place of Next on the
    /// last page.
    /// </summary>
    public class WizardPage : Panel
    {
        public WizardPage() { Dock = DockStyle.Fill; }
    }

    public delegate void WizardCommandButtonClickEventHandler(object sender, WizardCommandButtonClickEventArgs e);

    public class WizardCommandButtonClickEventArgs : EventArgs
    {
        public WizardCommandButtonClickEventArgs(WizardPage page) { Page = page; }
        /// <summary>The page the button was clicked on.</summary>
        public WizardPage Page { get; }
        public bool Handled { get; set; }
    }

    public class WizardControl : UserControl
    {
        readonly Panel pagePanel = new Panel { Dock = DockStyle.Fill };
        readonly Button btnPrevious = new Button { Name = "btnPrevious", Text = "< Back" };
        readonly Button btnNext = new Button { Name = "btnNext", Text = "Next >" };
        readonly Button btnFinish = new Button { Name = "btnFinish", Text = "Finish" };
        readonly Button btnCancel = new Button { Name = "btnCancel", Text = "Cancel" };
        WizardPage selectedPage;

        public WizardControl()
        {
            Dock = DockStyle.Fill;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.AddRange(new Control[] { btnCancel, btnFinish, btnNext, btnPrevious });
            Controls.Add(pagePanel);
            Controls.Add(buttons);
            btnNext.Click += (s, e) => Move(NextClick, 1);
            btnPrevious.Click += (s, e) => Move(PrevClick, -1);
            btnFinish.Click += (s, e) => FinishClick?.Invoke(this, new CancelEventArgs());
            btnCancel.Click += (s, e) => CancelClick?.Invoke(this, new CancelEventArgs());
        }

        public List<WizardPage> Pages { get; } = new List<WizardPage>();
        public event WizardCommandButtonClickEventHandler NextClick;
        public event WizardCommandButtonClickEventHandler PrevClick;
        public event CancelEventHandler FinishClick;
        public event CancelEventHandler CancelClick;
        public event EventHandler SelectedPageChanged;

        public WizardPage SelectedPage
        {
            get => selectedPage;
            set
            {
                selectedPage = value;
                pagePanel.Controls.Clear();
                if (value != null) pagePanel.Controls.Add(value);
                int index = Pages.IndexOf(value);
                btnPrevious.Enabled = index > 0;
                btnNext.Enabled = index < Pages.Count - 1;
                SelectedPageChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        void Move(WizardCommandButtonClickEventHandler handler, int step)
        {
            var args = new WizardCommandButtonClickEventArgs(selectedPage);
            handler?.Invoke(this, args);
            int index = Pages.IndexOf(selectedPage) + step;
            if (!args.Handled && index >= 0 && index < Pages.Count) SelectedPage = Pages[index];
        }
    }
}
