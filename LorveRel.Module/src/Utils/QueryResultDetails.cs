/*
 * Holds what is needed to run one query value, copied from a query definition and one of its
 * results, and turns it into and out of one line of text. PopulateDetails fills it from the
 * business objects. Save writes eleven quoted, comma-separated values in a fixed order, and Load
 * parses the same order back, so the two must change together. AdditionalCriteria is the one value
 * PopulateDetails leaves alone, so callers set it themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DevExpress.Persistent.Base;
using LorveRel.Module.BusinessObjects;

namespace LorveRel.Module.Utils
{
    /// <summary>
    /// What one query value needs: the definition's and the result's criteria, the data type, the
    /// result's type, expression, fields and format. Saved as the argument text of a QUERYRESULT
    /// formula, a list of quoted values, and loaded back from it.
    /// </summary>
    public class QueryResultDetails
    {
        public class Field
        {
            public string FieldName { get; set; }
            public bool Group { get; set; }
        }

        /// <summary>
        /// Replaced as a whole, never added to, by PopulateDetails and Load.
        /// </summary>
        private List<Field> fields = new List<Field>();

        public Guid DefinitionOid { get; set; }
        public Guid ResultOid { get; set; }
        public string Name { get; set; }
        public Type DataType { get; set; }
        public string DefinitionCriteria { get; set; }
        public string ResultCriteria { get; set; }
        public string AdditionalCriteria { get; set; }
        public QueryResultType ResultType { get; set; }
        public string FormatString { get; set; }
        public string Expression { get; set; }

        public IList<Field> GetFields()
        {
            // Returns the live list, so a caller's changes to it show up in the next Save.
            return fields;
        }

        public void PopulateDetails(QueryDefinition definition, QueryResult result)
        {
            DefinitionOid = definition.GlobalID;
            ResultOid = result.GlobalID;
            Name = String.Format("{0} - {1}", definition.Name, result.Name);
            // The definition's data type wins; the result's is used only when the definition has
            // none.
            DataType = definition.DataType ?? result.DataType;
            DefinitionCriteria = definition.Criteria;
            ResultCriteria = result.Criteria;
            ResultType = result.ResultType;
            FormatString = result.DisplayFormat;
            // A result without a query expression leaves Expression null, which Save writes as an
            // empty quoted value.
            Expression = result.QueryExpression == null ? null : result.QueryExpression.Expression;
            fields = result.QueryFields.Select(x => new Field { FieldName = x.FieldName, Group = x.Group }).ToList();
        }

        public string Save()
        {
            // The position of each value is the format: DefinitionOid at index 0 through the field
            // list at 10. Fields are joined by semicolons, with a leading plus for a grouped
            // field; for example, Customer grouped and Amount not gives +Customer;Amount.
            string[] values = {
                DefinitionOid.ToString(), ResultOid.ToString(), Name, DataType == null ? null : DataType.FullName,
                DefinitionCriteria, ResultCriteria, AdditionalCriteria, ((int)ResultType).ToString(), FormatString, Expression,
                String.Join(";", fields.Select(x => (x.Group ? "+" : "") + x.FieldName))
            };
            // Each value is quoted and inner quotes are doubled, and null is written as empty; for
            // example, the name Say "Hi" becomes "Say ""Hi""". Commas inside the quotes stay part
            // of the value.
            return String.Join(",", values.Select(x => "\"" + (x ?? "").Replace("\"", "\"\"") + "\""));
        }

        /// <summary>
        /// Reads the text Save wrote; null or empty text leaves everything as it is.
        /// </summary>
        public void Load(string data)
        {
            if (String.IsNullOrEmpty(data))
                return;
            List<string> values = new List<string>();
            StringBuilder current = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < data.Length; i++)
            {
                char c = data[i];
                // Inside quotes, a doubled quote stands for one quote character. Otherwise a quote
                // only toggles quoting, and only a comma outside quotes ends a value.
                if (c == '"' && quoted && i + 1 < data.Length && data[i + 1] == '"') { current.Append('"'); i++; }
                else if (c == '"') quoted = !quoted;
                else if (c == ',' && !quoted) { values.Add(current.ToString()); current.Clear(); }
                else current.Append(c);
            }
            // The last value has no trailing comma, so it is added after the loop.
            values.Add(current.ToString());
            // Missing trailing values are padded as empty strings, so the indexes below never go
            // out of range; values past the eleventh are ignored.
            while (values.Count < 11)
                values.Add("");

            // Empty ids load as Guid.Empty; any other text that isn't a Guid makes the constructor
            // throw.
            DefinitionOid = String.IsNullOrEmpty(values[0]) ? Guid.Empty : new Guid(values[0]);
            ResultOid = String.IsNullOrEmpty(values[1]) ? Guid.Empty : new Guid(values[1]);
            Name = values[2];
            DataType = String.IsNullOrEmpty(values[3]) ? null : ReflectionHelper.GetType(values[3]);
            DefinitionCriteria = values[4];
            ResultCriteria = values[5];
            AdditionalCriteria = values[6];
            // An empty result type loads as 0.
            ResultType = (QueryResultType)Convert.ToInt32(String.IsNullOrEmpty(values[7]) ? "0" : values[7]);
            FormatString = values[8];
            Expression = values[9];
            // Empty entries are dropped. A leading plus sets Group and is trimmed from the name,
            // so +Amount loads as a grouped Amount.
            fields = values[10].Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(x => new Field { FieldName = x.TrimStart('+'), Group = x.StartsWith("+") }).ToList();
        }
    }
}
