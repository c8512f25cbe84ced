/*
 * Persistent named category that inherits the GUID and modification stamp set on each save.
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;

namespace LorveRel.Module.BusinessObjects {
    [ImageName("BO_Category")]
    public class QueryCategory : AnalyticsBaseObject
    {
        
        private string _Name;
        public QueryCategory()
            : base()
        {
            
        }
        public QueryCategory(Session session)
            : base(session)
        {
            
        }
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            
        }
        /// <summary>
        /// Indexed adds a database index on Name, which speeds lookups and filters by category name
        /// but does not make the name unique.
        /// </summary>
        [Indexed]
        public string Name
        {
            get { return _Name; }
            set { SetPropertyValue<string>("Name", ref _Name, value); }
        }

    }
}
