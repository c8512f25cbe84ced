/*
 * Turns QueryResultDetails into an XPO view over the details' data type and reduces that view to
 * one value. The three criteria texts are parsed and joined with AND, and each field becomes a
 * view column. The value is the row count or, for an expression result, the expression's value in
 * the first row. GetValue creates and disposes the view itself, while GetTextValue works on a view
 * the caller supplies and formats the value.
 */
using System;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using LorveRel.Module.BusinessObjects;

namespace LorveRel.Module.Utils
{
    /// <summary>
    /// Runs a query value: the objects of the details' data type that fit the definition's, the
    /// result's and the additional criteria, as rows of its fields (grouped where a field says so),
    /// counted or given by the result's expression.
    /// </summary>
    public static class QueryResultHelper
    {
        public const string ValueProperty = "Value";

        public static CriteriaOperator GetCriteria(Session session, string definitionCriteria, string resultCriteria, string additionalCriteria)
        {
            // Null or empty texts are skipped, so no criteria at all gives null and leaves the
            // view unfiltered; a single text still comes back as an AND group of one. Text that
            // doesn't parse makes Parse throw.
            var operands = new[] { definitionCriteria, resultCriteria, additionalCriteria }
                .Where(x => !String.IsNullOrEmpty(x)).Select(x => CriteriaOperator.Parse(x)).ToArray();
            return operands.Length == 0 ? null : new GroupOperator(GroupOperatorType.And, operands);
        }

        public static XPView CreateView(Session session, QueryResultDetails details)
        {
            XPView view = new XPView(session, details.DataType);
            view.Criteria = GetCriteria(session, details.DefinitionCriteria, details.ResultCriteria, details.AdditionalCriteria);
            foreach (var field in details.GetFields())
            {
                // The field name serves as both the column name and its expression. The third
                // argument asks for grouping, so rows with equal values in the grouped fields
                // collapse into one row.
                view.AddProperty(field.FieldName, field.FieldName, field.Group);
            }
            // The expression column is added only for an Expression result that has an expression.
            // Otherwise, a view with no fields gets an Oid column, so it always has at least one
            // column.
            if (details.ResultType == QueryResultType.Expression && !String.IsNullOrEmpty(details.Expression))
            {
                view.AddProperty(ValueProperty, details.Expression);
            }
            else if (details.GetFields().Count == 0)
            {
                view.AddProperty("Oid", "Oid");
            }
            return view;
        }

        public static object GetValue(Session session, QueryResultDetails details)
        {
            using (var view = CreateView(session, details))
            {
                return GetValue(details.ResultType, view);
            }
        }

        public static string GetTextValue(QueryResultType resultType, XPView view, bool hasFields, string format)
        {
            object value = GetValue(resultType, view);
            // The format is applied only when it is given and the value is IFormattable, with the
            // current culture; for example, 1234.5 with N2 gives 1,234.50 in an English culture.
            // Null becomes an empty string through Convert.ToString.
            if (value is IFormattable && !String.IsNullOrEmpty(format))
                return ((IFormattable)value).ToString(format, null);
            return Convert.ToString(value);
        }

        private static object GetValue(QueryResultType resultType, XPView view)
        {
            // An expression result with no rows gives null; otherwise it gives the Value column of
            // the first row. Every other result type gives the row count, which for a grouped view
            // counts groups.
            if (resultType == QueryResultType.Expression)
                return view.Count == 0 ? null : view[0][ValueProperty];
            return view.Count;
        }
    }
}
