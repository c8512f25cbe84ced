/*
 * Builds one criteria string by wrapping each definition's criteria, plus an optional extra
 * criterion, in parentheses and joining them with And. It then replaces each custom parameter name
 * with that parameter's value as plain text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorveRel.Module.BusinessObjects;

namespace LorveRel.Module.Utils
{
    public static class CriteriaCombiningHelper
    {
        #region Public Methods

        public static string CombineCriteria(IList<CriteriaDefinition> criteriaCollection, string additionalCriteria, IList<CustomParameter> customParameters)
        {
            string generated = "";
            foreach (CriteriaDefinition criteria in criteriaCollection)
            {
                generated += String.Format("({0}) And ", criteria.Criteria);
            }

            if (!String.IsNullOrEmpty(additionalCriteria))
            {
                generated += String.Format("({0}) And ", additionalCriteria);
            }

            // Removes the five-character trailing " And ". With no definitions and no extra text,
            // the result stays empty.
            if (generated.EndsWith(" And "))
            {
                generated = generated.Substring(0, generated.Length - 5);
            }

            foreach (CustomParameter parameter in customParameters)
            {
                // Doubling single quotes lets the value sit inside a quoted string literal.
                var val = parameter.Value.Replace("'", "''");
                if (val.Contains('|'))
                {
                    var arrStr = val.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    val = "";
                    foreach (var entry in arrStr)
                    {
                        val += String.Format("'{0}', ", entry);
                    }
                    // Dropping the first quote and the final quote, comma and space leaves the
                    // list open at both ends. For example, a|b becomes a', 'b, so a name written
                    // as 'P' in the criteria turns into 'a', 'b'.
                    val = val.Remove(0, 1);
                    val = val.Remove(val.Length - 3);
                }
                // Every occurrence of the name is replaced as plain text, including inside longer
                // names or inside values substituted for earlier parameters.
                if (generated.Contains(parameter.Name))
                    generated = generated.Replace(parameter.Name, val);
            }

            return generated;
        }

        #endregion Public Methods
    }
}
