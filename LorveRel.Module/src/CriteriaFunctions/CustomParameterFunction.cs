/*
 * Criteria function CustomParameter that resolves a named parameter when evaluated. Its first
 * operand is cast to a string key and looked up in the shared CustomCriteriaParametersHelper
 * instance, and the value found there is returned as object.
 */
using System;
using DevExpress.Data.Filtering;
using LorveRel.Module.Utils;
using MilaRix.Utils;

namespace LorveRel.Module.CriteriaFunctions
{
    public class CustomParameterFunction : CustomCriteriaFunction, ICustomFunctionOperator
    {
        public string Name
        {
            get { return "CustomParameter"; }
        }
        
        public object Evaluate(params object[] operands)
        {
            var param = (string)operands[0];
            var value = CustomCriteriaParametersHelper.Instance[param];
            return value;
        }

        public Type ResultType(params Type[] operands)
        {
            return typeof(object);
        }
    }
}
