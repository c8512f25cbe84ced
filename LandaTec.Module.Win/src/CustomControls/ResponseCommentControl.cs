/*
 * Implements a collapsible comment editor. A clickable caption label shows while there is no text,
 * and clicking the label or the control swaps in the memo editor and focuses it. Leaving the memo
 * collapses it back to the label only when its text is empty. Each switch pins the control's
 * height to 150 pixels when the memo shows, or to the label height otherwise, and asks a parent
 * LayoutControl to relayout.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.ExpressApp.Utils;
using DevExpress.XtraEditors;

namespace LandaTec.Module.Win.CustomControls
{
    public partial class ResponseCommentControl : XtraUserControl
    {
        public event EventHandler EditValueChanged;

        public ResponseCommentControl()
        {
            InitializeComponent();

            lblAddComments.Text = CaptionHelper.GetLocalizedText("Captions", "AddComments");
            // The collapsed height follows the label's actual height and replaces the initializer
            // value of 13 before the first ToggleView uses it.
            defaultheight = lblAddComments.Height;

            ToggleView(false);
        }

        public object EditValue
        {
            get { return memoComment.Text; }
            set
            {
                // A non-string value becomes null and clears the memo; the collapse that follows
                // keeps the memo shown only if the new text is non-empty.
                memoComment.Text = value as string;
                ToggleView(false);
            }
        }

        private void memoComment_EditValueChanged(object sender, EventArgs e)
        {
            EventHandler handler = EditValueChanged;
            if (handler != null)
            {
                // Re-raises the memo's event with the memo, not this control, as sender.
                handler.Invoke(sender, e);
            }
        }

        private void lblAddComments_Click(object sender, EventArgs e)
        {
            ToggleView(true);
        }

        private void ResponseCommentControl_Click(object sender, EventArgs e)
        {
            ToggleView(true);
        }

        private void memoComment_Leave(object sender, EventArgs e)
        {
            ToggleView(false);
        }

        private int defaultheight = 13;

        private void ToggleView(bool open)
        {
            if (open)
            {
                memoComment.Visible = true;
                lblAddComments.Visible = false;
                memoComment.Focus();
            }
            else
            {
                // When collapsing, the memo stays open if it holds text; for example, leaving
                // after typing "x" keeps it visible at 150 pixels.
                memoComment.Visible = (memoComment.Text != null && memoComment.Text != string.Empty);
                lblAddComments.Visible = !memoComment.Visible;
            }

            if (memoComment.Visible)
            {
                MinimumSize = new Size(0, 150);
                MaximumSize = new Size(int.MaxValue, 150);
            }
            else
            {
                MinimumSize = new Size(0, defaultheight);
                MaximumSize = new Size(int.MaxValue, defaultheight);
            }

            // Equal minimum and maximum heights only take effect in a LayoutControl once it
            // recomputes its layout.
            if (Parent is DevExpress.XtraLayout.LayoutControl)
            {
                (Parent as DevExpress.XtraLayout.LayoutControl).LayoutChanged();
            }
        }

    }
}
