// Stand-in for the framework: a view of computed properties over persistent objects.
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;

namespace DevExpress.Xpo
{
    public class ViewRecord
    {
        readonly Dictionary<string, object> values;
        internal ViewRecord(Dictionary<string, object> values) { this.values = values; }
        public object this[string name] => values[name];
    }

    public class XPView
    {
        readonly List<KeyValuePair<string, CriteriaOperator>> properties = new List<KeyValuePair<string, CriteriaOperator>>();

        public XPView(Session session, Type objectType) { Session = session; ObjectType = objectType; }

        public Session Session { get; }
        public Type ObjectType { get; }
        public CriteriaOperator Criteria { get; set; }

        public void AddProperty(string name, string property) => properties.Add(new KeyValuePair<string, CriteriaOperator>(name, CriteriaOperator.Parse(property)));

        /// <summary>One row per object; a view of aggregates only has exactly one row.</summary>
        List<ViewRecord> Rows
        {
            get
            {
                var objects = Session.GetObjects(ObjectType, Criteria, false);
                if (properties.All(p => p.Value is AggregateOperand))
                    return new List<ViewRecord> { new ViewRecord(properties.ToDictionary(p => p.Key, p => new ExpressionEvaluator(p.Value).Evaluate(objects))) };
                return objects.Select(o => new ViewRecord(properties.ToDictionary(p => p.Key, p => new ExpressionEvaluator(p.Value).Evaluate(o)))).ToList();
            }
        }

        public int Count => Rows.Count;
        public ViewRecord this[int index] => Rows[index];
    }
}
