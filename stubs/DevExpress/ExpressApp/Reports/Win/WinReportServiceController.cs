// Stand-in for the framework's Windows report service: the report designer, a plain form with the
// report's controls and a toolbox to which the designer's hosts add items.
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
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

    public class WinReportServiceController : ViewController
    {
        public event EventHandler<DesignFormEventArgs> DesignFormCreated;

        /// <summary>Opens the designer of a stored report (in the view's object space).</summary>
        public void ShowDesigner(IReportData reportData)
        {
            var report = reportData.LoadReport(ObjectSpace);
            var form = new XRDesignForm(report);
            DesignFormCreated?.Invoke(this, new DesignFormEventArgs(form, report));
            report.DesignMode = true;
            report.RaiseDesignerLoaded(form);
            form.Show();
        }
    }

    public class XRDesignForm : Form, IServiceProvider
    {
        readonly ToolboxService toolbox = new ToolboxService();
        readonly ListBox items = new ListBox { Dock = DockStyle.Right, Width = 200 };

        public XRDesignForm(XtraReport report)
        {
            Text = "Report Designer";
            var controls = new ListBox { Dock = DockStyle.Fill };
            controls.Items.AddRange(report.Controls.Select(c => (object)(c.Name ?? c.GetType().Name)).ToArray());
            Controls.Add(controls);
            Controls.Add(items);
            toolbox.Added += (item, category) => items.Items.Add(category + ": " + item.DisplayName);
        }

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
            public void AddCreator(ToolboxItemCreatorCallback creator, string format) { }
            public void AddCreator(ToolboxItemCreatorCallback creator, string format, IDesignerHost host) { }
            public void AddLinkedToolboxItem(ToolboxItem toolboxItem, IDesignerHost host) => AddToolboxItem(toolboxItem);
            public void AddLinkedToolboxItem(ToolboxItem toolboxItem, string category, IDesignerHost host) => AddToolboxItem(toolboxItem, category);
            public ToolboxItem DeserializeToolboxItem(object serializedObject) => serializedObject as ToolboxItem;
            public ToolboxItem DeserializeToolboxItem(object serializedObject, IDesignerHost host) => serializedObject as ToolboxItem;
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
