// Stand-in for the framework: the validation engine that evaluates the program's rule attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DevExpress.ExpressApp;
using DevExpress.Xpo;

namespace DevExpress.Persistent.Validation
{
    public static class DefaultContexts
    {
        public const string Save = "Save";
        public const string Delete = "Delete";
    }

    public static class Validator
    {
        public static RuleSet RuleSet { get; } = new RuleSet();
    }

    public class RuleSet
    {
        static readonly Dictionary<Type, List<(RuleBaseAttribute Rule, PropertyInfo Property)>> rules = new Dictionary<Type, List<(RuleBaseAttribute, PropertyInfo)>>();

        /// <summary>Evaluates the rules of the context on the targets; throws a ValidationException naming the broken rules that block (errors),
        /// and returns the broken warning and information rules with their messages.</summary>
        public List<(ValidationResultType ResultType, string Message)> ValidateAll(IObjectSpace objectSpace, IEnumerable targets, string context)
        {
            var broken = new List<(ValidationResultType ResultType, string Message)>();
            foreach (var target in targets.Cast<object>().Distinct().ToList())
            {
                if (target == null || target is PersistentBase p && p.IsDeleted && context != DefaultContexts.Delete) continue;
                foreach (var (rule, property) in RulesOf(target.GetType()))
                {
                    if (!rule.AppliesTo(context)) continue;
                    var message = rule.Check(target, property, objectSpace);
                    if (message != null) broken.Add((rule.ResultType, message));
                }
            }
            broken = broken.Distinct().ToList();
            var errors = broken.Where(b => b.ResultType == ValidationResultType.Error).ToList();
            if (errors.Count > 0)
                throw new ValidationException("Data validation error:" + string.Concat(errors.Select(b => Environment.NewLine + " - " + b.Message)));
            return broken;
        }

        /// <summary>The rules declared on the type and its bases: on the classes, and on the properties (public or not).</summary>
        static List<(RuleBaseAttribute Rule, PropertyInfo Property)> RulesOf(Type type)
        {
            lock (rules)
            {
                if (rules.TryGetValue(type, out var list)) return list;
                list = type.GetCustomAttributes(typeof(RuleBaseAttribute), true).Cast<RuleBaseAttribute>().Select(r => (r, (PropertyInfo)null)).ToList();
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (var property in t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        foreach (RuleBaseAttribute rule in property.GetCustomAttributes(typeof(RuleBaseAttribute), false))
                            list.Add((rule, property));
                return rules[type] = list;
            }
        }
    }

    public class ValidationException : Exception
    {
        public ValidationException(string message) : base(message) { }
    }
}
