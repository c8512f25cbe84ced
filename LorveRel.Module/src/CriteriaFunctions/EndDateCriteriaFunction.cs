/*
 * Exposes the shared end date to DevExpress criteria expressions as a function named EndDate, read
 * from the CustomCriteriaParametersHelper singleton.
 */
using System;
using DevExpress.Data.Filtering;
using LorveRel.Module.Utils;
using MilaRix.Utils;

namespace LorveRel.Module.CriteriaFunctions
{
    public class EndDateCriteriaFunction : CustomCriteriaFunction, ICustomFunctionOperator
    {
        #region Public Methods

        public object Evaluate(params object[] operands)
        {
            // Operands are ignored; the stored value already has a midnight date moved to the last
            // tick of that day by the EndDate setter.
            return CustomCriteriaParametersHelper.Instance.EndDate;
        }

        public System.Type ResultType(params Type[] operands)
        {
            return typeof(System.DateTime);
        }

        #endregion Public Methods

        #region Public Properties

        public string Name
        {
            get { return @"EndDate"; }
        }

        #endregion Public Properties
    }
}
