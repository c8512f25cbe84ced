// Stand-in for the framework's reports module: a report over a data type in an object space, and the
// stored report (its layout as XML) that loads and saves it.
using System;
using System.IO;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Base.General;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using DevExpress.XtraReports.UI;

namespace DevExpress.ExpressApp.Reports
{
    public class XafReport : XtraReport
    {
        public IObjectSpace ObjectSpace { get; set; }
        public Type DataType { get; set; }
    }
}

namespace DevExpress.Persistent.Base.General
{
    public interface IReportData
    {
        XtraReport LoadReport(DevExpress.ExpressApp.IObjectSpace objectSpace);
        void SaveReport(XtraReport report);
    }
}

namespace DevExpress.ExpressApp.Reports
{
    /// <summary>A stored report: the reports module's navigation item.</summary>
    [NavigationItem(true), System.ComponentModel.DefaultProperty("ReportName")]
    public class ReportData : BaseObject, IReportData
    {
        public ReportData(Session session) : base(session) { }

        public string ReportName { get => GetPropertyValue<string>("ReportName"); set => SetPropertyValue("ReportName", value); }

        [Size(SizeAttribute.Unlimited), System.ComponentModel.Browsable(false)]
        public string DataTypeName { get => GetPropertyValue<string>("DataTypeName"); set => SetPropertyValue("DataTypeName", value); }

        /// <summary>The class whose objects the report is over (its filter editors offer that class's members).</summary>
        [NonPersistent]
        public Type DataType { get => string.IsNullOrEmpty(DataTypeName) ? null : ReflectionHelper.GetType(DataTypeName); set => DataTypeName = value?.FullName; }

        [System.ComponentModel.Browsable(false)]
        public byte[] Content { get => GetPropertyValue<byte[]>("Content"); set => SetPropertyValue("Content", value); }

        public XtraReport LoadReport(DevExpress.ExpressApp.IObjectSpace objectSpace)
        {
            var report = new DevExpress.ExpressApp.Reports.XafReport { ObjectSpace = objectSpace, DataType = string.IsNullOrEmpty(DataTypeName) ? null : ReflectionHelper.GetType(DataTypeName) };
            if (Content != null) report.LoadLayout(new MemoryStream(Content));
            return report;
        }

        public void SaveReport(XtraReport report)
        {
            var stream = new MemoryStream();
            report.SaveLayout(stream);
            Content = stream.ToArray();
        }
    }
}
