/*
 * Non-persistent form object for putting two query definitions side by side. The user picks
 * QueryOne and QueryTwo, then selects results from each into in-memory lists that are never saved.
 */
using System.Collections.Generic;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Data.Filtering;
using LorveRel.Module.Utils;
using DevExpress.ExpressApp.DC;

namespace LorveRel.Module.BusinessObjects {
    [NonPersistent]
    public class QueryComparison : BaseObject
    {
        private QueryDefinition _QueryOne;
        private QueryDefinition _QueryTwo;

        private List<QueryResult> queryOneResults = new List<QueryResult>();
        private List<QueryResult> queryTwoResults = new List<QueryResult>();

        public QueryComparison(DevExpress.Xpo.Session session)
            : base(session)
        {
        }

        public QueryDefinition QueryOne
        {
            get { return _QueryOne; }
            set { SetPropertyValue<QueryDefinition>("QueryOne", ref _QueryOne, value); }
        }


        public QueryDefinition QueryTwo
        {
            get { return _QueryTwo; }
            set { SetPropertyValue<QueryDefinition>("QueryTwo", ref _QueryTwo, value); }
        }

        /// <summary>
        /// Choices come from QueryOne.Results, and while QueryOne is null the lookup offers
        /// nothing. The list is created once, and only its contents change.
        /// </summary>
        [DataSourceProperty("QueryOne.Results", DataSourcePropertyIsNullMode.SelectNothing)]
        public List<QueryResult> QueryOneResults
        {
            get { return queryOneResults; }
        }

        [DataSourceProperty("QueryTwo.Results", DataSourcePropertyIsNullMode.SelectNothing)]
        public List<QueryResult> QueryTwoResults
        {
         
            get { return queryTwoResults; }
        }

        /// <summary>
        /// Returns this object, exposing the comparison itself as a property value.
        /// </summary>
        public QueryComparison Self
        {
            get { return this; }
        }
    }
}
