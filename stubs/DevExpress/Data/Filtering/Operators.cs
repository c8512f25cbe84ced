// Stand-in for the framework's criteria operator classes: holds only what the program calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace DevExpress.Data.Filtering
{
    /// <summary>
    /// This enum holds only the comparison kinds. The framework's BinaryOperatorType also has
    /// arithmetic and bitwise kinds such as Plus, Minus and BitwiseAnd. The symbols table in
    /// BinaryOperator is indexed by this stub's order.
    /// </summary>
    public enum BinaryOperatorType { Equal, NotEqual, Greater, Less, LessOrEqual, GreaterOrEqual, Like }
    public enum GroupOperatorType { And, Or }
    /// <summary>
    /// This enum holds only Not and IsNull. The framework's UnaryOperatorType also has BitwiseNot,
    /// Plus and Minus.
    /// </summary>
    public enum UnaryOperatorType { Not, IsNull }
    public enum FunctionOperatorType
    {
        Custom, Iif, IsNull, LocalDateTimeNow, IsNullOrEmpty,
        Len, Upper, Lower, Trim, Substring, Concat, Replace, CharIndex, ToStr, PadLeft, PadRight, StartsWith, EndsWith, Contains,
        GetYear, GetMonth, GetDay, GetHour, GetMinute, GetSecond, GetDate, GetDayOfWeek, GetDayOfYear,
        AddDays, AddMonths, AddYears, AddHours, AddMinutes, AddSeconds, DateDiffDay, DateDiffMonth, DateDiffYear,
        Now, Today, UtcNow, LocalDateTimeToday, LocalDateTimeYesterday, LocalDateTimeTomorrow
    }
    /// <summary>
    /// This enum holds only Exists and Count. The framework's Aggregate also has Sum, Min, Max, Avg
    /// and Single, which this stub cannot express or evaluate.
    /// </summary>
    public enum Aggregate { Exists, Count }

    public class OperandProperty : CriteriaOperator
    {
        public OperandProperty(string propertyName) { PropertyName = propertyName; }
        public string PropertyName { get; set; }
        public override string ToString() => "[" + PropertyName + "]";
    }

    public class OperandValue : CriteriaOperator
    {
        public OperandValue(object value) { Value = value; }
        public object Value { get; set; }
        public override string ToString() => Format(Value);

        static string Format(object value)
        {
            switch (value)
            {
                case null: return "null";
                case string s: return "'" + s.Replace("'", "''") + "'";
                case bool b: return b ? "True" : "False";
                case Enum e: return Convert.ToString(Convert.ChangeType(e, Enum.GetUnderlyingType(e.GetType())), CultureInfo.InvariantCulture);
                case decimal m: return m.ToString(CultureInfo.InvariantCulture) + "m";
                case double _:
                case float _:
                    var d = Convert.ToDouble(value).ToString("R", CultureInfo.InvariantCulture);
                    return d.IndexOfAny(new[] { '.', 'E' }) < 0 ? d + ".0" : d;
                case DateTime t: return "#" + t.ToString("yyyy-MM-ddTHH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture) + "#";
                case Guid g: return "'" + g + "'";
                case Type type: return "'" + type.FullName + "'";
                case IConvertible c: return c.ToString(CultureInfo.InvariantCulture);
            }
            var key = Helpers.ExpressionEvaluator.KeyOf(value);
            return Format(key ?? value.ToString());
        }
    }

    public class BinaryOperator : CriteriaOperator
    {
        public BinaryOperator(string propertyName, object value) : this(propertyName, value, BinaryOperatorType.Equal) { }
        public BinaryOperator(string propertyName, object value, BinaryOperatorType type)
            : this(new OperandProperty(propertyName), new OperandValue(value), type) { }
        public BinaryOperator(CriteriaOperator left, CriteriaOperator right, BinaryOperatorType type)
        {
            LeftOperand = left; RightOperand = right; OperatorType = type;
        }
        public CriteriaOperator LeftOperand { get; set; }
        public CriteriaOperator RightOperand { get; set; }
        public BinaryOperatorType OperatorType { get; set; }

        static readonly string[] symbols = { "=", "<>", ">", "<", "<=", ">=", "Like" };
        public override string ToString() => Wrap(LeftOperand) + " " + symbols[(int)OperatorType] + " " + Wrap(RightOperand);
    }

    public class GroupOperator : CriteriaOperator
    {
        public GroupOperator(params CriteriaOperator[] operands) : this(GroupOperatorType.And, operands) { }
        public GroupOperator(GroupOperatorType type, params CriteriaOperator[] operands) : this(type, (IEnumerable<CriteriaOperator>)operands) { }
        /// <summary>Null operands are dropped.</summary>
        public GroupOperator(GroupOperatorType type, IEnumerable<CriteriaOperator> operands)
        {
            OperatorType = type;
            if (operands != null) Operands.AddRange(operands.Where(o => !(o is null)));
        }
        public GroupOperatorType OperatorType { get; set; }
        public List<CriteriaOperator> Operands { get; } = new List<CriteriaOperator>();

        /// <summary>"(a And b)"; a group with no operands writes as empty text, which parses to no criterion.</summary>
        public override string ToString()
        {
            var parts = Operands.Where(o => !(o is null)).Select(o => o.ToString()).Where(s => s.Length > 0).ToList();
            return parts.Count == 0 ? "" : "(" + string.Join(" " + OperatorType + " ", parts) + ")";
        }
    }

    public class UnaryOperator : CriteriaOperator
    {
        public UnaryOperator(UnaryOperatorType type, CriteriaOperator operand) { OperatorType = type; Operand = operand; }
        public UnaryOperatorType OperatorType { get; set; }
        public CriteriaOperator Operand { get; set; }
        public override string ToString() =>
            OperatorType == UnaryOperatorType.Not ? "Not (" + Operand + ")" : Wrap(Operand) + " Is Null";
    }

    public class NullOperator : UnaryOperator
    {
        public NullOperator(string propertyName) : this(new OperandProperty(propertyName)) { }
        public NullOperator(CriteriaOperator operand) : base(UnaryOperatorType.IsNull, operand) { }
    }

    public class InOperator : CriteriaOperator
    {
        public InOperator(string propertyName, ICollection values)
            : this(new OperandProperty(propertyName), values.Cast<object>().Select(v => (CriteriaOperator)new OperandValue(v))) { }
        public InOperator(CriteriaOperator left, IEnumerable<CriteriaOperator> operands)
        {
            LeftOperand = left;
            Operands.AddRange(operands);
        }
        public CriteriaOperator LeftOperand { get; set; }
        public List<CriteriaOperator> Operands { get; } = new List<CriteriaOperator>();
        public override string ToString() => Wrap(LeftOperand) + " In (" + string.Join(", ", Operands.Select(o => o.ToString())) + ")";
    }

    /// <summary>Built-in function, or (Custom) a registered function whose name is the first operand, an OperandValue.</summary>
    public class FunctionOperator : CriteriaOperator
    {
        public FunctionOperator(FunctionOperatorType type, params CriteriaOperator[] operands) : this(type, (IEnumerable<CriteriaOperator>)operands) { }
        public FunctionOperator(FunctionOperatorType type, IEnumerable<CriteriaOperator> operands)
        {
            OperatorType = type;
            Operands.AddRange(operands);
        }
        public FunctionOperator(string customFunctionName, IEnumerable<CriteriaOperator> operands)
            : this(FunctionOperatorType.Custom, new[] { new OperandValue(customFunctionName) }.Concat(operands)) { }
        public FunctionOperatorType OperatorType { get; set; }
        public List<CriteriaOperator> Operands { get; } = new List<CriteriaOperator>();

        public override string ToString()
        {
            bool custom = OperatorType == FunctionOperatorType.Custom;
            var name = custom ? Convert.ToString(((OperandValue)Operands[0]).Value) : OperatorType.ToString();
            return name + "(" + string.Join(", ", Operands.Skip(custom ? 1 : 0).Select(o => o.ToString())) + ")";
        }
    }

    /// <summary>An aggregate over a collection property (null: over the objects evaluated themselves), with an optional condition.</summary>
    public class AggregateOperand : CriteriaOperator
    {
        public AggregateOperand(OperandProperty collectionProperty, Aggregate type, CriteriaOperator condition)
        {
            CollectionProperty = collectionProperty; AggregateType = type; Condition = condition;
        }
        public OperandProperty CollectionProperty { get; set; }
        public Aggregate AggregateType { get; set; }
        public CriteriaOperator Condition { get; set; }

        public override string ToString()
        {
            var condition = Condition?.ToString();
            if (string.IsNullOrEmpty(condition)) condition = null;
            if (AggregateType == Aggregate.Exists) return CollectionProperty + "[" + (condition ?? "True") + "]";
            if (CollectionProperty == null) return "Count()";
            return CollectionProperty + (condition == null ? "" : "[" + condition + "]") + ".Count()";
        }
    }

    /// <summary>True when any element of the collection fits the condition.</summary>
    public class ContainsOperator : AggregateOperand
    {
        public ContainsOperator(string collectionProperty, CriteriaOperator condition)
            : base(new OperandProperty(collectionProperty), Aggregate.Exists, condition) { }
    }
}
