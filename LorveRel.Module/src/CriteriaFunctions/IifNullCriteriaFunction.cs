/*
 * Provides an IifNull criteria function that yields its first operand unless that is null, in
 * which case it yields the second. Evaluate does this in memory, and Format turns the call into
 * SQL for the SQL Server and Access providers.
 */
using System;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.DB;
using MilaRix.Utils;

namespace LorveRel.Module.CriteriaFunctions
{
    public class IifNullCriteriaFunction : CustomCriteriaFunction, ICustomFunctionOperatorFormattable, ICustomFunctionOperator
    {
        #region Public Methods

        public object Evaluate(params object[] operands)
        {
            // With fewer than two operands the result is null.
            if (operands.Length > 1)
            {
                if (operands[0] == null)
                    return operands[1];
                else
                    return operands[0];
            }
            return null;
        }

        public string Format(Type providerType, params string[] operands)
        {
            if (operands.Length > 1)
            {
                // Any other provider gets an empty string from this method.
                if ((providerType == typeof(MSSqlConnectionProvider)) || (providerType == typeof(AccessConnectionProvider)))
                {
                    // For operands "[Amount]" and "0" this yields ISNULL([Amount], 0).
                    return string.Format("ISNULL({0}, {1})", operands[0], operands[1]);
                }
            }

            return "";
        }

        public System.Type ResultType(params Type[] operands)
        {
            return typeof(object);
        }

        #endregion Public Methods

        #region Public Properties

        public string Name
        {
            get { return @"IifNull"; }
        }

        #endregion Public Properties
    }
}
