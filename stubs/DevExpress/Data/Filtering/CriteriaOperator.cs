// Stand-in for the framework's criteria language: holds only what the program calls (base class, registry, interfaces).
using System;
using System.Collections.Generic;

namespace DevExpress.Data.Filtering
{
    public interface ICustomFunctionOperator
    {
        string Name { get; }
        object Evaluate(params object[] operands);
        Type ResultType(params Type[] operands);
    }

    public interface ICustomFunctionOperatorFormattable : ICustomFunctionOperator
    {
        string Format(Type providerType, params string[] operands);
    }

    public abstract class CriteriaOperator
    {
        static readonly Dictionary<string, ICustomFunctionOperator> customFunctions =
            new Dictionary<string, ICustomFunctionOperator>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Reads criteria text; null or blank text gives null (no criterion). `?` takes the next of the values.</summary>
        public static CriteriaOperator Parse(string criteria, params object[] values)
        {
            if (string.IsNullOrWhiteSpace(criteria)) return null;
            return new CriteriaParser(criteria, values ?? new object[] { null }).ParseAll();
        }

        public static void RegisterCustomFunction(ICustomFunctionOperator function)
        {
            if (function == null) throw new ArgumentNullException(nameof(function));
            customFunctions[function.Name] = function;
        }

        public static bool UnregisterCustomFunction(string name) => name != null && customFunctions.Remove(name);

        public static ICustomFunctionOperator GetCustomFunction(string name) =>
            name != null && customFunctions.TryGetValue(name, out var function) ? function : null;

        /// <summary>Operand text, in parentheses where it is itself a comparison or a logical operator.</summary>
        internal static string Wrap(CriteriaOperator operand)
        {
            if (operand is null) return "null";
            var text = operand.ToString();
            return operand is BinaryOperator || operand is UnaryOperator || operand is InOperator ? "(" + text + ")" : text;
        }
    }
}
