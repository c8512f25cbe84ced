/*
 * Exposes the shared blackout date to DevExpress criteria expressions as a function named
 * BlackoutDate, read from the CustomCriteriaParametersHelper singleton.
 */
using System;
using DevExpress.Data.Filtering;
using LorveRel.Module.Utils;
using MilaRix.Utils;

namespace LorveRel.Module.CriteriaFunctions
{
    public class BlackoutDateCriteriaFunction : CustomCriteriaFunction, ICustomFunctionOperator
    {
        #region Public Methods

        public object Evaluate(params object[] operands)
        {
            // Operands are ignored, and the value is read at each evaluation, so a date changed
            // after logon is seen by later evaluations.
            return CustomCriteriaParametersHelper.Instance.BlackoutDate;
        }

        public System.Type ResultType(params Type[] operands)
        {
            return typeof(System.DateTime);
        }

        #endregion Public Methods

        #region Public Properties

        public string Name
        {
            get { return @"BlackoutDate"; }
        }

        #endregion Public Properties
    }
}
