// Stand-in for the framework's spreadsheet: the contract of a custom worksheet function and the
// values it takes and gives.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace DevExpress.Spreadsheet.Functions
{
    public enum ParameterType { Value, Reference, Array, Any }
    public enum ParameterAttributes { None, Optional, OptionalUnlimited }

    public class ParameterInfo
    {
        public ParameterInfo(ParameterType type, ParameterAttributes attributes) { Type = type; Attributes = attributes; }
        public ParameterType Type { get; }
        public ParameterAttributes Attributes { get; }
    }

    /// <summary>A text, number, date or empty value.</summary>
    public class ParameterValue
    {
        ParameterValue(object value) { Value = value; }
        public object Value { get; }
        /// <summary>
        /// This stub converts only text and double, unlike DevExpress's ParameterValue, which also
        /// converts from bool and DateTime.
        /// </summary>
        public static implicit operator ParameterValue(string value) => new ParameterValue(value);
        public static implicit operator ParameterValue(double value) => new ParameterValue(value);
    }

    public class EvaluationContext
    {
        public EvaluationContext(Worksheet sheet, int row, int column) { Sheet = sheet; Row = row; Column = column; }
        public Worksheet Sheet { get; }
        public int Row { get; }
        public int Column { get; }
    }

    public interface ICustomFunction
    {
        string Name { get; }
        string GetName(CultureInfo culture);
        ParameterInfo[] Parameters { get; }
        ParameterType ReturnType { get; }
        bool Volatile { get; }
        ParameterValue Evaluate(IList<ParameterValue> parameters, EvaluationContext context);
    }
}
