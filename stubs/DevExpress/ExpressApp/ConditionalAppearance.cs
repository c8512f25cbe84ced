// Stand-in for the framework: conditional appearance rules (declared on classes and members).
using System;
using DevExpress.ExpressApp.Editors;

namespace DevExpress.ExpressApp.ConditionalAppearance
{
    public sealed class ConditionalAppearanceModule : ModuleBase { }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = true)]
    public sealed class AppearanceAttribute : Attribute
    {
        public AppearanceAttribute(string id) { Id = id; }
        public string Id { get; }
        public string AppearanceItemType { get; set; } = "ViewItem";
        public string Criteria { get; set; }
        public string TargetItems { get; set; }
        public string Context { get; set; }
        public bool Enabled { get; set; } = true;
        public ViewItemVisibility Visibility { get; set; } = ViewItemVisibility.Show;
    }
}
