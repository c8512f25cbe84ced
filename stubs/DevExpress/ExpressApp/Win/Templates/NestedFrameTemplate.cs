// Stand-in for the framework: the control of a nested frame (its actions above its view), shown inside a detail view; only what the program calls.
using System.Windows.Forms;
using DevExpress.ExpressApp.SystemModule;

namespace DevExpress.ExpressApp.Win.Templates
{
    class NestedFrameTemplate : UserControl, IFrameTemplate
    {
        public NestedFrameTemplate(WinApplication application, NestedFrame frame)
        {
            Height = 220;
            var viewPanel = new Panel { Dock = DockStyle.Fill };
            var toolBar = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
            Controls.Add(viewPanel);
            Controls.Add(toolBar);
            Host = new FrameHost(application, frame, viewPanel, toolBar, a => !(a.Controller is DialogController));
            frame.Template = this;
            Host.ShowView();
        }

        public FrameHost Host { get; }
    }
}
