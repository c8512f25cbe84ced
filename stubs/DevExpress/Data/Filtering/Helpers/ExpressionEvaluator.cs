// Stand-in for the framework's in-memory criteria evaluator: holds only what the program and the stand-in call.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using DevExpress.Persistent.Base;

namespace DevExpress.Data.Filtering.Helpers
{
    public class ExpressionEvaluator
    {
        /// <summary>Reads one member (one segment of a path) of an object.</summary>
        public static Func<object, string, object> MemberAccessor = ReflectionHelper.GetSingleMemberValue;

        /// <summary>The key of a persistent object (null for other objects); objects compare with keys and each other by it.</summary>
        public static Func<object, object> KeyOf = obj =>
            obj == null ? null : (ReflectionHelper.FindMember(obj.GetType(), "Oid") as PropertyInfo)?.GetValue(obj, null);

        /// <summary>Answers IsNewObject(x) when no custom function of that name is registered.</summary>
        public static Func<object, bool> IsNewObject = _ => false;

        readonly CriteriaOperator criteria;

        /// <summary>
        /// The stub's only constructor takes just the criterion. The framework's constructors also
        /// take the property descriptors or evaluator context used to read members. Here members
        /// are read through the static MemberAccessor instead.
        /// </summary>
        public ExpressionEvaluator(CriteriaOperator criteria) { this.criteria = criteria; }

        /// <summary>True when the criterion holds for the object; no criterion fits everything, a null result fits nothing.</summary>
        public bool Fit(object obj) => criteria is null || ToBool(Eval(criteria, obj));

        /// <summary>The value for one object. A top-level aggregate (Count()) counts the object, or its elements if it is a list.</summary>
        public object Evaluate(object obj) => Eval(criteria, obj);

        /// <summary>A top-level aggregate over the objects; any other expression gives its value for the first object (null if none).</summary>
        public object Evaluate(IEnumerable objects)
        {
            if (criteria is AggregateOperand aggregate && aggregate.CollectionProperty == null) return Eval(criteria, objects);
            foreach (var obj in objects) return Eval(criteria, obj);
            return null;
        }

        static object Eval(CriteriaOperator op, object obj)
        {
            switch (op)
            {
                case null: return null;
                case OperandValue value: return value.Value;
                case OperandProperty property:
                    // An unset date (DateTime.MinValue) is stored, and so compared, as null.
                    var member = GetPath(obj, property.PropertyName);
                    return member is DateTime date && date == DateTime.MinValue ? null : member;
                case BinaryOperator binary: return Compare(binary.OperatorType, Eval(binary.LeftOperand, obj), Eval(binary.RightOperand, obj));
                case GroupOperator group:
                    bool and = group.OperatorType == GroupOperatorType.And;
                    foreach (var operand in group.Operands)
                        if (!(operand is null) && ToBool(Eval(operand, obj)) != and) return !and;
                    return and || group.Operands.All(o => o is null);
                case UnaryOperator unary:
                    var result = Eval(unary.Operand, obj);
                    return unary.OperatorType == UnaryOperatorType.Not ? !ToBool(result) : result == null;
                case InOperator inOp:
                    var left = Eval(inOp.LeftOperand, obj);
                    return inOp.Operands.Any(o => AreEqual(left, Eval(o, obj)));
                case FunctionOperator function: return EvalFunction(function, obj);
                case AggregateOperand aggregate:
                    var items = aggregate.CollectionProperty == null
                        ? obj is IEnumerable list && !(obj is string) ? list : new[] { obj }
                        : Eval(aggregate.CollectionProperty, obj) as IEnumerable;
                    int count = 0;
                    if (items != null)
                        foreach (var item in items)
                            if (aggregate.Condition is null || ToBool(Eval(aggregate.Condition, item)))
                            {
                                if (aggregate.AggregateType == Aggregate.Exists) return true;
                                count++;
                            }
                    return aggregate.AggregateType == Aggregate.Exists ? (object)false : count;
            }
            throw new NotSupportedException("Cannot evaluate " + op.GetType().Name);
        }

        static object EvalFunction(FunctionOperator function, object obj)
        {
            var ops = function.Operands;
            switch (function.OperatorType)
            {
                case FunctionOperatorType.Iif:
                    int i = 0;
                    for (; i + 1 < ops.Count; i += 2)
                        if (ToBool(Eval(ops[i], obj))) return Eval(ops[i + 1], obj);
                    return i < ops.Count ? Eval(ops[i], obj) : null;
                case FunctionOperatorType.IsNull:
                    var first = Eval(ops[0], obj);
                    return ops.Count == 1 ? first == null : first ?? Eval(ops[1], obj);
                case FunctionOperatorType.LocalDateTimeNow: return DateTime.Now;
                case FunctionOperatorType.Custom: break;
                default: return EvalStandard(function.OperatorType, ops.Select(o => Eval(o, obj)).ToArray());
            }
            var name = Convert.ToString(((OperandValue)ops[0]).Value);
            var args = ops.Skip(1).Select(o => Eval(o, obj)).ToArray();
            var custom = CriteriaOperator.GetCustomFunction(name);
            if (custom != null) return custom.Evaluate(args);
            if (name.Equals("IsNewObject", StringComparison.OrdinalIgnoreCase) && args.Length == 1) return IsNewObject(args[0]);
            throw new InvalidOperationException("The criteria function '" + name + "' is not registered.");
        }

        /// <summary>The criteria language's string, date and null functions; a null argument gives null.</summary>
        static object EvalStandard(FunctionOperatorType type, object[] args)
        {
            switch (type)
            {
                case FunctionOperatorType.Now: return DateTime.Now;
                case FunctionOperatorType.UtcNow: return DateTime.UtcNow;
                case FunctionOperatorType.Today: case FunctionOperatorType.LocalDateTimeToday: return DateTime.Today;
                case FunctionOperatorType.LocalDateTimeYesterday: return DateTime.Today.AddDays(-1);
                case FunctionOperatorType.LocalDateTimeTomorrow: return DateTime.Today.AddDays(1);
                case FunctionOperatorType.IsNullOrEmpty: return args[0] == null || Text(args[0]).Length == 0;
                case FunctionOperatorType.Concat: return string.Concat(args.Select(Text));
            }
            if (args.Length == 0 || args.Any(a => a == null)) return null;
            switch (type)
            {
                case FunctionOperatorType.Len: return Text(args[0]).Length;
                case FunctionOperatorType.Upper: return Text(args[0]).ToUpperInvariant();
                case FunctionOperatorType.Lower: return Text(args[0]).ToLowerInvariant();
                case FunctionOperatorType.Trim: return Text(args[0]).Trim();
                case FunctionOperatorType.ToStr: return Text(args[0]);
                case FunctionOperatorType.Substring:
                    return args.Length > 2 ? Text(args[0]).Substring(Number(args[1]), Number(args[2])) : Text(args[0]).Substring(Number(args[1]));
                case FunctionOperatorType.Replace: return Text(args[0]).Replace(Text(args[1]), Text(args[2]));
                case FunctionOperatorType.CharIndex: return Text(args[1]).IndexOf(Text(args[0]), args.Length > 2 ? Number(args[2]) : 0, StringComparison.Ordinal);
                case FunctionOperatorType.PadLeft: return Text(args[0]).PadLeft(Number(args[1]), args.Length > 2 ? Text(args[2])[0] : ' ');
                case FunctionOperatorType.PadRight: return Text(args[0]).PadRight(Number(args[1]), args.Length > 2 ? Text(args[2])[0] : ' ');
                case FunctionOperatorType.StartsWith: return Text(args[0]).StartsWith(Text(args[1]), StringComparison.OrdinalIgnoreCase);
                case FunctionOperatorType.EndsWith: return Text(args[0]).EndsWith(Text(args[1]), StringComparison.OrdinalIgnoreCase);
                case FunctionOperatorType.Contains: return Text(args[0]).IndexOf(Text(args[1]), StringComparison.OrdinalIgnoreCase) >= 0;
            }
            var date = Convert.ToDateTime(args[0], CultureInfo.InvariantCulture);
            switch (type)
            {
                case FunctionOperatorType.GetYear: return date.Year;
                case FunctionOperatorType.GetMonth: return date.Month;
                case FunctionOperatorType.GetDay: return date.Day;
                case FunctionOperatorType.GetHour: return date.Hour;
                case FunctionOperatorType.GetMinute: return date.Minute;
                case FunctionOperatorType.GetSecond: return date.Second;
                case FunctionOperatorType.GetDate: return date.Date;
                case FunctionOperatorType.GetDayOfWeek: return (int)date.DayOfWeek;
                case FunctionOperatorType.GetDayOfYear: return date.DayOfYear;
                case FunctionOperatorType.AddDays: return date.AddDays(Convert.ToDouble(args[1], CultureInfo.InvariantCulture));
                case FunctionOperatorType.AddHours: return date.AddHours(Convert.ToDouble(args[1], CultureInfo.InvariantCulture));
                case FunctionOperatorType.AddMinutes: return date.AddMinutes(Convert.ToDouble(args[1], CultureInfo.InvariantCulture));
                case FunctionOperatorType.AddSeconds: return date.AddSeconds(Convert.ToDouble(args[1], CultureInfo.InvariantCulture));
                case FunctionOperatorType.AddMonths: return date.AddMonths(Number(args[1]));
                case FunctionOperatorType.AddYears: return date.AddYears(Number(args[1]));
            }
            var end = Convert.ToDateTime(args[1], CultureInfo.InvariantCulture);
            switch (type)
            {
                case FunctionOperatorType.DateDiffDay: return (end.Date - date.Date).Days;
                case FunctionOperatorType.DateDiffMonth: return (end.Year - date.Year) * 12 + end.Month - date.Month;
                case FunctionOperatorType.DateDiffYear: return end.Year - date.Year;
            }
            throw new NotSupportedException("Cannot evaluate the criteria function " + type);
        }

        static string Text(object value) => Convert.ToString(value, CultureInfo.InvariantCulture) ?? "";
        static int Number(object value) => Convert.ToInt32(value, CultureInfo.InvariantCulture);

        static object GetPath(object obj, string path)
        {
            foreach (var name in path.Split('.'))
            {
                if (obj == null) return null;
                if (!name.Equals("This", StringComparison.OrdinalIgnoreCase)) obj = MemberAccessor(obj, name);
            }
            return obj;
        }

        static bool ToBool(object value) => value is bool b && b;

        static object Compare(BinaryOperatorType type, object left, object right)
        {
            switch (type)
            {
                case BinaryOperatorType.Equal: return AreEqual(left, right);
                case BinaryOperatorType.NotEqual: return !AreEqual(left, right);
                case BinaryOperatorType.Like: return left != null && right != null && Like(Convert.ToString(left, CultureInfo.InvariantCulture), Convert.ToString(right, CultureInfo.InvariantCulture));
            }
            var order = Order(left, right);
            if (order == null) return false;
            switch (type)
            {
                case BinaryOperatorType.Less: return order < 0;
                case BinaryOperatorType.LessOrEqual: return order <= 0;
                case BinaryOperatorType.Greater: return order > 0;
                default: return order >= 0;
            }
        }

        static bool Like(string value, string pattern)
        {
            var regex = new StringBuilder("^");
            foreach (char c in pattern)
                regex.Append(c == '%' ? ".*" : c == '_' ? "." : Regex.Escape(c.ToString()));
            return Regex.IsMatch(value, regex.Append('$').ToString(), RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        static bool AreEqual(object a, object b)
        {
            a = Key(a); b = Key(b);
            if (a == null || b == null) return a == null && b == null;
            var order = Order(a, b);
            return order.HasValue ? order == 0 : a.Equals(b);
        }

        /// <summary>A persistent object stands for its key; plain values stand for themselves.</summary>
        static object Key(object value) =>
            value == null || value is IConvertible || value is ValueType || value is Type ? value : KeyOf(value) ?? value;

        static bool IsNumber(object v) => v is Enum || (v is IConvertible c && c.GetTypeCode() >= TypeCode.SByte && c.GetTypeCode() <= TypeCode.Decimal);

        /// <summary>Sign of a compared with b, or null when they do not compare (either null, or unrelated types).</summary>
        static int? Order(object a, object b)
        {
            a = Key(a); b = Key(b);
            if (a == null || b == null) return null;
            if (a is Type ta) a = ta.FullName;
            if (b is Type tb) b = tb.FullName;
            if (IsNumber(a) && IsNumber(b))
            {
                if (a is double || a is float || b is double || b is float) return Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
                return Convert.ToDecimal(a).CompareTo(Convert.ToDecimal(b));
            }
            if (a is Enum || b is Enum || (a is string && b is string)) return a is string || b is string ? string.CompareOrdinal(a.ToString(), b.ToString()) : (int?)null;
            if (a is Guid || b is Guid)
            {
                if (a is string sa) a = Guid.TryParse(sa, out var ga) ? (object)ga : null;
                if (b is string sb) b = Guid.TryParse(sb, out var gb) ? (object)gb : null;
                return a is Guid x && b is Guid y ? x.CompareTo(y) : (int?)null;
            }
            try
            {
                if (a is string && b is IConvertible) a = Convert.ChangeType(a, b.GetType(), CultureInfo.InvariantCulture);
                else if (b is string && a is IConvertible) b = Convert.ChangeType(b, a.GetType(), CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException) { return null; }
            return a.GetType() == b.GetType() && a is IComparable comparable ? comparable.CompareTo(b) : (int?)null;
        }
    }
}
