// Stand-in for the framework: the toolbox tab attribute modules carry, and the tab name constant.
using System;

namespace DevExpress.ExpressApp
{
    public static class XafAssemblyInfo
    {
        public const string DXTabXpo = "DX.Xpo";
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ToolboxTabNameAttribute : Attribute
    {
        public ToolboxTabNameAttribute(string tabName) { TabName = tabName; }
        public string TabName { get; }
    }
}
