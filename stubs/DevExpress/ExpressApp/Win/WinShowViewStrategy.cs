// Stand-in for the framework: shows views in Windows Forms (modal dialogs for popups, the frame's form otherwise); only what the program calls.
using System.Windows.Forms;
using DevExpress.ExpressApp.Win.Templates;

namespace DevExpress.ExpressApp.Win
{
    public class WinShowViewStrategy : ShowViewStrategyBase
    {
        public WinShowViewStrategy(XafApplication application) : base(application) { }

        /// <summary>Shows the window as a modal form (its template) and returns when the window has closed.</summary>
        protected override void ShowModal(Window window)
        {
            if (window.View == null || window.View.IsDisposed) return;
            var owner = Form.ActiveForm ?? Application.MainWindow?.Template as Form;
            if (window.Template is Form own)
            {
                // A controller gave the window its own form (e.g. a wizard).
                window.View.CreateControls();
                WinApplication.KeepFocus(owner, () => own.ShowDialog(owner != null && owner.Visible && !owner.IsDisposed ? owner : null));
                return;
            }
            using (var form = new PopupWindowForm((WinApplication)Application, window))
            {
                window.Template = form;
                window.View.CreateControls();
                WinApplication.KeepFocus(owner, () => form.ShowDialog(owner != null && owner.Visible && !owner.IsDisposed ? owner : null));
            }
        }

        protected override bool IsShownModally(Frame frame) => frame?.Template is Form form && form.Modal;

        /// <summary>The frame's form shows the frame's new view.</summary>
        protected override void ShowInFrame(Frame frame) => (frame.Template as IFrameTemplate)?.Host.ShowView();
    }
}
