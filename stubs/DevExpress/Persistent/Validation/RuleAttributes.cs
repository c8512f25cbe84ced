// Stand-in for the framework: the validation rule attributes the program puts on its classes and properties.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Persistent.Validation
{
    /// <summary>Only Error results block a save; on saving a view, broken Warning rules let the user go on or cancel, Information ones are only shown.</summary>
    public enum ValidationResultType { Error, Warning, Information }

    public abstract class RuleBaseAttribute : Attribute
    {
        protected RuleBaseAttribute(string id, string targetContextIDs)
        {
            Id = id;
            TargetContextIDs = string.IsNullOrEmpty(targetContextIDs) ? DefaultContexts.Save : targetContextIDs;
        }

        public string Id { get; }
        /// <summary>The contexts the rule runs in, a ';'-list.</summary>
        public string TargetContextIDs { get; }
        public ValidationResultType ResultType { get; set; }
        public string CustomMessageTemplate { get; set; }
        /// <summary>The properties the rule is shown against; they do not change what it checks.</summary>
        public string UsedProperties { get; set; }

        internal bool AppliesTo(string context) => TargetContextIDs.Split(';').Any(c => c.Trim() == context);

        /// <summary>Null when the rule holds for the target; otherwise the message of the broken rule.</summary>
        internal abstract string Check(object target, PropertyInfo property, IObjectSpace objectSpace);

        protected string Broken(string defaultMessage) =>
            !string.IsNullOrEmpty(CustomMessageTemplate) ? CustomMessageTemplate : defaultMessage + (Id != null ? " (rule \"" + Id + "\")" : "");

        protected static string Name(object target, PropertyInfo property) => target.GetType().Name + (property != null ? "." + property.Name : "");

        protected static object Read(PropertyInfo property, object target)
        {
            try { return property.GetValue(target, null); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        protected static bool Fit(CriteriaOperator criteria, object obj) => new ExpressionEvaluator(criteria).Fit(obj);

        /// <summary>Null, an empty or blank string, the default DateTime, or an empty collection.</summary>
        protected static bool IsEmpty(object value) =>
            value == null || value is string s && string.IsNullOrWhiteSpace(s) || value is DateTime d && d == default(DateTime)
            || !(value is string) && value is IEnumerable list && !list.Cast<object>().Any();
    }

    /// <summary>The bool property it is put on must be true.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class RuleFromBoolPropertyAttribute : RuleBaseAttribute
    {
        public RuleFromBoolPropertyAttribute(string id, string targetContextIDs) : base(id, targetContextIDs) { }
        public RuleFromBoolPropertyAttribute(string id, string targetContextIDs, string messageTemplate) : base(id, targetContextIDs) { CustomMessageTemplate = messageTemplate; }

        internal override string Check(object target, PropertyInfo property, IObjectSpace objectSpace) =>
            Read(property, target) is true ? null : Broken(Name(target, property) + " must be true");
    }

    /// <summary>The property must not be empty, on the objects that fit TargetCriteria (all when it is not set).</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class RuleRequiredFieldAttribute : RuleBaseAttribute
    {
        public RuleRequiredFieldAttribute() : base(null, null) { }
        public RuleRequiredFieldAttribute(string id, string targetContextIDs) : base(id, targetContextIDs) { }

        public string TargetCriteria { get; set; }

        internal override string Check(object target, PropertyInfo property, IObjectSpace objectSpace)
        {
            if (!string.IsNullOrWhiteSpace(TargetCriteria) && !Fit(CriteriaOperator.Parse(TargetCriteria), target)) return null;
            return IsEmpty(Read(property, target)) ? Broken(Name(target, property) + " must not be empty") : null;
        }
    }

    /// <summary>No other object of the declaring type (not deleted, saved or in the object space) has the same value; empty values pass.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class RuleUniqueValueAttribute : RuleBaseAttribute
    {
        public RuleUniqueValueAttribute() : base(null, null) { }

        internal override string Check(object target, PropertyInfo property, IObjectSpace objectSpace)
        {
            var value = Read(property, target);
            if (IsEmpty(value)) return null;
            var type = property.DeclaringType;
            var criteria = new GroupOperator(new BinaryOperator(property.Name, value),
                new BinaryOperator(XPClassInfo.Get(type).KeyProperty.Name, target, BinaryOperatorType.NotEqual));
            var other = objectSpace != null ? objectSpace.FindObject(type, criteria) : ((PersistentBase)target).Session.FindObject(type, criteria);
            return other == null ? null : Broken(Name(target, property) + " must be unique; \"" + value + "\" is already used");
        }
    }

    /// <summary>On a class: the object must fit the criteria. On a property: each element of its value (a collection) must fit.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = true)]
    public sealed class RuleCriteriaAttribute : RuleBaseAttribute
    {
        CriteriaOperator parsed;

        public RuleCriteriaAttribute(string criteria) : base(null, null) { Criteria = criteria; }
        public RuleCriteriaAttribute(string id, string targetContextIDs, string criteria) : base(id, targetContextIDs) { Criteria = criteria; }

        public string Criteria { get; }
        /// <summary>Accepted as the program sets it; a criteria rule has no single target value to skip.</summary>
        public bool SkipNullOrEmptyValues { get; set; } = true;

        internal override string Check(object target, PropertyInfo property, IObjectSpace objectSpace)
        {
            parsed = parsed ?? CriteriaOperator.Parse(Criteria);
            if (property == null) return Fit(parsed, target) ? null : Broken(Name(target, null) + " must fit \"" + Criteria + "\"");
            var value = Read(property, target);
            var items = value is IEnumerable list && !(value is string) ? list.Cast<object>() : new[] { value };
            return items.All(item => item == null || Fit(parsed, item)) ? null : Broken("Each item of " + Name(target, property) + " must fit \"" + Criteria + "\"");
        }
    }
}
