/*
 * Spreadsheet function QUERYRESULT that fills a cell with a value read from the database. A cell's
 * formula carries serialized QueryResultDetails between its parentheses; CreateResultString writes
 * that text and CreateResultDetails parses it back. Evaluate ignores its arguments, re-reads its
 * own cell's formula, runs the query in a fresh object space and shapes the result for the cell.
 * Two static switches, shared by every instance, decide whether queries run at all and whether
 * timing is shown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using DevExpress.Spreadsheet.Functions;
using LorveRel.Module.BusinessObjects;
using DevExpress.Persistent.Base;
using LorveRel.Module.Utils;
using DevExpress.ExpressApp.Xpo;

namespace LorveRel.Module.Controllers
{
    public class QueryResultFunction : ICustomFunction
    {        
        public const string FunctionName = "QUERYRESULT";

        ParameterInfo[] functionParameters;

        public static bool ShowQueryTime { get; set; }
        public static bool CalculateValues { get; set; }

        public QueryResultFunction()
        {
            // Declares twelve value parameters for the formula, but Evaluate never reads the
            // values passed in.
            functionParameters = new ParameterInfo[12];
            for (int i = 0; i < functionParameters.Length; i++)
                functionParameters[i] = new ParameterInfo(ParameterType.Value, ParameterAttributes.None);
        }

        public string Name 
        {
            get { return FunctionName; }
        }

        public string GetName(CultureInfo culture)
        {
            return Name;
        }

        public ParameterInfo[] Parameters
        {
            get 
            {
                return functionParameters;
            }
        }

        public ParameterType ReturnType
        {
            get { return ParameterType.Value; }
        }
        
        public ParameterValue Evaluate(IList<ParameterValue> parameters, DevExpress.Spreadsheet.Functions.EvaluationContext context)
        {
            try
            {
                // When calculation is off, every cell shows the text 0 without touching the
                // database.
                if (CalculateValues == false)
                    return "0";

                var cellRange = context.Sheet[context.Row, context.Column];
                var formula = cellRange.Formula;
                var details = CreateResultDetails(formula);
                using (var objectSpace = MilaRix.AppHelper.Application.CreateObjectSpace())
                {
                    var xpObjectSpace = (XPObjectSpace)objectSpace;
                    var t1 = DateTime.Now;
                    var value = QueryResultHelper.GetValue(xpObjectSpace.Session, details);
                    var time = DateTime.Now.Subtract(t1);
                    // With timing on, the cell shows text such as 42 (0.153): the value followed
                    // by the elapsed seconds to three decimals.
                    if (ShowQueryTime)
                        return String.Format("{0} ({1})", value.ToString(), time.TotalSeconds.ToString("n3"));
                    
                    if (value is DateTime)
                        return ((DateTime)value).ToString(details.FormatString);
                    // Every numeric type is widened to double so the spreadsheet receives a number
                    // rather than text.
                    if (value is decimal || value is int || value is double || value is long || value is float
                        || value is short || value is byte || value is uint || value is ulong || value is ushort || value is sbyte)
                        return Convert.ToDouble(value);
                    return value as string;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a formula that cannot be parsed, is logged and the cell
                // shows #ERROR instead of throwing.
                Tracing.Tracer.LogError(ex);
                return "#ERROR";
            }
        }

        public bool Volatile
        {
            get { return true; }
        }

        public static string CreateResultString(QueryResultDetails details)
        {
            return string.Format("={0}({1})", FunctionName, details.Save());
        }

        public static QueryResultDetails CreateResultDetails(string data)
        {
            if (data == null || data.StartsWith("=QUERYRESULT") == false)
                return null;
            // Keeps the text between the first opening and the last closing parenthesis, so
            // =QUERYRESULT(abc) yields abc and nested parentheses inside the payload survive.
            data = data.Substring(data.IndexOf("(") + 1);
            data = data.Substring(0, data.LastIndexOf(")"));
            var result = new QueryResultDetails();
            result.Load(data);
            return result;
        }
    }
}
