// Stand-in for the framework's reports: a report is a flat list of controls whose public settings
// are kept as XML; creating its document runs each control's print events, and the preview shows
// each control's printed text (a double-click on one raises its PreviewDoubleClick).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Persistent.Base;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraReports.UserDesigner;

namespace DevExpress.XtraReports.UI
{
    public class XRControl
    {
        public string Name { get; set; }
        [Browsable(false)] public XtraReport Report { get; internal set; }
        [Browsable(false)] public bool DesignMode => Report != null && Report.DesignMode;
        public virtual string Text { get; set; }
        internal virtual void Print() { }
        public override string ToString() => Name ?? GetType().Name;
    }

    public class PreviewMouseEventArgs : EventArgs { }
    public delegate void PreviewMouseEventHandler(object sender, PreviewMouseEventArgs e);

    public class XRLabel : XRControl
    {
        public event PreviewMouseEventHandler PreviewDoubleClick;
        protected virtual void OnBeforePrint(PrintEventArgs e) { }
        internal override void Print() => OnBeforePrint(new PrintEventArgs());
        internal void RaisePreviewDoubleClick() => PreviewDoubleClick?.Invoke(this, new PreviewMouseEventArgs());
    }

    public class XRPivotGrid : XRControl
    {
        public object DataSource { get; set; }
        public PivotGridFieldCollection Fields { get; } = new PivotGridFieldCollection();
        protected virtual void BeforeReportPrint() { }
        internal override void Print() => BeforeReportPrint();
        public void PerformLayout() { }
        public void RestoreLayoutFromStream(Stream stream) => Fields.Restore(stream);
        public override string Text
        {
            get => string.Join(", ", Fields.Where(f => f.Visible).Select(f => f.Caption)) + " (" + ((DataSource as System.Collections.IList)?.Count ?? 0) + " rows)";
            set { }
        }
    }

    public class XtraReport : Component
    {
        /// <summary>
        /// Controls are held in one flat list, unlike a real report, which places its controls in
        /// bands.
        /// </summary>
        public List<XRControl> Controls { get; } = new List<XRControl>();
        public List<object> Parameters { get; } = new List<object>();
        public bool DesignMode { get; internal set; }
        public event EventHandler<DesignerLoadedEventArgs> DesignerLoaded;

        public IEnumerable<T> AllControls<T>() where T : XRControl => Controls.OfType<T>().ToList();

        public void AddControl(XRControl control) { control.Report = this; Controls.Add(control); }

        internal void RaiseDesignerLoaded(IServiceProvider designerHost) => DesignerLoaded?.Invoke(this, new DesignerLoadedEventArgs(designerHost));

        /// <summary>Prints the report: each control's print events run.</summary>
        public void CreateDocument() { foreach (var control in Controls) control.Print(); }

        /// <summary>Prints the report and shows each control's text.</summary>
        public void ShowPreviewDialog()
        {
            CreateDocument();
            using (var form = new Form { Text = "Preview", Width = 600, Height = 400 })
            {
                var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
                foreach (var control in Controls)
                {
                    var label = new Label { AutoSize = true, Text = control.Text };
                    if (control is XRLabel xrLabel) label.DoubleClick += (s, e) => xrLabel.RaisePreviewDoubleClick();
                    panel.Controls.Add(label);
                }
                form.Controls.Add(panel);
                form.ShowDialog();
            }
        }

        /// <summary>
        /// Each control keeps only its read-write properties, without Text, and a pivot grid's
        /// fields keep only name and area, so captions and visibility are lost. The real report
        /// layout keeps far more of each control.
        /// </summary>
        public void SaveLayout(Stream stream) =>
            new XElement("Report", Controls.Select(c => new XElement("Control", new XAttribute("Type", c.GetType().AssemblyQualifiedName),
                Settings(c).Where(p => p.GetValue(c) != null).Select(p => new XElement(p.Name, ToText(p.GetValue(c)))),
                (c as XRPivotGrid)?.Fields.Select(f => new XElement("Field", new XAttribute("FieldName", f.FieldName), new XAttribute("Area", f.Area))))))
            .Save(stream);

        public void LoadLayout(Stream stream)
        {
            Controls.Clear();
            foreach (var element in XElement.Load(stream).Elements("Control"))
            {
                var control = (XRControl)Activator.CreateInstance(Type.GetType((string)element.Attribute("Type"), true));
                foreach (var property in Settings(control))
                    if (element.Element(property.Name) != null) property.SetValue(control, FromText(element.Element(property.Name).Value, property.PropertyType));
                foreach (var field in element.Elements("Field"))
                    ((XRPivotGrid)control).Fields.Add((string)field.Attribute("FieldName"), (PivotArea)Enum.Parse(typeof(PivotArea), (string)field.Attribute("Area")));
                AddControl(control);
            }
        }

        /// <summary>
        /// Text, DataSource and Report are left out here, so a label's text is not saved, unlike a
        /// real report layout, which saves it.
        /// </summary>
        static IEnumerable<PropertyInfo> Settings(XRControl control) => control.GetType().GetProperties()
            .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && p.Name != "Text" && p.Name != "DataSource" && p.Name != "Report");

        static string ToText(object value) => value is Type type ? type.FullName : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);

        static object FromText(string text, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(Type)) return ReflectionHelper.GetType(text);
            if (type == typeof(Guid)) return new Guid(text);
            return type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}

namespace DevExpress.XtraReports.UserDesigner
{
    public class DesignerLoadedEventArgs : EventArgs
    {
        public DesignerLoadedEventArgs(IServiceProvider designerHost) { DesignerHost = designerHost; }
        public IServiceProvider DesignerHost { get; }
    }
}

namespace DevExpress.XtraReports.Native.Data
{
    /// <summary>A data source with the report's parameters, offered to a filter editor.</summary>
    public class DataSourceProxy
    {
        public DataSourceProxy(IServiceProvider serviceProvider, object dataSource, string dataMember, IList<object> parameters, object report)
        {
            DataSource = dataSource; Parameters = parameters;
        }
        public object DataSource { get; }
        public IList<object> Parameters { get; }
    }
}
