/*
 * Registers and removes custom criteria functions by name, so that criteria can call them.
 */
using System;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Base;

namespace MilaRix.Utils
{
    public abstract class CustomCriteriaFunction
	{
		public static void Register(Type t)
		{
			ICustomFunctionOperator instance = (ICustomFunctionOperator)Activator.CreateInstance(t);
			// Registration is skipped when a function with that name already exists.
			if (CriteriaOperator.GetCustomFunction(instance.Name) == null) {
				CriteriaOperator.RegisterCustomFunction(instance);
			}
		}

		public void Unregister()
		{
			CriteriaOperator.UnregisterCustomFunction(Convert.ToString(ReflectionHelper.GetMemberValue(this, "Name")));
		}
	}
}
