// Stand-in for the framework: the main window's form (navigation, current view, actions, status strip); only what the program calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Utils;
// Callers cast MainWindow.Template to the ribbon form; its ribbon's status bar is the status strip used below.
using MainFormBase = DevExpress.XtraBars.Ribbon.RibbonForm;

namespace DevExpress.ExpressApp.Win.Templates
{
    class MainForm : MainFormBase, IFrameTemplate
    {
        readonly WinApplication application;
        readonly Window window;
        readonly SingleChoiceAction navigationAction;
        readonly ListBox navigation = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        readonly List<Action> showNavigationItem = new List<Action>();
        readonly ToolStripStatusLabel statusLabel = new ToolStripStatusLabel();
        int shownIndex = -1;

        public MainForm(WinApplication application, Window window)
        {
            this.application = application;
            this.window = window;
            navigationAction = window.GetController<ShowNavigationItemController>()?.ShowNavigationItemAction;
            Size = new Size(1000, 680);
            StartPosition = FormStartPosition.CenterScreen;
            var split = new SplitContainer { Dock = DockStyle.Fill, Size = ClientSize, FixedPanel = FixedPanel.Panel1 };
            split.SplitterDistance = 200;
            split.Panel1.Controls.Add(navigation);
            var toolBar = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
            var statusStrip = Controls.OfType<StatusStrip>().FirstOrDefault() ?? new StatusStrip();
            statusStrip.Items.Add(statusLabel);
            Controls.Add(split);
            Controls.Add(toolBar);
            if (!Controls.Contains(statusStrip)) Controls.Add(statusStrip);
            split.BringToFront();
            Host = new FrameHost(application, window, split.Panel2, toolBar, a => a != navigationAction && !(a.Controller is DialogController) && a.Category != "Model");
            Host.Refreshed += (s, e) => ShowStatus();
            navigation.SelectedIndexChanged += (s, e) => ShowNavigationItem();
            ShowStatus();
        }

        public FrameHost Host { get; }

        /// <summary>Fills the navigation (the controllers are active now) and shows its first item.</summary>
        internal void ShowStartView()
        {
            navigation.Items.Clear();
            showNavigationItem.Clear();
            shownIndex = -1;
            if (navigationAction != null && navigationAction.Available)
                foreach (var item in Leaves(navigationAction.Items))
                    AddNavigationItem(item.Caption, () => Host.Execute(navigationAction, () => navigationAction.DoExecute(item)));
            else
                foreach (var type in application.NavigationTypes)
                    AddNavigationItem(CaptionHelper.GetClassCaption(type.FullName), () => Host.Execute(null, () =>
                        application.ShowViewStrategy.ShowView(new ShowViewParameters(application.CreateListView(application.CreateObjectSpace(), type, true)) { TargetWindow = TargetWindow.Current },
                            new ShowViewSource(window, null))));
            if (window.View == null && navigation.Items.Count > 0) navigation.SelectedIndex = 0;
            else Host.ShowView();
        }

        /// <summary>Shows the picked item; when the current view refuses to close, the item of the view that stays is picked again.</summary>
        void ShowNavigationItem()
        {
            if (navigation.SelectedIndex < 0 || navigation.SelectedIndex == shownIndex) return;
            var view = window.View;
            showNavigationItem[navigation.SelectedIndex]();
            if (view != null && window.View == view) navigation.SelectedIndex = shownIndex;
            else shownIndex = navigation.SelectedIndex;
        }

        /// <summary>
        /// Navigation groups are flattened into one list of their active leaf items, whereas the
        /// XAF WinForms navigation shows the group hierarchy.
        /// </summary>
        static IEnumerable<ChoiceActionItem> Leaves(IEnumerable<ChoiceActionItem> items) =>
            items.Where(i => i.Active).SelectMany(i => i.Items.Count > 0 ? Leaves(i.Items) : new[] { i });

        void AddNavigationItem(string caption, Action show)
        {
            navigation.Items.Add(caption);
            showNavigationItem.Add(show);
        }

        void ShowStatus()
        {
            var view = window.View;
            Text = (application.Title ?? application.ApplicationName ?? "Application") + (view != null ? " - " + view.Caption : "");
            var parts = new List<string>();
            if (application.Security?.UserName != null) parts.Add("User: " + application.Security.UserName);
            if (view != null) parts.Add(view.Caption);
            if (view is ListView list) parts.Add(list.CollectionSource.GetCount() + " object(s)");
            statusLabel.Text = string.Join("   |   ", parts);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            Host.WriteEdits();
            if (window.View != null && !window.View.IsDisposed && !window.View.Close()) e.Cancel = true;
            base.OnFormClosing(e);
            if (!e.Cancel) application.MainFormClosing(this);
        }
    }
}
