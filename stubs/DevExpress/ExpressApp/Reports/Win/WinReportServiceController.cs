// Stand-in for the framework's Windows report service: the preview and the report designer, a plain
// form with the report's controls, their properties and a toolbox to which the designer's hosts add items.
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.Base.General;
using DevExpress.XtraReports.UI;

namespace DevExpress.ExpressApp.Reports.Win
{
    public class DesignFormEventArgs : EventArgs
    {
        public DesignFormEventArgs(XRDesignForm designForm, XtraReport report) { DesignForm = designForm; Report = report; }
        public XRDesignForm DesignForm { get; }
        public XtraReport Report { get; }
    }

    /// <summary>On stored reports: Show Report Designer, and Preview (also what opening a report in the list does).</summary>
    public class WinReportServiceController : ViewController
    {
        public WinReportServiceController()
        {
            TargetObjectType = typeof(IReportData);
            ShowDesignerAction = new SimpleAction(this, "ShowReportDesigner", "RecordEdit") { Caption = "Show Report Designer", SelectionDependencyType = SelectionDependencyType.RequireSingleObject };
            ShowDesignerAction.Execute += (s, e) => ShowDesigner((IReportData)e.CurrentObject);
            ShowPreviewAction = new SimpleAction(this, "ShowReportPreview", "RecordEdit") { Caption = "Preview", SelectionDependencyType = SelectionDependencyType.RequireSingleObject };
            ShowPreviewAction.Execute += (s, e) => ShowPreview((IReportData)e.CurrentObject);
        }

        public SimpleAction ShowDesignerAction { get; }
        public SimpleAction ShowPreviewAction { get; }
        public event EventHandler<DesignFormEventArgs> DesignFormCreated;

        protected override void OnActivated()
        {
            base.OnActivated();
            var process = Frame.GetController<ListViewProcessCurrentObjectController>();
            if (View is ListView && process != null) process.CustomProcessSelectedItem += ProcessSelectedItem;
        }

        protected override void OnDeactivated()
        {
            var process = Frame.GetController<ListViewProcessCurrentObjectController>();
            if (process != null) process.CustomProcessSelectedItem -= ProcessSelectedItem;
            base.OnDeactivated();
        }

        void ProcessSelectedItem(object sender, CustomProcessListViewSelectedItemEventArgs e)
        {
            if (!(e.InnerArgs.CurrentObject is IReportData data)) return;
            e.Handled = true;
            ShowPreview(data);
        }

        /// <summary>Prints the stored report in a preview.</summary>
        public void ShowPreview(IReportData reportData) => reportData.LoadReport(ObjectSpace).ShowPreviewDialog();

        /// <summary>Opens the designer of a stored report (in the view's object space); its Save stores the layout and commits.</summary>
        public void ShowDesigner(IReportData reportData)
        {
            var report = reportData.LoadReport(ObjectSpace);
            var form = new XRDesignForm(report);
            form.Saving += (s, e) => { reportData.SaveReport(report); ObjectSpace.CommitChanges(); };
            DesignFormCreated?.Invoke(this, new DesignFormEventArgs(form, report));
            report.DesignMode = true;
            report.RaiseDesignerLoaded(form);
            form.Show();
        }
    }

    /// <summary>The report's controls, the toolbox (double-click an item to add its control), the selected control's properties, and Save.</summary>
    public class XRDesignForm : Form, IServiceProvider
    {
        readonly ToolboxService toolbox = new ToolboxService();
        readonly ListBox items = new ListBox { Dock = DockStyle.Right, Width = 200, Name = "Toolbox" };
        readonly ListBox controls = new ListBox { Dock = DockStyle.Top, Height = 150, Name = "ReportControls" };
        readonly PropertyGrid properties = new PropertyGrid { Dock = DockStyle.Fill };
        readonly XtraReport report;

        /// <summary>
        /// This is a plain form rather than the XtraReports end-user designer. It has no design
        /// surface, and the report's controls are only listed and edited through a property grid.
        /// </summary>
        public XRDesignForm(XtraReport report)
        {
            this.report = report;
            Text = "Report Designer";
            Size = new System.Drawing.Size(700, 500);
            StartPosition = FormStartPosition.CenterScreen;
            ShowControls();
            controls.SelectedIndexChanged += (s, e) => properties.SelectedObject = controls.SelectedItem;
            properties.PropertyValueChanged += (s, e) => ShowControls();
            var save = new Button { Text = "Save", Name = "Save", Dock = DockStyle.Bottom };
            save.Click += (s, e) => Saving?.Invoke(this, EventArgs.Empty);
            Controls.Add(properties);
            Controls.Add(controls);
            Controls.Add(items);
            Controls.Add(save);
            toolbox.Added += (item, category) => items.Items.Add(new ToolboxEntry(item, category));
            items.DoubleClick += (s, e) => { if (items.SelectedItem is ToolboxEntry entry) AddControl(entry.Item); };
        }

        /// <summary>Save was pressed.</summary>
        public event EventHandler Saving;

        void AddControl(ToolboxItem item)
        {
            var control = (XRControl)Activator.CreateInstance(System.Reflection.Assembly.Load(item.AssemblyName).GetType(item.TypeName, true));
            control.Name = item.DisplayName + " " + (report.Controls.Count + 1);
            report.AddControl(control);
            ShowControls();
            controls.SelectedItem = control;
        }

        void ShowControls()
        {
            var selected = controls.SelectedItem;
            controls.Items.Clear();
            controls.Items.AddRange(report.Controls.Cast<object>().ToArray());
            controls.SelectedItem = selected;
        }

        class ToolboxEntry
        {
            public ToolboxEntry(ToolboxItem item, string category) { Item = item; Category = category; }
            public ToolboxItem Item { get; }
            public string Category { get; }
            public override string ToString() => Category + ": " + Item.DisplayName;
        }

        /// <summary>
        /// Only IToolboxService is answered here. Any other service type goes to
        /// Component.GetService, which gives null unless the form has a site.
        /// </summary>
        object IServiceProvider.GetService(Type serviceType) => serviceType == typeof(IToolboxService) ? toolbox : GetService(serviceType);

        /// <summary>The toolbox: items by category.</summary>
        class ToolboxService : IToolboxService
        {
            readonly System.Collections.Generic.List<Tuple<ToolboxItem, string>> list = new System.Collections.Generic.List<Tuple<ToolboxItem, string>>();
            public event Action<ToolboxItem, string> Added;

            public void AddToolboxItem(ToolboxItem toolboxItem, string category) { list.Add(Tuple.Create(toolboxItem, category)); Added?.Invoke(toolboxItem, category); }
            public void AddToolboxItem(ToolboxItem toolboxItem) => AddToolboxItem(toolboxItem, null);
            public ToolboxItemCollection GetToolboxItems(string category) => new ToolboxItemCollection(list.Where(i => i.Item2 == category).Select(i => i.Item1).ToArray());
            public ToolboxItemCollection GetToolboxItems() => new ToolboxItemCollection(list.Select(i => i.Item1).ToArray());
            public CategoryNameCollection CategoryNames => new CategoryNameCollection(list.Select(i => i.Item2).Distinct().ToArray());
            public string SelectedCategory { get; set; }
            /// <summary>
            /// Creators are not kept, because both AddCreator overloads ignore their arguments.
            /// Under the IToolboxService contract, a registered creator makes items from its data
            /// format.
            /// </summary>
            public void AddCreator(ToolboxItemCreatorCallback creator, string format) { }
            public void AddCreator(ToolboxItemCreatorCallback creator, string format, IDesignerHost host) { }
            public void AddLinkedToolboxItem(ToolboxItem toolboxItem, IDesignerHost host) => AddToolboxItem(toolboxItem);
            public void AddLinkedToolboxItem(ToolboxItem toolboxItem, string category, IDesignerHost host) => AddToolboxItem(toolboxItem, category);
            public ToolboxItem DeserializeToolboxItem(object serializedObject) => serializedObject as ToolboxItem;
            public ToolboxItem DeserializeToolboxItem(object serializedObject, IDesignerHost host) => serializedObject as ToolboxItem;
            /// <summary>
            /// SetSelectedToolboxItem ignores its item, and both overloads here always give null,
            /// so no toolbox item is ever selected. A control is added only by double-clicking an
            /// entry in the list.
            /// </summary>
            public ToolboxItem GetSelectedToolboxItem() => null;
            public ToolboxItem GetSelectedToolboxItem(IDesignerHost host) => null;
            public ToolboxItemCollection GetToolboxItems(IDesignerHost host) => GetToolboxItems();
            public ToolboxItemCollection GetToolboxItems(string category, IDesignerHost host) => GetToolboxItems(category);
            public bool IsSupported(object serializedObject, IDesignerHost host) => serializedObject is ToolboxItem;
            public bool IsSupported(object serializedObject, ICollection filterAttributes) => serializedObject is ToolboxItem;
            public bool IsToolboxItem(object serializedObject) => serializedObject is ToolboxItem;
            public bool IsToolboxItem(object serializedObject, IDesignerHost host) => serializedObject is ToolboxItem;
            public void Refresh() { }
            public void RemoveCreator(string format) { }
            public void RemoveCreator(string format, IDesignerHost host) { }
            public void RemoveToolboxItem(ToolboxItem toolboxItem) => list.RemoveAll(i => i.Item1 == toolboxItem);
            public void RemoveToolboxItem(ToolboxItem toolboxItem, string category) => list.RemoveAll(i => i.Item1 == toolboxItem && i.Item2 == category);
            public void SelectedToolboxItemUsed() { }
            public object SerializeToolboxItem(ToolboxItem toolboxItem) => toolboxItem;
            public bool SetCursor() => false;
            public void SetSelectedToolboxItem(ToolboxItem toolboxItem) { }
        }
    }
}
