// Stand-in for the framework: what a form needs to show a frame (its view's control, its actions as tool strip buttons); only what the program calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.Persistent.Base;

namespace DevExpress.ExpressApp.Win.Templates
{
    /// <summary>A form that shows a frame.</summary>
    interface IFrameTemplate
    {
        FrameHost Host { get; }
    }

    sealed class FrameHost
    {
        readonly WinApplication application;
        readonly Func<ActionBase, bool> showAction;
        View shownView;
        Control viewControl;

        public FrameHost(WinApplication application, Frame frame, Panel viewPanel, ToolStrip toolBar, Func<ActionBase, bool> showAction)
        {
            this.application = application;
            Frame = frame;
            ViewPanel = viewPanel;
            ToolBar = toolBar;
            this.showAction = showAction;
        }

        public Frame Frame { get; }
        public Panel ViewPanel { get; }
        public ToolStrip ToolBar { get; }
        /// <summary>Raised after the view or the actions were shown again.</summary>
        public event EventHandler Refreshed;

        /// <summary>Replaces the shown control with one for the frame's current view.</summary>
        public void ShowView()
        {
            if (shownView != null) shownView.SelectionChanged -= ViewSelectionChanged;
            if (viewControl != null) { ViewPanel.Controls.Remove(viewControl); viewControl.Dispose(); viewControl = null; }
            shownView = Frame.View;
            if (shownView != null)
            {
                viewControl = CreateViewControl(shownView);
                viewControl.Dock = DockStyle.Fill;
                ViewPanel.Controls.Add(viewControl);
                shownView.Control = viewControl;
                shownView.SelectionChanged += ViewSelectionChanged;
            }
            RefreshActions();
        }

        Control CreateViewControl(View view)
        {
            switch (view)
            {
                case ListView list when list.Editor?.CreateControls() is Control control:
                    list.Editor.ProcessSelectedItem += (s, e) => OpenCurrentObject();
                    return control;
                case ListView list: return GridListEditor.CreateControls(list, new ListViewGrid(list, OpenCurrentObject));
                case DetailView detail: return new ObjectEditorPanel(detail.CurrentObject, detail.ObjectSpace, detail.AllowEdit, detail);
                case DashboardView dashboard when dashboard.Items.Count > 0: return CreateDashboardControl(dashboard);
                default: return new Label { Text = view.Caption, TextAlign = System.Drawing.ContentAlignment.MiddleCenter };
            }
        }

        /// <summary>A dashboard's items one below the other, each shown in a frame of its own with its actions.</summary>
        Control CreateDashboardControl(DashboardView dashboard)
        {
            var table = new TableLayoutPanel { ColumnCount = 1 };
            foreach (var item in dashboard.Items)
            {
                // Each item gets an equal share of the height, one below the other, whereas XAF
                // places a dashboard's items by the Layout node of the view's model.
                table.RowStyles.Add(new RowStyle(SizeType.Percent, 100f / dashboard.Items.Count));
                var itemPanel = new Panel { Dock = DockStyle.Fill };
                var toolBar = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
                var box = new Panel { Dock = DockStyle.Fill };
                box.Controls.Add(itemPanel);
                box.Controls.Add(toolBar);
                table.Controls.Add(box);
                var frame = application.CreateWindow(TemplateContext.NestedFrame, null, false);
                frame.SetView(item);
                new FrameHost(application, frame, itemPanel, toolBar, showAction).ShowView();
                item.CreateControls();
                dashboard.Closed += (s, e) => frame.Dispose();
            }
            return table;
        }

        void ViewSelectionChanged(object sender, EventArgs e)
        {
            if (viewControl is ObjectEditorPanel editor && shownView is DetailView detail && editor.EditedObject != detail.CurrentObject) editor.Bind(detail.CurrentObject);
            RefreshActions();
        }

        /// <summary>What a double click in a list does; by default the list's process-current-object action.</summary>
        public Action ProcessCurrentObject { get; set; }

        void OpenCurrentObject()
        {
            if (ProcessCurrentObject != null) { ProcessCurrentObject(); return; }
            var action = Frame.GetController<ListViewProcessCurrentObjectController>()?.ProcessCurrentObjectAction;
            if (action != null && action.Available) Execute(action, action.DoExecute);
        }

        /// <summary>The frame's active, available actions as buttons (a drop-down for a choice action).</summary>
        public void RefreshActions()
        {
            // Actions of all categories share one tool strip, split by separators, whereas XAF's
            // templates put each category's actions into the action container bound to that
            // category.
            ToolBar.Items.Clear();
            string category = null;
            foreach (var action in Frame.Actions.Where(a => a.Available && showAction(a)).ToList())
            {
                var item = CreateItem(action);
                if (item == null) continue;
                if (category != null && action.Category != category) ToolBar.Items.Add(new ToolStripSeparator());
                category = action.Category;
                item.ToolTipText = action.ToolTip;
                ToolBar.Items.Add(item);
            }
            ToolBar.Visible = ToolBar.Items.Count > 0;
            Refreshed?.Invoke(this, EventArgs.Empty);
        }

        ToolStripItem CreateItem(ActionBase action)
        {
            string caption = action.Caption ?? action.Id;
            switch (action)
            {
                case SingleChoiceAction choice:
                    if (choice.Items.Count == 0) return null;
                    var dropDown = new ToolStripDropDownButton(caption) { Name = action.Id };
                    AddChoiceItems(choice, choice.Items, dropDown.DropDownItems);
                    return dropDown;
                case SimpleAction simple:
                    return new ToolStripButton(caption, null, (s, e) => Execute(simple, simple.DoExecute)) { Name = action.Id };
                case PopupWindowShowAction popup:
                    return new ToolStripButton(caption, null, (s, e) => Execute(popup, popup.DoExecute)) { Name = action.Id };
                case ParametrizedAction parametrized:
                    // The value is asked for in a dialog when the button is pressed, whereas XAF's
                    // templates show a parametrized action's editor in the toolbar itself.
                    return new ToolStripButton(caption, null, (s, e) =>
                    {
                        var value = new ValueHolder { Value = parametrized.Value?.ToString() };
                        if (!ObjectEditForm.Edit(caption, value)) return;
                        Execute(parametrized, () => parametrized.DoExecute(string.IsNullOrEmpty(value.Value) ? null : ReflectionHelper.ConvertTo(value.Value, parametrized.ValueType)));
                    }) { Name = action.Id };
                default: return null;
            }
        }

        class ValueHolder { public string Value { get; set; } }

        void AddChoiceItems(SingleChoiceAction action, IEnumerable<ChoiceActionItem> items, ToolStripItemCollection target)
        {
            foreach (var item in items.Where(i => i.Active))
            {
                var menuItem = new ToolStripMenuItem(item.Caption) { Enabled = item.Enabled, Checked = action.ItemType == SingleChoiceActionItemType.ItemIsMode && item == action.SelectedItem };
                if (item.Items.Count > 0) AddChoiceItems(action, item.Items, menuItem.DropDownItems);
                else menuItem.Click += (s, e) => Execute(action, () => action.DoExecute(item));
                target.Add(menuItem);
            }
        }

        /// <summary>Runs an action after the edits are written and its confirmation is answered; an exception is shown, not thrown.</summary>
        public void Execute(ActionBase action, Action run)
        {
            WriteEdits();
            if (!string.IsNullOrEmpty(action?.ConfirmationMessage)
                && application.GetUserChoice(action.GetFormattedConfirmationMessage(), MessageBoxButtons.YesNo) != DialogResult.Yes) return;
            try { run(); }
            catch (Exception e) { application.ShowError(e); }
            if (ViewPanel.IsDisposed || shownView?.IsDisposed == true || Frame.View != shownView) return;
            ReadValues();
            RefreshActions();
        }

        /// <summary>Writes the edits of the view's form, of the forms nested in it (e.g. in tabs) and of a nested frame's owner.</summary>
        public void WriteEdits()
        {
            OwnerPanel?.WriteValues();
            foreach (var panel in Panels(viewControl)) panel.WriteValues();
        }

        static IEnumerable<ObjectEditorPanel> Panels(Control control) => control == null ? Enumerable.Empty<ObjectEditorPanel>()
            : new[] { control }.OfType<ObjectEditorPanel>().Concat(control.Controls.Cast<Control>().SelectMany(Panels));

        /// <summary>A nested frame's outermost detail view panel, which shows again what the frame's actions changed.</summary>
        ObjectEditorPanel OwnerPanel
        {
            get
            {
                ObjectEditorPanel owner = null;
                if (Frame is NestedFrame)
                    for (var parent = ViewPanel.Parent; parent != null; parent = parent.Parent) owner = parent as ObjectEditorPanel ?? owner;
                return owner;
            }
        }

        void ReadValues()
        {
            if (viewControl is ObjectEditorPanel editor) editor.Bind(shownView?.CurrentObject);
            // A nested list shows what its actions added to or took from its collection.
            if (shownView is ListView list && list.CollectionSource is PropertyCollectionSource) list.RefreshDataSource();
            OwnerPanel?.Bind(OwnerPanel.EditedObject);
            (viewControl as ListViewGrid)?.ReadValues();
        }
    }
}
