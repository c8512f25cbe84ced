// Stand-in for the framework: conditional appearance rules (declared on classes and members).
using System;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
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

    /// <summary>Evaluates the class-level view item rules of an object's type.</summary>
    static class AppearanceRules
    {
        /// <summary>False when a rule with Enabled = false names the item and its criteria fit the object.</summary>
        public static bool IsEnabled(object obj, string itemId) =>
            obj == null || !obj.GetType().GetCustomAttributes(typeof(AppearanceAttribute), true).Cast<AppearanceAttribute>().Any(rule =>
                !rule.Enabled && rule.AppearanceItemType == "ViewItem" && (rule.TargetItems ?? "").Split(',').Any(t => t.Trim() == itemId)
                && (string.IsNullOrEmpty(rule.Criteria) || new ExpressionEvaluator(CriteriaOperator.Parse(rule.Criteria)).Fit(obj)));
    }
}
