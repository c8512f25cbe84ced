using System;
using DevExpress.Data.Filtering;
using LorveRel.Module.Utils;
using MilaRix.Utils;

namespace LorveRel.Module.CriteriaFunctions
{
    /// <summary>
    /// Exposes the stored period start to filters as StartDate(). Operands are ignored, and the
    /// value is read on each evaluation, so a later change applies to the next evaluation.
    /// </summary>
    public class StartDateCriteriaFunction : CustomCriteriaFunction, ICustomFunctionOperator
    {
        #region Public Methods

        public object Evaluate(params object[] operands)
        {
            return CustomCriteriaParametersHelper.Instance.StartDate;
        }

        public System.Type ResultType(params Type[] operands)
        {
            return typeof(System.DateTime);
        }

        #endregion Public Methods

        #region Public Properties

        public string Name
        {
            get { return @"StartDate"; }
        }

        #endregion Public Properties
    }
}
