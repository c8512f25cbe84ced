// Stand-in for the framework: the validation engine that evaluates the program's rule attributes.
using System;
using System.Collections;
using DevExpress.ExpressApp;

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
        /// <summary>Evaluates the rules of the context on the targets; throws a ValidationException naming the broken rules that block.</summary>
        public void ValidateAll(IObjectSpace objectSpace, IEnumerable targets, string context) => throw new NotImplementedException();
    }

    public class ValidationException : Exception
    {
        public ValidationException(string message) : base(message) { }
    }
}
